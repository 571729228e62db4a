/*
 * Drives the upper battle panel of the puzzle. Awake collects the player, enemy, timer and battle
 * counter components and wires the menu button and retire dialog; SetUp then prepares them for a
 * fresh game, or Reset fills them from ProgressionPuzzleData. Reset and NextBattle cross-wire the
 * damage events, so the player's damage event hits the enemy panel and the enemy's hits the player
 * panel. The Save methods hand out the timer, player, enemy and counter values in the same shape
 * that Reset reads back.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	/// <summary>
	/// パズルUIの上部の制御を行うクラス
	/// </summary>
	public class PuzzleUIController : MonoBehaviour
    {
        /// <summary>プレイヤーステータス</summary>
        public PlayerStatus PlayerStatus { get; set; }
        /// <summary>エネミー一覧</summary>
        public EnemyStatus EnemyStatus { get; set; }
        /// <summary>プレイ時間</summary>
        public PuzzlePlayTimer PuzzleTimer { get; set; }
        /// <summary>戦闘回数</summary>
        public BattleCounter BattleCounter { get; set; }

        /// <summary>ランキングスコア</summary>
        [SerializeField] private RankingScore ScoreBord;
        /// <summary>メニュー</summary>
        private Button BtnMenu { get; set; }

        /// <summary>リタイアダイアログ</summary>
        private PuzzleMenu Menu;

		/// <summary>
		/// Components are found by fixed child and object names, so TimeCounter, BattleCounter,
		/// BtnMenu and FrontCanvas/Menu must exist when Awake runs.
		/// </summary>
		private void Awake()
        {
            this.PlayerStatus = gameObject.GetComponent<PlayerStatus>();
            this.EnemyStatus = gameObject.GetComponent<EnemyStatus>();
            this.PuzzleTimer = transform.FindChild("TimeCounter").GetComponent<PuzzlePlayTimer>();
            this.BattleCounter = transform.FindChild("BattleCounter").GetComponent<BattleCounter>();

            this.BtnMenu = transform.FindChild("BtnMenu").GetComponent<Button>();

            this.Menu = GameObject.Find("FrontCanvas").transform.FindChild("Menu").GetComponent<PuzzleMenu>();
            //メニュー.
            this.BtnMenu.onClick.AddListener(delegate
            {
                // The tap sound plays before the checks, so it is heard even when the menu is
                // refused because of the tap timer, disabled touch or a finished game.
                SoundManager.PlaySE(SE.UI_TAP);

                if (!TapTimer.CanTap) return;
                if (!MonoSingleton<PuzzleManager>.Instance.CanTouch) return;
                if (MonoSingleton<PuzzleManager>.Instance.IsGameEnd == true) return;

                this.Menu.Show();
            });

            //リタイア.
            Menu.retire.AddListener(this.ShowRetireDialog);

            //Ranking Score bord
            this.ScoreBord.gameObject.SetActive(false);
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void SetUp(bool isRanking)
        {
            // On a fresh start, the battle counter is seeded from the enemy panel's battle count,
            // so EnemyStatus is set up first, and the score board starts at 0.
            this.PlayerStatus.SetUp();
            this.EnemyStatus.SetUp();
            this.PuzzleTimer.SetUp();
            this.BattleCounter.SetUp(this.EnemyStatus.BattleCount);
            ScoreBord.SetUp(0, isRanking);
        }

        /// <summary>
        /// リトライ用初期化
        /// </summary>
        public void Reset(ProgressionPuzzleData data)
        {
            // On resume, every panel is restored from the saved data, including the saved base
            // score.
            this.PlayerStatus.Reset(data.player);
            this.EnemyStatus.Reset(data.enemies);
            this.PuzzleTimer.Reset(data.puzzleData.maxTime, data.puzzleData.addTime, data.puzzleData.turn);
            this.BattleCounter.Reset(data.puzzleData.battleCount, data.puzzleData.finishCount);

            // RemoveAllListeners before AddListener leaves exactly one damage link in each
            // direction, so repeated resets never deliver damage twice.
            this.PlayerStatus.enemyDamage.RemoveAllListeners();
            this.PlayerStatus.enemyDamage.AddListener(this.EnemyStatus.Damage);

            this.EnemyStatus.playerDamage.RemoveAllListeners();
            this.EnemyStatus.playerDamage.AddListener(this.PlayerStatus.Damage);


            ScoreBord.SetUp(data.result.baseScore, data.isRanking);
        }

        /// <summary>
        /// 次の戦闘がある場合にTrueを返す
        /// </summary>
        /// <returns></returns>
        public bool HasNextBattle()
        {
            return this.EnemyStatus.HasNextEnemy();
        }

        /// <summary>
        /// 次へ進む
        /// </summary>
        public void NextBattle()
        {
            // Same rewiring as Reset, done before the enemy panel moves to the next enemy.
            this.PlayerStatus.enemyDamage.RemoveAllListeners();
            this.PlayerStatus.enemyDamage.AddListener(this.EnemyStatus.Damage);

            this.EnemyStatus.playerDamage.RemoveAllListeners();
            this.EnemyStatus.playerDamage.AddListener(this.PlayerStatus.Damage);

            this.EnemyStatus.NextEnemy();
        }

        /// <summary>
        /// 戦闘処理
        /// </summary>
        public void BattleFinish()
        {
            this.BattleCounter.BattleFinish();
            this.EnemyStatus.Disappear();
        }

		/// <summary>
		/// リタイアダイアログ表示
		/// </summary>
		private void ShowRetireDialog()
		{
			// Confirming turns off the blur, stops the music and returns to the UI scene;
			// declining only closes the dialog.
			ContinueRetireDialogModel dialog_model = new ContinueRetireDialogModel();
			dialog_model.positiveClick.AddListener(()=>
                {
				MonoSingleton<ScreenBlur>.Instance.OFF();
				SoundManager.StopBGM();
				MonoSingleton<PuzzleManager>.Instance.ReturnUIScene();
                });
			dialog_model.negativeClick.AddListener(()=>
                {
				DialogCreator.DialogController.Instance.Dismiss();
                });
			DialogCreator.DialogController.Instance.ShowModal<ContinueRetireDialogModel>(DialogCreator.ExDialogModel.GameDialog.ContinueRetire, MonoSingleton<PuzzleManager>.Instance.DialogParent, dialog_model);
		}

		/// <summary>
		/// プレイ時間保存
		/// </summary>
		public void SaveTime(out float maxTime, out float addTime, out int turn)
		{
			this.PuzzleTimer.SaveTime(out maxTime, out addTime, out turn);
		}

		/// <summary>
		/// プレイヤー保存
		/// </summary>
		/// <param name="data"></param>
		public void SavePlayer(out PlayerStatusData data)
		{
			data = this.PlayerStatus.StatusData;
		}

		/// <summary>
		/// 敵リスト保存
		/// </summary>
		/// <param name="enemyQueue"></param>
		public void SaveEnemies(out List<EnemyStatusData> enemyQueue)
		{
			enemyQueue = this.EnemyStatus.Enemies;
		}

		/// <summary>
		/// 戦闘回数保存
		/// </summary>
		/// <param name="battleCount"></param>
		/// <param name="finishCount"></param>
		public void SaveBattleCount(out int battleCount, out int finishCount)
		{
			battleCount = this.BattleCounter.BattleCount;
			finishCount = this.BattleCounter.FinishCount;
		}

		/// <summary>
		/// ターンを消費する
		/// </summary>
		public void ConsumeTurn()
		{
			// Each side that is still alive first drops its buffs and debuffs and then consumes
			// one turn; a dead side is left untouched.
			if (!this.PlayerStatus.IsDead)
			{
                this.PlayerStatus.StatusData.DeleteBuffAndDebuff();
				this.PlayerStatus.ConsumeTurn(1);
			}
            if (!this.EnemyStatus.IsDead)
			{
                this.EnemyStatus.StatusData.DeleteBuffAndDebuff();
                this.EnemyStatus.ConsumeTurn(1);
			}
		}

        /// <summary>
        /// ランキングスコア更新
        /// </summary>
        /// <param name="val"></param>
        public void UpdateRankingScore(int val)
        {
            // Forwards val to the score board's CountUp.
            ScoreBord.CountUp(val);
        }

        /// <summary>
        /// パズル開始時のスキルカウントターン初期化
        /// </summary>
        public void PlayerSkillTurnInit()
        {
            PlayerStatus.TurnRecovery();
        }
	}
}
