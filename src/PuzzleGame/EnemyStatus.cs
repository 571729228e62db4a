/*
 * Runs the sequence of enemies in a puzzle battle. SetUp or Reset fills a queue of enemies still
 * to spawn and a list of enemies not yet defeated. StartNext spawns the head of the queue.
 * Disappear removes the current enemy and, for the last one, can spawn a drop item. Atk decides
 * each enemy turn between a skill (via EnemySkillCheck and PuzzleManager) and a normal attack
 * whose damage goes out through the playerDamage event. HP changes update both StatusData and the
 * EnemyHp display.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace PuzzleGame
{
	public class EnemyStatus : MonoBehaviour {
		public GameObject drop;

		private static List<DataEnemy_Response> enemyMaster;
		public static List<DataEnemy_Response> EnemyMaster{
			get{
				// The enemy master is loaded lazily on first access and cached in a static field.
				// OnDisable clears it, so the next battle reloads it.
				if(enemyMaster == null){
					DataManager.Reload(Api.API.ENEMY_GET_LIST);
					enemyMaster = DataManager.mDataEnemy.response;
				}
				
				return enemyMaster;
			}
		}
		
		[Serializable]
		public class PlayerDamage : UnityEngine.Events.UnityEvent<int>{}
		
		public UnityEngine.GameObject EnemyPrefab;
		
		public PlayerDamage playerDamage = new PlayerDamage();
		public EnemyStatusData StatusData { get; set; }
		private EnemySkillData skill;
		public EnemySkillData Skill{
			get{
				return skill;
			}
		}

		/// <summary>
		/// This queue holds enemies not yet spawned. enemyList holds every enemy not yet defeated,
		/// including the current one, which Disappear assumes is at index 0.
		/// </summary>
		private Queue<EnemyStatusData> enemies = new Queue<EnemyStatusData>();
		private List<EnemyStatusData> enemyList = new List<EnemyStatusData>();

		private EnemyAction anim;

		public GameObject EnemyObj { get; set; }
		/// <summary>
		/// This holds the outgoing enemy's object until its Disappear animation ends. StartNext
		/// waits for it to become null.
		/// </summary>
		private GameObject PrevEnemy { get; set; }
		private EnemyStatusAilment Ailment;
		
		private EnemyHp Hp;
		private Transform EnemyArea;
		
		private SkillLabel SkillLbl;

		/// <summary>
		/// This counts only enemies still waiting to spawn, not the one on screen.
		/// </summary>
		public int BattleCount{
			get{
				return enemies.Count;
			}
		}
		
		public List<EnemyStatusData> Enemies{
			get{
				return enemyList;
			}
		}
		
		private Vector3 BasePosition{
			get;
			set;
		}
		
		public bool IsDead{
			get{
				return Hp.IsDead;
			}
		}
		
		void Awake(){
			Hp = this.transform.FindChild ("EnemyHp").GetComponent<EnemyHp> ();
			
			SkillLbl = transform.FindChild ("SkillLabel").GetComponent<SkillLabel> ();
			
			EnemyArea = GameObject.Find ("EnemyArea").transform;
			
			Ailment = this.transform.FindChild ("EnemySkillAilment").GetComponent<EnemyStatusAilment> ();
		}
		
		void OnDisable(){
			enemyMaster = null;
		}
		
		public void SetUp() {
			this.BasePosition = new Vector3 (0f, 2.2f, 0f);
			
			EnemyStatusData origin = Resources.Load("Puzzle/Data/EnemyStatusData") as EnemyStatusData;
			PuzzlePreData puzzlePreData = Resources.Load("Puzzle/Data/PuzzlePreData") as PuzzlePreData;

			// Enemies are built in the order of the ids in the pre-data. An id with no matching
			// master entry is skipped silently. Each enemy is a fresh copy of the template asset,
			// so its HP and counters are separate.
			puzzlePreData.enemies.ForEach(id => {
				List<DataEnemy_Response> list = EnemyMaster.Where(md => md.id == id).ToList();
				if(list.Count > 0){
					DataEnemy_Response master = list[0];

					EnemyStatusData stsData = GameObject.Instantiate(origin);

					stsData.id = master.id;
					stsData.fileName = master.path;
					stsData.hpMax = master.hp;
					stsData.hp = master.hp;
					stsData.atk = master.attack;
					stsData.def = master.defense;
					stsData.heal = 0;
					stsData.attr = (RalrilioAttr)master.element_id;
					
					stsData.sealedSkillTurn = 0;
					stsData.skills = EnemySkillData.Convert(master.skills);
					
					enemies.Enqueue(stsData);
					enemyList.Add(stsData);
				}
			});
			
			this.Hp.gameObject.SetActive(false);
		}

		/// <summary>
		/// Appends the given enemies, then spawns the first one at once, without the entry
		/// animation.
		/// </summary>
		public void Reset(List<EnemyStatusData> data){
			this.BasePosition = new Vector3 (0f, 2.2f, 0f);

			foreach(EnemyStatusData d in data){
				enemies.Enqueue(d);
				enemyList.Add(d);
			}

			this.Hp.gameObject.SetActive(false);
			this.ResetNextEnemy();
		}

		public bool HasNextEnemy(){
			return enemies.Count > 0;
		}
		
		public void NextEnemy(){
			this.StartCoroutine(this.StartNext(false));
		}
		
		private void ResetNextEnemy(){
			this.StartCoroutine(this.StartNext(true));
		}
		
		private IEnumerator StartNext(bool reset){
			yield return new WaitForSeconds(0.2f);
			
			// Dequeue throws if the queue is empty, so callers should check HasNextEnemy first.
			this.StatusData = enemies.Dequeue ();
			Ailment.Status = this.StatusData;

			EnemyStatusData.CommitOrigin(this.StatusData);
			
			Hp.SetUp(this.StatusData);
			Hp.gameObject.SetActive(true);
			Hp.FadeIn();
			
			yield return new WaitForEndOfFrame();
			
			GameObject go = Instantiate(this.EnemyPrefab);
			
			go.transform.SetParent(EnemyArea);
			go.transform.localPosition = new Vector3(4.5f, 2f, 0f);
			go.transform.localScale = Vector3.one;
			SpriteRenderer spr = go.GetComponent<SpriteRenderer>();
			// The new object starts off-screen to the right at x 4.5. The Appear animation brings
			// it in, or in reset mode it is placed straight at x 0.
			spr.sprite = DLImage.GetSprite(this.StatusData.fileName, new Vector2(0.5f, 0), 220, 220);
			
			this.anim = go.GetComponent<EnemyAction>();
			
			if(reset){
				go.transform.localPosition = new Vector3(0f, 2f, 0f);
				this.StartAnimation("Default");
			}else{
				SoundManager.PlaySE(SE.PUZZLE_ENEMY_IN);
				
				// After the entry animation finishes, the enemy goes back to its idle "Default"
				// clip. Disappear later removes this listener.
				this.anim.callback.AddListener(() => {
					this.StartAnimation("Default");
				});
				
				this.StartAnimation("Appear");
			}
			
			// EnemyObj stays null until the previous enemy has been destroyed, so Disappear cannot
			// run on this enemy before then. anim is already set, so animations work meanwhile.
			yield return new WaitWhile(() => (PrevEnemy != null));
			
			this.EnemyObj = go;
		}
		
		public void Damage(int value){
			// Zero or negative amounts are ignored. HP is clamped at 0, and the display receives
			// the requested amount.
			if(value > 0){
				this.StatusData.hp -= value;
				this.StatusData.hp = Mathf.Max(0, this.StatusData.hp);
				Hp.Damage(value);
			}
		}
		
		public void Heal(int value){
			if(value > 0){
				this.StatusData.hp += value;
				this.StatusData.hp = Mathf.Min(this.StatusData.hp, this.StatusData.hpMax);
				Hp.Heal(value);
			}
		}
		
		public void StartEmotion(){
			this.StartAnimation("Jump");
		}
		
		private void StartAnimation(string clipName){
			this.anim.StartAnimation(clipName);
		}
		
		public void Disappear(){
			if(EnemyObj != null){
				this.Hp.FadeOut();
				
				// This removes the head of enemyList, which matches the current enemy because the
				// list and the queue were filled in the same order.
				this.enemyList.RemoveAt(0);
				
				this.PrevEnemy = this.EnemyObj;
				this.EnemyObj = null;
				anim = null;
				this.Ailment.Clear();
				
				EnemyAction act = this.PrevEnemy.GetComponent<EnemyAction>();
				// Removing the listeners first drops the Appear→Default listener, so the object is
				// destroyed rather than sent back to idle. Clearing PrevEnemy releases the wait in
				// StartNext.
				act.callback.RemoveAllListeners();
				act.callback.AddListener(() => {
					Destroy(PrevEnemy);
					this.PrevEnemy = null;
				});
				act.drop.AddListener(DropItem);
				
				SoundManager.PlaySE(SE.PUZZLE_ENEMY_OUT);
				
				act.StartAnimation("Disappear");
			}
		}

		private void DropItem() {
			// A drop appears only after the last enemy is defeated and the puzzle allows drops. A
			// negative dropType means nothing drops. Types 1 and 2 have their own sprites, and any
			// other value uses the default sprite.
			if(enemyList.Count == 0
			   && MonoSingleton<PuzzleManager>.Instance.PuzzleData.isDrop){//ドロップあり
				if(MonoSingleton<PuzzleManager>.Instance.PuzzleData.dropType < 0){
					return;
				}

				GameObject item = MonoBehaviour.Instantiate(drop);
				SpriteRenderer spr = item.GetComponent<SpriteRenderer>();
				switch(MonoSingleton<PuzzleManager>.Instance.PuzzleData.dropType){
					case 1:
						spr.sprite = Resources.Load<Sprite>("Puzzle/Texture/puzzle_drop_change");
						break;
					case 2:
						spr.sprite = Resources.Load<Sprite>("Puzzle/Texture/puzzle_drop_pt");
						break;
					default:
						spr.sprite = Resources.Load<Sprite>("Puzzle/Texture/puzzle_drop_happer");
						break;
				}
				item.transform.localScale = Vector3.one;
				DropItemAnim anim = item.GetComponent<DropItemAnim>();
				anim.StartAnimation();
			}
		}

		public IEnumerator Atk(PlayerStatusData data){
			this.skill = null;

			skill = EnemySkillCheck.FindSkill(this.StatusData);

			// With no eligible skill, the enemy attacks normally. Otherwise the skill stays
			// exposed through Skill until PuzzleManager's completion callback clears it, and the
			// coroutine waits for that callback.
			if(skill == null){
				yield return StartCoroutine(AtkNormal(data));
			}else{
				bool skillFinished = false;
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Enemy(skill, () => {
					skillFinished = true;
					this.skill =null;
				});
				
				yield return new WaitWhile(() => (!skillFinished));

				this.StartAnimation("Default");
			}
		}
		
		public IEnumerator AtkNormal(PlayerStatusData data){
			SoundManager.PlaySE(SE.PUZZLE_DAMAGE);
			
			this.StartAnimation("Atk");
			
			int damage = AtkCalc.Damage4EnemyAtk(StatusData, data); 
			
			// The damage value is only reported through the event, and this class does not change
			// player HP itself. The 1 s wait covers the attack animation.
			this.playerDamage.Invoke(damage);
			
			yield return new WaitForSeconds(1f);
		}
		
		public IEnumerator AtkAnimaton(){
			SoundManager.PlaySE(SE.PUZZLE_DAMAGE);
			
			this.StartAnimation("Atk");
			
			yield return new WaitForSeconds(1f);
		}

		public IEnumerator StartSkillAnimation(string txt){
			bool emoFinished = false;
			
			// The animation callback is replaced so that only the end of the SkillEmotion clip
			// ends the wait below. Any earlier listener is lost.
			this.anim.callback.RemoveAllListeners();
			this.anim.callback.AddListener(() => {
				emoFinished = true;
			});
			
			this.StartAnimation("SkillEmotion");
			
			// The skill label is shown only when there is text; the wait for the clip happens
			// either way.
			if(!String.IsNullOrEmpty(txt)){
				SkillLbl.SetDescription(txt);
				SkillLbl.callback.RemoveAllListeners();
				SkillLbl.ScaleInAnimation();
			}
			
			while (!emoFinished) {
				yield return null;
			}
		}
		
		
		public void SealedSkill(int value){
			StatusData.sealedSkillTurn += value;
		}
		
		public void ConsumeTurn(int value){
			if(this.StatusData != null
			   && this.StatusData.skills != null){
				// While sealed, each call uses up one sealed turn whatever value is, and skill
				// counters do not advance. For example, with sealedSkillTurn 2, the first two
				// calls only clear the seal and the third advances every counter.
				if(StatusData.sealedSkillTurn > 0){
					StatusData.sealedSkillTurn--;
					return;
				}
				
				StatusData.skills.ForEach(skill => {
					skill.turnEveryCount += value;
					skill.turnCount += value;
				});
			}
		}
	}
}
