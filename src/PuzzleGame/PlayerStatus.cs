/*
 * Holds the player's status for one puzzle and keeps the HP gauge and skill icon in step with it.
 * SetUp, Reset and Cure each write into or read from the PlayerStatusData asset loaded from
 * Resources. They then clone it into StatusData, so later changes to StatusData leave the asset
 * untouched. Damage, Heal, ConsumeTurn, TurnRecovery and SealedSkill change StatusData and pass
 * the same change on to PlayerHp or PlayerSkillTrigger. A skill seal is a turn count in StatusData
 * that ConsumeTurn uses up before it counts down any skill turns.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace PuzzleGame
{
	public class PlayerStatus : MonoBehaviour
	{
		PlayerHp Hp;
		PlayerSkillTrigger SkillTrigger;
		SkillLabel SkillLbl;

		public EnemyDamage enemyDamage = new EnemyDamage();
		public PlayerStatusData StatusData { get; set; }

		public PlayerSkillData Skill
		{
			get{ return StatusData.skill; }
		}
		public bool IsDead
		{
			get{ return Hp.IsDead; }
		}
		public int HpNow
		{
			get{ return Hp.HpNow; }
		}

		void Awake()
		{
			Hp = transform.FindChild( "PlayerHp" ).GetComponent<PlayerHp>();
			SkillLbl = transform.FindChild( "SkillLabel" ).GetComponent<SkillLabel>();
			SkillTrigger = transform.FindChild( "SkillIcon" ).GetComponent<PlayerSkillTrigger>();

			// Lets the ailment icons under the skill icon read this status every frame.
			var sa = SkillTrigger.transform.FindChild( "StatusAilment" ).GetComponent<PlayerStatusAilment>();
			sa.Status = this;
		}

		public void SetUp()
		{
			var data = ( PlayerStatusData )Resources.Load( "Puzzle/Data/PlayerStatusData" );
			var preData = ( PuzzlePreData )Resources.Load( "Puzzle/Data/PuzzlePreData" );
			
			// The master record chosen by the pre-puzzle data fills every stat; HP and skill turns
			// start full.
			var record = HenshinMaster.GetRecord4Playable( preData.ralrilioID );
			
			// These writes go into the loaded asset itself, so a later Cure starts from these
			// values.
			data.henshinId = record.ID;
			data.userHenshinId = record.PlayableID;
			data.hpMax = record.Hp;
			data.hp = data.hpMax;
			data.atk = record.Atk;
			data.def = record.Def;
			data.heal = record.Heal;
			data.attr = ( RalrilioAttr )record.Attr;
			data.skillTurnMax = record.SkillTurn;
			data.skillTurn = data.skillTurnMax;
			data.skill = record.Skill;
			data.mixSkillId = MixSkills( record.MixSkillID );
			data.advantageEnemy1 = record.AdvantageEnemy1;
			data.advantageEnemy2 = record.AdvantageEnemy2;
			data.advantageEnemy3 = record.AdvantageEnemy3;
			data.rateAdvantage1 = record.RateAdvantage1;
			data.rateAdvantage2 = record.RateAdvantage2;
			data.rateAdvantage3 = record.RateAdvantage3;

			StatusData = GameObject.Instantiate( data );	//オリジナルの参照渡しを避けるため、ディープコピー

			Hp.SetUp( StatusData.hpMax, StatusData.hp );
			SkillTrigger.SetUp( StatusData );
		}

		public void Reset( PlayerStatusData data )
		{
			// Copies the saved status into the asset as well, so a later Cure starts from this
			// data.
			var original = ( PlayerStatusData )Resources.Load( "Puzzle/Data/PlayerStatusData" );
			original.userHenshinId = data.userHenshinId;
			original.henshinId = data.henshinId;
			original.hpMax = data.hpMax;
			original.hp = data.hp;
			original.atk = data.atk;
			original.def = data.def;
			original.heal = data.heal;
			original.attr = data.attr;
			original.skillTurnMax = data.skillTurnMax;
			original.skillTurn = data.skillTurn;
			original.sealedSkillTurn = data.sealedSkillTurn;
			original.skill = data.skill;
			original.buff = data.buff;
			original.debuff = data.debuff;
			original.mixSkillId = data.mixSkillId;
			original.advantageEnemy1 = data.advantageEnemy1;
			original.advantageEnemy2 = data.advantageEnemy2;
			original.advantageEnemy3 = data.advantageEnemy3;
			original.rateAdvantage1 = data.rateAdvantage1;
			original.rateAdvantage2 = data.rateAdvantage2;
			original.rateAdvantage3 = data.rateAdvantage3;

			StatusData = GameObject.Instantiate( original );

			Hp.SetUp( StatusData.hpMax, StatusData.hp );
			SkillTrigger.SetUp( StatusData );

			// The saved seal count already holds its extra count, so only the button is sealed.
			if( StatusData.sealedSkillTurn > 0 ) {
				SkillTrigger.SealedSkill();
			}
		}

		public void Cure()
		{
			// Starts from the asset as last written by SetUp or Reset, with HP refilled and the
			// seal lifted.
			var original = ( PlayerStatusData )Resources.Load( "Puzzle/Data/PlayerStatusData" );
			original.hp = original.hpMax;
			
			StatusData = GameObject.Instantiate( original );
			
			Hp.SetUp( StatusData.hpMax, StatusData.hp );
			
			// The counter is set to 0 so the skill is ready at once. The CountDown below stays
			// clamped at 0 and plays the ready sound.
			int turn = StatusData.skillTurn;
			StatusData.skillTurn = 0;
			StatusData.sealedSkillTurn = 0;
			SkillTrigger.ReleaseSealed();
			SkillTrigger.SetUp( StatusData );

			SkillTrigger.CountDown( turn );
		}

		public void Damage( int value )
		{
			//ダメージがあった時に震える処理
			if( value > 0 ){
				iTween.ShakePosition( Hp.gameObject, iTween.Hash( "x", 0.3f, "time", 0.5f ) );
				StatusData.hp -= value;
				StatusData.hp = Mathf.Max( 0, StatusData.hp );
				Hp.Damage( value );
				// The full value is added to the result tally, even when HP was already lower than
				// it.
				MonoSingleton<PuzzleManager>.Instance.Result.damage += value;
			}
		}
		public void Heal( int value )
		{
			if ( value > 0 ) {
				StatusData.hp += value;
				StatusData.hp = Mathf.Min( StatusData.hp, StatusData.hpMax );
				// Hp receives the raw amount, not the part left after clamping to hpMax.
				Hp.Heal( value );
			}
		}


		public void ConsumeTurn( int value )
		{
			// While sealed, each call uses up one seal turn and skips the skill count.
			// SealedSkill(2) stores 3: the next two calls are skipped, and the third lifts the
			// seal and counts down.
			if( StatusData.sealedSkillTurn > 0 ) {
				StatusData.sealedSkillTurn--;
				SkillTrigger.SealedSkill();
				if( StatusData.sealedSkillTurn == 0 ) {
					SkillTrigger.ReleaseSealed();
					StatusData.skillTurn -= value;
					StatusData.skillTurn = Mathf.Max( 0, StatusData.skillTurn );
					SkillTrigger.CountDown( value );
				}
			} else {
				// Also re-enables the button when no seal is active.
				SkillTrigger.ReleaseSealed();
				StatusData.skillTurn -= value;
				StatusData.skillTurn = Mathf.Max( 0, StatusData.skillTurn );
				SkillTrigger.CountDown( value );
			}
		}

		public void TurnRecovery()
		{
			StatusData.skillTurn = StatusData.skillTurnMax;
			SkillTrigger.TurnRecovery();
		}

		[System.Serializable]
		public class EnemyDamage : UnityEvent<int> {}

		public IEnumerator Atk( GameObject enemyObj, EnemyStatusData data, PlayerAtkCount counter )
		{
			var damage = AtkCalc.Damege4PlayerAtk( StatusData, data, counter );
			// Listeners receive the damage even when it is 0; only the sound needs a positive
			// value.
			enemyDamage.Invoke( damage );
			if ( damage > 0 ) {
				SoundManager.PlaySE( SE.PUZZLE_ATTACK );
			}

			var heal = AtkCalc.Heal4PlayerAtk( StatusData, counter );
			Heal( heal );
			// Holds the caller for one second after the attack and heal.
			yield return new WaitForSeconds( 1 );
		}


		public void SealedSkill( int value )
		{
			// The extra 1 makes the seal skip value full calls of ConsumeTurn before counting
			// resumes.
			StatusData.sealedSkillTurn += ( value + 1 );
			SkillTrigger.SealedSkill();
		}


		public void StartSkillAnimation( string txt )
		{
			SkillLbl.SetDescription( txt );
			// Clears any listeners added earlier, so none of them fire from this label's callback.
			SkillLbl.callback.RemoveAllListeners();
			SkillLbl.ScaleInAnimation();
		}

		//混合スキルの取得
		private int[] MixSkills( string mixId )
		{
			// "3,5" gives {3, 5}, and null or empty gives null. An empty or non-numeric item, as
			// in "3,,5", makes int.Parse throw FormatException.
			if( string.IsNullOrEmpty( mixId ) ) return null;
			
			var ids = mixId.Split( ',' );
			var array = new int[ ids.Length ];
			for(var i = 0; i < ids.Length; i++){
				array[ i ] = int.Parse( ids[ i ] );
			}
			return array;
		}
	}
}
