/*
 * Runs skills in battle for the player and for enemies. Each entry point stores the wanted skill
 * type in a static field of SkillDataCreator, which reads it to build the matching mediator; the
 * type must be set before creation because it is not passed as an argument. A started mediator
 * gets an effect prefab instance parented under one of the anchors found in Awake, and its
 * callback reports completion. Player skills end with one call to PuzzleManager's SkillFinished,
 * even when no mediator exists; mixed skills wait in a coroutine until every started mediator has
 * called back.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;

namespace PuzzleGame
{
	/// <summary>
	/// スキル実行管理クラス
	/// </summary>
	public class SkillController: MonoSingleton<SkillController>
	{
		/// <summary>
		/// Anchors are set once in Awake and read through the properties below; they stay null
		/// until Awake runs.
		/// </summary>
		Transform playerbase;
		public Transform PlayerBase
		{
			get { return playerbase; }
		}
		Transform enemybase;
		public Transform EnemyBase
		{
			get { return enemybase; }
		}
		Transform uiplayerbase;
		public Transform UIPlayerBase
		{
			get { return uiplayerbase; }
		}
		Transform uienemybase;
		public Transform UIEnemyBase
		{
			get { return uienemybase; }
		}
		Transform timelayerbase;
		public Transform TimeLayerBase
		{
			get { return timelayerbase; }
		}

		/// <summary>
		/// Filled in the Inspector. Player effect types index effects starting from 1, enemy types
		/// index enemyEffects starting from 0; see StartSkill and StartSkill4Enemy.
		/// </summary>
		public GameObject[] effects = new GameObject[7]; //エフェクトのバリエーション
		public GameObject[] enemyEffects = new GameObject[8]; //敵エフェクトのバリエーション

		void Awake()
		{
			// Each anchor is looked up by a fixed path; if the Game or GameUICanvas object is
			// missing, GameObject.Find returns null and this line throws.
			playerbase = GameObject.Find ("Game").transform.FindChild ("PuzzleArea").
				FindChild ("SkillPoint");
			enemybase = GameObject.Find ("Game").transform.FindChild ("EnemyArea").
				FindChild ("SkillPoint");
			uiplayerbase = GameObject.Find ("GameUICanvas").transform.FindChild ("SkillIcon").
				FindChild ("SkillPoint");
			uienemybase = GameObject.Find ("GameUICanvas").transform.FindChild ("EnemyHp").
				FindChild ("SkillPoint");
			timelayerbase = GameObject.Find ("GameUICanvas").transform.
				FindChild ("TimeCounter").FindChild ("SkillPoint");
		}

		void OnDisable()
		{
			// The types are static and outlive this component, so they are reset to NONE when it
			// is disabled; a new type has to be set before the next creation.
			SkillDataCreator.type = SkillType.NONE;
			SkillDataCreator.etype = EnemySkillType.NONE;
		}

		/// <summary>
		/// スキル発動（プレイヤー用）
		/// </summary>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		public void ExecSkill(PuzzleController puzzleCtrl,
		                      PlayerStatus player, EnemyStatus enemy)
		{
			//プレイヤーキャラにスキルアニメーションを再生させる
			player.StartSkillAnimation(player.Skill.description);
			//プレイヤーキャラに混合スキルが無い場合
			if(player.StatusData.mixSkillId == null ||
			   player.StatusData.mixSkillId.Length == 0)
			{
				// skillGroupId is cast straight to SkillType, so the server's group ids must line
				// up with that enum.
				SkillDataCreator.type = (SkillType)player.Skill.skillGroupId;
				ISkillMediator med = GetMediator(puzzleCtrl, player,
				                                 enemy, MonoSingleton<PuzzleManager>.Instance.SkillFinished);
				// With no mediator nothing will call back, so SkillFinished is called here
				// instead.
				if(med == null)
				{
					MonoSingleton<PuzzleManager>.Instance.SkillFinished();
					return;
				}
				// On this path the mediator itself calls SkillFinished when it completes, since
				// that method was passed as its callback.
				StartSkill(med);
			} else {
				//プレイヤーキャラの混合スキルコルーチンで実行
				StartCoroutine(ExecMultiSkill(puzzleCtrl, player, enemy));
			}
		}

		/// <summary>
		/// 混合スキル発動
		/// </summary>
		/// <returns>The multi skill.</returns>
		/// <param name="puzzleCtrl">パズルController.</param>
		/// <param name="player">プレイヤーのステータス.</param>
		/// <param name="enemy">敵のステータス.</param>
		IEnumerator ExecMultiSkill(PuzzleController puzzleCtrl,
		                           PlayerStatus player, EnemyStatus enemy)
		{
			// count tracks the mediators still running. Example: three ids where one has no
			// mediator leave count at 2 after the loop, and the wait ends after the other two
			// callbacks.
			int count = player.StatusData.mixSkillId.Length;
			//混合のスキル数だけスキルプロセスを実行
			foreach(int skillId in player.StatusData.mixSkillId)
			{
				// Must be set before GetMediator, which reads it through SkillDataCreator.Create.
				SkillDataCreator.type = (SkillType)skillId;
				// This delegate is the mediator's completion callback; it decrements the shared
				// count that the wait below checks.
				ISkillMediator med = GetMediator(puzzleCtrl, player, enemy, delegate {
					count -= 1;
				});
				if(med == null)
				{
					count -= 1;
					continue;
				}
				// Each mediator is started without waiting for the one before it to finish.
				StartSkill(med);
			}
			//WaitWhile文でスキルプロセス完了待ち（countは成功したらデクリメントされる）
			yield return new WaitWhile(() => {return count > 0;});
			// Reached only once count is 0, so SkillFinished is called once for the whole mix.
			MonoSingleton<PuzzleManager>.Instance.SkillFinished();
		}

		/// <summary>
		/// スキルデバッグ実行（プレイヤー用）
		/// </summary>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		/// <param name="type">デバッグ用スキルタイプ</param>
		[System.Obsolete]
		public void ExecSkill4Debug(PuzzleController puzzleCtrl,
		                            PlayerStatus player, EnemyStatus enemy, SkillType type)
		{
			// Sets the static player type, then goes through the normal ExecSkill path.
			SkillDataCreator.type = type;
			//ExecSkillメソッドを使い回し
			ExecSkill(puzzleCtrl, player, enemy);
		}

		/// <summary>
		/// スキル発動（敵キャラ用）
		/// </summary>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		public void ExecSkill4Enemy(PuzzleController puzzleCtrl,
		                            PlayerStatus player, EnemyStatus enemy, EnemySkillData skillData, System.Action callback)
		{
			// The animation coroutine is started but not awaited; the skill effect begins in the
			// same call.
			StartCoroutine(enemy.StartSkillAnimation(skillData.description));
			ISkillMediator med = GetMediator4Enemy(puzzleCtrl,	
				player, enemy, skillData.id, callback);
			// Without a mediator the callback is invoked directly, so the caller still hears back;
			// callback must not be null.
			if(med == null)
			{
				callback.Invoke ();
				return;
			}
			StartSkill4Enemy(med);
		}

		/// <summary>
		/// 敵キャラスキル実行（デバッグ用）
		/// </summary>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		/// <param name="skillData">SkillData.</param>
		/// <param name="callback">Callback.</param>
		/// <param name="type">Type.</param>
		[System.Obsolete]
		public void ExecSkill4EnemyDebug(PuzzleController puzzleCtrl,
		                                 PlayerStatus player, EnemyStatus enemy, EnemySkillData skillData,
		                                 System.Action callback, EnemySkillType type)
		{
			// Overwrites the id on the caller's skillData object, which stays changed after this
			// call.
			skillData.id = (int)type;
			//敵スキルデバッグ実行用のメソッドを使い回し
			ExecSkill4Enemy(puzzleCtrl, player, enemy, skillData, callback);
		}

		/// <summary>
		/// スキルの種類から対応するMediatorのインスタンスを返す
		/// </summary>
		/// <returns>The mediator.</returns>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		ISkillMediator GetMediator(PuzzleController puzzleCtrl,
		                           PlayerStatus player, EnemyStatus enemy, System.Action callback)
		{
			//SkillDataCreatorクラスのメソッドに移管
			return SkillDataCreator.Create(puzzleCtrl, player, enemy, callback);
		}

		/// <summary>
		/// スキルの種類から対応するEnemyMediatorのインスタンスを返す
		/// </summary>
		/// <returns>The mediator4 enemy.</returns>
		/// <param name="puzzleCtrl">スキル対象のパズルControllerクラスのインスタンス</param>
		/// <param name="player">プレイヤーキャラクターステータス</param>
		/// <param name="enemy">敵キャラクターステータス</param>
		/// <param name="skillId">Skill Id.</param>
		ISkillMediator GetMediator4Enemy(PuzzleController puzzleCtrl,
		                                 PlayerStatus player, EnemyStatus enemy,
		                                 int skillId, System.Action callback)
		{
			// The skill id is cast straight to EnemySkillType and stored for Create4Enemy to read.
			SkillDataCreator.etype = (EnemySkillType)skillId;
			//SkillDataCreatorクラスのメソッドに移管
			return SkillDataCreator.Create4Enemy(puzzleCtrl, player, enemy, callback);
		}

		/// <summary>
		/// スキルの生成と、発動開始
		/// </summary>
		void StartSkill (ISkillMediator med)
		{
			//スキルIDから、再生させてエフェクトのプレハブを決める。
			int effect = (int)med.GetEffectType ();
			// Player effect types start at 1, so type 1 uses effects[0] and type 7 uses the last
			// of the seven default slots; a type of 0 throws.
			GameObject go = Instantiate (effects [effect - 1]);
			SkillEffect skilleffect = go.GetComponent<SkillEffect> ();
			// Destroy is registered as the finish listener, so the object passed by onFinish is
			// destroyed when the effect ends.
			skilleffect.onFinish.AddListener (Destroy);
			Transform parent = SelectParent (med.GetLayerType ());
			skilleffect.StartEffect (parent, med);
		}

		/// <summary>
		/// スキルの生成と、発動開始（敵用）
		/// </summary>
		void StartSkill4Enemy(ISkillMediator med)
		{
			int effect = (int)med.GetEffectType();
			// Enemy effect types index enemyEffects directly, starting at 0.
			GameObject go = Instantiate(enemyEffects[effect]);
			SkillEffect skilleffect = go.GetComponent<SkillEffect>();
			skilleffect.onFinish.AddListener(Destroy);
			Transform parent = SelectParent(med.GetLayerType());
			skilleffect.StartEffect(parent, med);
		}

		/// <summary>
		/// 親をUI上かそうでないか
		/// </summary>
		/// <returns>The parent.</returns>
		/// <param name="type">Type.</param>
		Transform SelectParent(SkillLayerType type)
		{
			// Any layer type not listed here falls back to the player's game anchor.
			switch(type)
			{
			case SkillLayerType.GAME_PLAYER: return PlayerBase;
			case SkillLayerType.GAME_ENEMY: return EnemyBase;
			case SkillLayerType.UI_PLAYER: return UIPlayerBase;
			case SkillLayerType.UI_ENEMY: return UIEnemyBase;
			default: return PlayerBase;
			}
		}

		/// <summary>
		/// プレイヤースキルの生成と敵スキルの生成のロジックを内部クラスに移設
		/// </summary>
		internal static class SkillDataCreator
		{
			/// <summary>
			/// 敵用スキルタイプ
			/// </summary>
			public static EnemySkillType etype;

			/// <summary>
			/// プレイヤーのスキルタイプ
			/// </summary>
			public static SkillType type = SkillType.BLOCK_CHANGE;

			/// <summary>
			/// プレイヤーキャラの各種スキルの生成
			/// </summary>
			public static ISkillMediator Create(PuzzleController puzzleCtrl, PlayerStatus player,
										 EnemyStatus enemy, System.Action callback)
			{
				// Stays null for any type without a case, and that null goes back to the caller,
				// which treats it as no skill.
				SkillAbility ability = null;
				//プレイヤースキルの種類に応じて、スキルMediatorを生成
				switch (type)
				{
				case SkillType.ATK: ability = new SkillAtk(puzzleCtrl, player, enemy); break;
				case SkillType.ATK_FIX: ability = new SkillAtkFix(puzzleCtrl, player, enemy); break;
				case SkillType.ATK_DIRECT: ability = new SkillAtkDirect(puzzleCtrl, player, enemy); break;
				case SkillType.HEAL: ability = new SkillHeal(puzzleCtrl, player, enemy); break;
				case SkillType.HEAL_FIX: ability = new SkillHealFix(puzzleCtrl, player, enemy); break;
				case SkillType.ATK_AND_HEAL: ability = new SkillAtkAndHeal(puzzleCtrl, player, enemy); break;
				case SkillType.BLOCK_CHANGE: ability = new SkillBlockChange(puzzleCtrl, player, enemy); break;
				case SkillType.BLOCK_POWER_UP: ability = new SkillBlockPowerUp(puzzleCtrl, player, enemy); break;
				case SkillType.BLOCK_VANISH: ability = new SkillBlockVanish(puzzleCtrl, player, enemy); break;
				case SkillType.BLOCK_VANISH_FIX: ability = new SkillBlockVanishFix(puzzleCtrl, player, enemy); break;
				case SkillType.BUFF: ability = new SkillBuff4Player(puzzleCtrl, player, enemy); break;
				case SkillType.DEBUFF: ability = new SkillDebuf4Enemy(puzzleCtrl, player, enemy); break;
				case SkillType.TIME_EXTENTION: ability = new SkillTimeExtention(puzzleCtrl, player, enemy); break;
				case SkillType.DAMAGE_DOWN: ability = new SkillDamageDown(puzzleCtrl, player, enemy); break;
				case SkillType.STATUS_RELEASE: ability = new SkillBlockStatusRecover(puzzleCtrl, player, enemy); break;
				case SkillType.SEAL: ability = new SkillPrevent4Enemy(puzzleCtrl, player, enemy); break;
				case SkillType.STATUS_RELEASE_AND_CHANGE: ability = new SkillBlockStatusRecoverAndChange(puzzleCtrl, player, enemy); break;
				}
				// The caller's callback is hooked to the ability's callBack event, so callback
				// must be non-null whenever an ability is created.
				if (ability != null)
				{
					//callBackの追加	
					ability.callBack.AddListener (callback.Invoke);
				}
				return ability;
			}

			/// <summary>
			/// 敵キャラの各種スキルの生成
			/// </summary>
			public static ISkillMediator Create4Enemy(PuzzleController puzzleCtrl, PlayerStatus player,
										   EnemyStatus enemy, System.Action callback)
			{
				//敵スキルの種類に応じて、スキルMediatorを生成
				switch (etype)
				{
				// Each case builds its mediator, hooks the callback to its callBack event and
				// returns it; any other type returns null.
				case EnemySkillType.JAMMER:
					SkillBlockJammer jammer = new SkillBlockJammer(puzzleCtrl, player, enemy);
					jammer.callBack.AddListener(callback.Invoke);
					return jammer;
				case EnemySkillType.FREEZE:
					SkillBlockFreeze freeze = new SkillBlockFreeze(puzzleCtrl, player, enemy);
					freeze.callBack.AddListener(callback.Invoke);
					return freeze;
				case EnemySkillType.SHAFFLE:
					SkillBlockShuffle4Enemy shuffle = new SkillBlockShuffle4Enemy(puzzleCtrl, player, enemy);
					shuffle.callBack.AddListener(callback.Invoke);
					return shuffle;
				case EnemySkillType.POISON:
					SkillBlockPoison poison = new SkillBlockPoison(puzzleCtrl, player, enemy);
					poison.callBack.AddListener(callback.Invoke);
					return poison;
				case EnemySkillType.SEAL:
					SkillPrevent4Player prevent = new SkillPrevent4Player(puzzleCtrl, player, enemy);
					prevent.callBack.AddListener(callback.Invoke);
					return prevent;
				case EnemySkillType.BUFF:
					SkillBuff4Enemy buff = new SkillBuff4Enemy(puzzleCtrl, player, enemy);
					buff.callBack.AddListener(callback.Invoke);
					return buff;
				case EnemySkillType.HEAL:
					SkillHeal4Enemy heal = new SkillHeal4Enemy(puzzleCtrl, player, enemy);
					heal.callBack.AddListener(callback.Invoke);
					return heal;
				case EnemySkillType.DEBUFF:
					SkillDeBuff4Player debuff = new SkillDeBuff4Player(puzzleCtrl, player, enemy);
					debuff.callBack.AddListener(callback.Invoke);
					return debuff;
				case EnemySkillType.DOUBLE:
					SkillDoubleAtk4Enemy dbl = new SkillDoubleAtk4Enemy(puzzleCtrl, player, enemy);
					dbl.callBack.AddListener(callback.Invoke);
					return dbl;
				case EnemySkillType.ATK_FIX:
					SkillEnemyAtkFix fix = new SkillEnemyAtkFix(puzzleCtrl, player, enemy);
					fix.callBack.AddListener(callback.Invoke);
					return fix;
				case EnemySkillType.ATK_RATE:
					SkillEnemyAtkRate rate = new SkillEnemyAtkRate(puzzleCtrl, player, enemy);
					rate.callBack.AddListener(callback.Invoke);
					return rate;
				case EnemySkillType.CHANGE_BLOCK:
					SkillBlockChange4Enemy skill = new SkillBlockChange4Enemy(puzzleCtrl, player, enemy);
					skill.callBack.AddListener(callback.Invoke);
					return skill;
				default:
					return null;
				}
			}
		}
	}
}
