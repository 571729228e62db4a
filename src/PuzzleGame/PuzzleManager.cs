/*
 * Drives one puzzle battle scene as a singleton component: Awake makes sure the shared data tables
 * are loaded and finds the scene objects, and Start runs either a fresh setup or a restart from
 * saved data as a coroutine. Both paths load sprites through PuzzleResourceManager, prepare the
 * board controller and UI, then set the IsAcive, CanTouch and CanSkill flags that Update and
 * CanTouchPuzzle read. Update ends the game when the player is dead and runs a turn end on
 * time-up; the skill starters clear the touch and skill flags and SkillFinished sets them again.
 * UpdatePuzzleData writes the board, timer, player and enemy state into PuzzleData and saves it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static Api;

namespace PuzzleGame
{
    public class PuzzleManager : MonoSingleton<PuzzleManager>
    {
        /// <summary>盤面の列数と表示行数. 行はその倍を持ち、添字の小さい半分が在庫.</summary>
        public const int FIELD_SIZE_X = 6;
        public const int FIELD_SIZE_Y = 6;

        public GameObject puzzleBlock;
        /// <summary>
        /// Quest settings that SetUp copies into Result and PuzzleData; UpdatePuzzleData also
        /// copies its init and drop values into the saved puzzle data.
        /// </summary>
        public PuzzlePreData PreData;
        public ProgressionPuzzleData PuzzleData;
        public PuzzleData PuzzleOnlyData;
        /// <summary>
        /// Result record that every start path and every save assigns to PuzzleData.result before
        /// using it.
        /// </summary>
        public PuzzleResultData Result;

        private PuzzleController PuzzleCtr;
        private PuzzleUIController UICtrl;
        private GameEndController GameEndCtrl;
        private Loading loading;

        private SpriteRenderer PuzzleOverlay;

        private Transform MenuParent;
        private Transform GameOverParent;
        private Transform dialogParent;

        private SpriteRenderer BackGround;

        /// <summary>
        /// Returns null while UICtrl is unset, that is before Awake has found the UI controller.
        /// </summary>
        public PlayerStatusData Player
        {
            get
            {
                if (UICtrl == null)
                {
                    return null;
                }
                return UICtrl.PlayerStatus.StatusData;
            }
        }

        public EnemyStatusData Enemy
        {
            get
            {
                if (UICtrl == null)
                {
                    return null;
                }
                return UICtrl.EnemyStatus.StatusData;
            }
        }

        /// <summary>
        /// Unlike Player and Enemy this has no null check, so it needs Awake to have run first.
        /// </summary>
        public bool IsEnemyDead
        {
            get
            {
                return UICtrl.EnemyStatus.IsDead;
            }
        }

        /// <summary>
        /// True from the end of SetUp, ReStart or Retry until GameFinish; Update does nothing while
        /// it is false.
        /// </summary>
        public bool IsAcive
        {
            get;
            set;
        }

        public bool CanTouch
        {
            get;
            set;
        }

        public bool CanSkill
        {
            get;
            set;
        }

        public bool IsGameEnd
        {
            get;
            set;
        }

        public Transform DialogParent
        {
            get
            {
                return dialogParent;
            }
        }

        void Awake()
        {
            // DataManagerを確認して、各種データを初期化する
            if (DataManager.mDataCore == null)
            {
                DataManager.Init();
            }
            if (DataManager.mDataChange == null)
            {
                DataManager.Reload(Api.API.CHANGE_GET_LIST);
            }
            if (DataManager.mDataUserChange == null)
            {
                DataManager.Reload(Api.API.CHANGE_HAVE_LIST);
            }
            if (DataManager.mDataEnemy == null)
            {
                DataManager.Reload(Api.API.ENEMY_GET_LIST);
            }

            // vSync is turned off so that targetFrameRate takes effect, capping the scene at 40
            // frames per second.
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 40;
            // 初期化
            BackGround = GameObject.Find("Game").GetComponent<SpriteRenderer>();
            loading = GameObject.Find("FrontCanvas").transform.FindChild("Loading").GetComponent<Loading>();
            dialogParent = GameObject.Find("FrontCanvas").transform.FindChild("Dialog");
            MenuParent = GameObject.Find("FrontCanvas").transform.FindChild("Menu");
            GameOverParent = GameObject.Find("FrontCanvas").transform.FindChild("GameOver");
            PuzzleOverlay = GameObject.Find("PuzzleOverlay").GetComponent<SpriteRenderer>();
            PuzzleOverlay.enabled = false;
            // The board and game-end controllers are plain objects built around this manager,
            // while the UI controller is a scene component; all of them must exist before Start's
            // coroutines use them.
            PuzzleCtr = new PuzzleController(this);
            UICtrl = GameObject.Find("GameUICanvas").GetComponent<PuzzleUIController>();
            GameEndCtrl = new GameEndController(this);

            // BGM停止
            SoundManager.StopBGM();

            LobiRecHelper.StartRecoding();
        }

        void OnEnable()
        {
            HenshinMaster.Update();
        }

        // Use this for initialization
        void Start()
        {
            // All input stays blocked until the chosen setup coroutine finishes and sets these
            // flags again.
            IsAcive = false;
            CanTouch = false;
            IsGameEnd = false;

            // restart selects the path that rebuilds the game from saved data; ReStart clears the
            // flag once it has loaded.
            if (PuzzleData.restart)
            {
                StartCoroutine(ReStart());
            }
            else
            {
                StartCoroutine(SetUp());
            }
        }

        // Update is called once per frame
        void Update()
        {
            if (IsAcive)
            {
                // A dead player ends the game as a loss only once the board controller reports no
                // end action in progress; IsGameEnd is set first so CanTouchPuzzle blocks input at
                // once, and the return skips the time-up check for this frame.
                if (UICtrl.PlayerStatus.IsDead && !PuzzleCtr.IsEndAction)
                {
                    IsGameEnd = true;
                    GameFinish(false);
                    return;
                }

                // On time-up the timer is stopped and touch is blocked before the board
                // controller's turn end runs.
                if (UICtrl.PuzzleTimer.IsTimeUp)
                {
                    UICtrl.PuzzleTimer.StopTimer();
                    CanTouch = false;
                    PuzzleCtr.TurnEnd();
                }
            }
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                LobiRecHelper.PauseRecoding();
            }
            else
            {
                LobiRecHelper.StartRecoding();
            }
        }

        IEnumerator SetUp()
        {
            // Start time is kept so the loading screen stays up for at least one second in total;
            // for example, if setup took 0.3 s, the coroutine waits a further 0.7 s.
            float timer = Time.realtimeSinceStartup;

            loading.Show();

            yield return new WaitForSeconds(1);

            // A fresh game zeroes the result counters and copies the quest settings from PreData
            // into Result and PuzzleData before anything is loaded.
            Result.questId = PreData.questId;
            Result.damage = 0;
            Result.atkTurn = 0;
            Result.combo = 0;
            Result.blocks = 0;
            Result.baseScore = 0;
            PuzzleData.result = Result;
            PuzzleData.result.title = PreData.questTitle;
            PuzzleData.result.subTitle = PreData.questSubTitle;
            PuzzleData.result.isRanking = PreData.isRanking;
            PuzzleData.result.isFaild = false;
            PuzzleOnlyData.bgPath = PreData.bgPath;
            PuzzleData.puzzleData = PuzzleOnlyData;
            PuzzleData.isDrop = PreData.isDrop;
            PuzzleData.dropType = PreData.dropType;
            PuzzleData.isEvent = PreData.isEvent;
            PuzzleData.isRanking = PreData.isRanking;
            // The overlay stays on through loading and the tutorial; CanTouchPuzzle returns false
            // while it is enabled, and the start message's callback turns it off.
            PuzzleOverlay.enabled = true;

            // Resource loading finishes before the board controller's setup starts, and the
            // ranking listener and UI setup come only after the board setup finishes.
            yield return StartCoroutine(MonoSingleton<PuzzleResourceManager>.Instance.Load());
            yield return StartCoroutine (PuzzleCtr.SetUp(false));
            // UpdateRankingScore forwards the result's base score to the UI whenever the board
            // controller raises this event.
            PuzzleCtr.updateRankingScore.AddListener(UpdateRankingScore);
            UICtrl.SetUp(PuzzleData.isRanking);

            timer = Time.realtimeSinceStartup - timer;
            if (timer < 1)
            {
                yield return new WaitForSeconds(1 - timer);
            }

            yield return new WaitForEndOfFrame();
            // The background is set after the frame ends and just before the loading screen
            // closes, at 720 by 1280.
            BackGround.sprite = DLImage.GetSprite (PuzzleOnlyData.bgPath, 720, 1280);
            loading.Close();
            yield return null;
            Tutorial.Play();
            yield return new WaitForSeconds(0.5f);

            // Waits frame by frame until the tutorial is no longer active before showing the start
            // message.
            while (Tutorial.IsActive())
            {
                yield return null;
            }

            PuzzleMsg msg = GameObject.Find("Game").transform.FindChild("PuzzleArea").FindChild("PuzzleStart").GetComponent<PuzzleMsg>();

            // The BGM choice, overlay removal and first battle all run from the message's
            // callback, so they happen when the message invokes it, not at this point.
            msg.callback.AddListener(() => {
                if (PuzzleData.isEvent)
                {
                    SoundManager.PlayBGM(BGM.GAME_EVENT, true);
                }
                else
                {
                    SoundManager.PlayBGM(BGM.GAME_NORMAL, true);
                }
                PuzzleOverlay.enabled = false;
                UICtrl.NextBattle();
            });
            msg.StartAnimation("Ready");

            // Flags are set right after the animation starts, while the overlay still blocks
            // touches through CanTouchPuzzle; the initial board state is saved at position 0.
            IsAcive = true;
            CanSkill = true;
            CanTouch = true;
            UpdatePuzzleData(0);
        }

        IEnumerator ReStart()
        {
            float timer = Time.realtimeSinceStartup;

            // ロード画面
            loading.Show();
            // Yields once and waits for the frame end so the loading screen can be drawn before
            // the loading work begins.
            yield return null;
            yield return new WaitForEndOfFrame();

            // データをセットアップする
            PuzzleData.result = Result;
            PuzzleData.puzzleData = PuzzleOnlyData;
            // PuzzleData.Load fills the shared data from its save, and the true argument selects
            // restart mode in the board controller's setup.
            PuzzleData.Load();

            // ロード開始
            yield return StartCoroutine(MonoSingleton<PuzzleResourceManager>.Instance.Load());
            // ロードが終り次第、PuzzleCtr.SetUp()を呼ぶ
            yield return StartCoroutine (PuzzleCtr.SetUp(true));
            PuzzleCtr.updateRankingScore.AddListener(UpdateRankingScore);
            // The UI is reset from the loaded data instead of the fresh SetUp call, and restart is
            // cleared so a later Start takes the normal path.
            UICtrl.Reset(PuzzleData);
            PuzzleData.restart = false;

            timer = Time.realtimeSinceStartup - timer;
            if (timer < 1)
            {
                yield return new WaitForSeconds(1 - timer);
            }

            yield return new WaitForEndOfFrame();
            BackGround.sprite = DLImage.GetSprite (PuzzleOnlyData.bgPath, 720, 1280);
            loading.Close();
            yield return null;

            // BGM
            if (PuzzleData.isEvent)
            {
                SoundManager.PlayBGM(BGM.GAME_EVENT, true);
            }
            else
            {
                SoundManager.PlayBGM(BGM.GAME_NORMAL, true);
            }

            IsAcive = true;
            CanSkill = true;
            CanTouch = true;

            // A positive savePosition makes the timer report time-up after half a second, so the
            // next Update stops the timer, blocks touch and runs the turn end without waiting for
            // the player.
            if (PuzzleData.savePosition > 0)
            {
                yield return new WaitForSeconds(0.5f);
                UICtrl.PuzzleTimer.IsTimeUp = true;
            }
        }

        /// <summary>
        /// ゲーム終了したときに呼び出す
        /// </summary>
        /// <param name="isClear">If set to <c>true</c> is clear.</param>
        void GameFinish(bool isClear)
        {
            // Clearing both flags stops Update's checks and blocks touches before the end-of-game
            // screen appears.
            IsAcive = false;
            CanTouch = false;
            StartCoroutine (TearDown(isClear));
        }

        IEnumerator TearDown(bool isClear)
        {
            yield return new WaitForEndOfFrame();

            // A clear waits 1.5 seconds and shows the overlay before the clear screen; a loss
            // waits 1 second and passes the ranking flag to the game-over screen.
            if (isClear)
            {
                yield return new WaitForSeconds(1.5f);
                PuzzleOverlay.enabled = true;
                GameEndCtrl.Clear();
            }
            else
            {
                yield return new WaitForSeconds(1f);
                GameEndCtrl.GameOver(PuzzleData.isRanking);
            }
        }

        /// <summary>
        /// 敵を倒したときに呼び出す
        /// </summary>
        public void NextButtle() {
            // Called after an enemy dies: either finishes this battle and starts the next one, or
            // finishes it and ends the game as cleared.
            if (UICtrl.HasNextBattle())
            {
                UICtrl.BattleFinish();
                UICtrl.NextBattle();
            }
            else
            {
                UICtrl.BattleFinish();
                IsGameEnd = true;
                GameFinish(true);
            }

        }

        /// <summary>
        /// 技を発動する
        /// </summary>
        public void StartSkill()
        {
            // Input and skills stay blocked until SkillFinished runs, which sets both flags again.
            CanTouch = false;
            CanSkill = false;
            MonoSingleton<SkillController>.Instance.ExecSkill(PuzzleCtr, UICtrl.PlayerStatus, UICtrl.EnemyStatus);
        }

        /// <summary>
        /// The callback is passed on to the skill controller; this method does not restore the
        /// flags itself.
        /// </summary>
        public void StartSkill4Enemy(EnemySkillData skillData, System.Action callback)
        {
            CanTouch = false;
            CanSkill = false;
            MonoSingleton<SkillController>.Instance.ExecSkill4Enemy(PuzzleCtr, UICtrl.PlayerStatus, UICtrl.EnemyStatus, skillData, callback);
        }

        /// <summary>
        /// デバッグ実行（技）
        /// </summary>
        public void StartSkill4Debug(SkillType type)
        {
            CanTouch = false;
            CanSkill = false;
            MonoSingleton<SkillController>.Instance.ExecSkill4Debug(PuzzleCtr, UICtrl.PlayerStatus, UICtrl.EnemyStatus, type);
        }

        /// <summary>
        /// デバッグ実行（技・敵）
        /// </summary>
        public void StartSkillEnemy4Debug(EnemySkillType type)
        {
            CanTouch = false;
            CanSkill = false;
            // An empty skill data object is passed with the type given separately, and the lambda
            // restores touch and skill when the debug enemy skill ends.
            EnemySkillData skillData = new EnemySkillData();
            MonoSingleton<SkillController>.Instance.ExecSkill4EnemyDebug(PuzzleCtr, UICtrl.PlayerStatus, UICtrl.EnemyStatus, skillData, () => {
                CanTouch = true;
                CanSkill = true;
            }, type);
        }

        /// <summary>
        /// Reopens input, resets the player's skill turn, and if the enemy died from the skill,
        /// goes on to the next battle or ends the game.
        /// </summary>
        public void SkillFinished()
        {
            CanTouch = true;
            CanSkill = true;
            UICtrl.PlayerSkillTurnInit();

            if (IsEnemyDead)
            {
                NextButtle();
            }
        }

        /// <summary>
        /// trueにするとパズルのオーバーレイを表示し、falseにすると消す
        /// </summary>
        /// <param name="show"></param>
        public void ShowPuzzleOverlay(bool show)
        {
            PuzzleOverlay.enabled = show;
        }

        public void ShowEmotion()
        {
            UICtrl.EnemyStatus.StartEmotion();
        }

        /// <summary>
        /// タイマーを起動
        /// </summary>
        public void StartTimer()
        {
            UICtrl.PuzzleTimer.StartTimer();
        }

        public void ReSetTimer()
        {
            // Heals the timer and then stops it, so it stays stopped until StartTimer is called.
            UICtrl.PuzzleTimer.Heal();
            UICtrl.PuzzleTimer.StopTimer();
        }

        public void ConsumeTurn()
        {
            UICtrl.ConsumeTurn();
        }

        /// <summary>
        /// プレイヤーが攻撃する
        /// </summary>
        /// <returns></returns>
        public IEnumerator PlayerAtk(PlayerAtkCount counter)
        {
            yield return StartCoroutine(UICtrl.PlayerStatus.Atk(UICtrl.EnemyStatus.EnemyObj, UICtrl.EnemyStatus.StatusData, counter));
        }

        public void PlayerDamage(int damage)
        {
            UICtrl.PlayerStatus.Damage(damage);
        }

        /// <summary>
        /// エネミーが攻撃する
        /// </summary>
        /// <returns></returns>
        public IEnumerator EnemyAtk()
        {
            yield return StartCoroutine(UICtrl.EnemyStatus.Atk(UICtrl.PlayerStatus.StatusData));
        }

        /// <summary>
        /// リトライ処理
        /// </summary>
        /// <returns>The retry.</returns>
        public IEnumerator Retry()
        {
            // Revives the player and reopens input without rebuilding the board, then saves the
            // state at position 0; the coroutine ends in a single step.
            UICtrl.PlayerStatus.Cure();
            ReSetTimer();
            IsAcive = true;
            CanSkill = true;
            CanTouch = true;
            IsGameEnd = false;
            UpdatePuzzleData(0);
            yield break;
        }

        public void ReturnUIScene()
        {
            FadeCamera.LoadLevel("Home", 0.2f);
        }

        public bool CanTouchPuzzle
        {
            get
            {
                // Any one check blocks input: the touch flag, the overlay, an open dialog, game
                // end, or an active child under the menu or game-over parent. For example, a
                // hidden menu child does not block, but one that is active in the hierarchy does.
                if (!CanTouch)
                {
                    return false;
               }

                if (PuzzleOverlay.enabled)
                {
                    return false;
                }

                if (DialogParent.childCount > 0)
                {
                    return false;
                }

                if (IsGameEnd)
                {
                    return false;
                }

                for (int i = 0; i < MenuParent.childCount; i++)
                {
                    GameObject go = MenuParent.GetChild(i).gameObject;
                    if (go.activeInHierarchy)
                    {
                        return false;
                    }
                }

                for (int i = 0; i < GameOverParent.childCount; i++)
                {
                    GameObject go = GameOverParent.GetChild(i).gameObject;
                    if (go.activeInHierarchy)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void UpdatePuzzleData(int savePosition)
        {
            // Copies the color and status of each block into the save arrays, which must be at
            // least PuzzleX by PuzzleY.
            for (int i = 0; i < PuzzleController.PuzzleX; i++)
            {
                for (int j = 0; j < PuzzleController.PuzzleY; j++)
                {
                    PuzzleData.puzzleData.blocksColor[i, j] = PuzzleCtr.blocks[i, j].color;
                    PuzzleData.puzzleData.blocksStatus[i, j] = PuzzleCtr.blocks[i, j].status;
                }
            }

            PuzzleData.puzzleData.firstAppear = PreData.init;
            PuzzleData.puzzleData.appear = PreData.drop;
            // The UI controller writes the timer, turn, player, enemy and battle counts straight
            // into the data fields through out parameters before Save runs with the given
            // position.
            UICtrl.SaveTime(out PuzzleData.puzzleData.maxTime, out PuzzleData.puzzleData.addTime, out PuzzleData.puzzleData.turn);
            UICtrl.SavePlayer(out PuzzleData.player);
            UICtrl.SaveEnemies(out PuzzleData.enemies);
            UICtrl.SaveBattleCount(out PuzzleData.puzzleData.battleCount, out PuzzleData.puzzleData.finishCount);
            PuzzleData.result = Result;
            PuzzleData.Save(savePosition);
        }

        void UpdateRankingScore()
        {
            UICtrl.UpdateRankingScore(PuzzleData.result.baseScore);
        }
    }
}
