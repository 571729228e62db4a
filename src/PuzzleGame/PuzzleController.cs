/*
 * Runs the block grid of the puzzle battle. SetUp builds a PuzzleX by PuzzleY grid of StackBlock
 * objects. Rows 0 to StockLine-1 are a stock that Add refills, and rows from StockLine onward are
 * the field that TurnEnd locks and StartFall scans. TurnEnd locks input and runs TurnEndAction,
 * which asks vanishChecker for groups to clear; VanishExec then clears them wave by wave,
 * following each wave with a fall, a new check and a refill, and counts combos, attack score and
 * ranking score along the way. The fallRequest flags are the shared state telling StartFall which
 * columns a clear touched. The enemy attacks after the player's attack unless it died, and the
 * callback handed to TurnEndAction then restores input and the timer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PuzzleGame;
using UnityEngine.Events;

namespace PuzzleGame
{
    /// <summary>
    /// パズルゲーム全体管理クラス
    /// </summary>
    public class PuzzleController
    {
        /// <summary>ストック行数</summary>
        public const int StockLine = 6;
        /// <summary>パズル幅</summary>
        public const int PuzzleX = 6;
        /// <summary>パズル高さ</summary>
        public const int PuzzleY = 12;
        /// <summary>パズルブロック</summary>
        public StackBlock[,] blocks;
        /// <summary>予約フラグ</summary>
        public bool[,] reservation;
        /// <summary>落下リクエストチェック用</summary>
        public bool[] fallRequest;
        /// <summary>パズル管理クラス</summary>
        private PuzzleManager manager = null;
        /// <summary>連結チェッカー</summary>
        public ConnectChecker connectChecker;
        /// <summary>消去チェッカー</summary>
        public VanishChecker vanishChecker;
        /// <summary>落下処理整理</summary>
        public FallPathDirector fallDirector;
        /// <summary>ブロック</summary>
        public BlockFeeder feeder;

        /// <summary>ブロック攻撃力スコア</summary>
        private VanishBlockScore AtkScore = null;
        /// <summary>コンボカウント</summary>
        private ComboScore Combo = null;
        /// <summary>ランキングアイコン生成</summary>
        private PuzzleMsg Msg = null;

        /// <summary>ブロック位置調整用座標</summary>
        private Vector3 BasePosition { get; set; }

        /// <summary>ランキングスコア更新イベント</summary>
        public OnUpdateRankingScore updateRankingScore = new OnUpdateRankingScore();
        /// <summary>
        /// Parameterless UnityEvent fired by CalcRanking after every ranking score addition; it
        /// carries no value, so listeners read the new total from the puzzle data themselves.
        /// </summary>
        public class OnUpdateRankingScore : UnityEvent { }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="manager"></param>
        public PuzzleController(PuzzleManager manager)
        {
            // Only the manager is kept here; the grid, helpers and scene lookups are built by
            // SetUp, so members that touch blocks or fallRequest need SetUp to have run first.
            this.manager = manager;
        }

        /// <summary>
        /// パズルがActiveかどうか
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// パズルタップフラグ
        /// </summary>
        public bool CanTouch
        {
            // Touch permission lives on the manager, so setting it here changes what any other
            // code reading manager.CanTouch sees.
            get { return this.manager.CanTouch; }
            set { this.manager.CanTouch = value; }
        }

        /// <summary>
        /// 消去チェック中かどうか
        /// </summary>
        private bool IsVanishCheck { get; set; }

        /// <summary>
        /// パズル背景
        /// </summary>
        public Sprite BackGround { get; private set; }

        /// <summary>
        /// 毒ダメージ
        /// </summary>
        public int PoisonDamage
        {
            // Stored in the manager's PuzzleOnlyData; VanishExec reads it as a percentage of the
            // player's hpMax dealt for each poison block cleared.
            get { return this.manager.PuzzleOnlyData.poisonDamage; }
            set { this.manager.PuzzleOnlyData.poisonDamage = value; }
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <returns></returns>
        public IEnumerator SetUp(bool restart)
        {
            // Grid origin for cell (0, 0); CalcIndexedLocalPosition steps right by BlockSizeX per
            // column and down by BlockSizeY per row from here.
            this.BasePosition = new Vector3(-2.61f, 7.5f, 0);
            this.connectChecker = new ConnectChecker(this);
            this.feeder = new BlockFeeder(this);
            this.vanishChecker = new VanishChecker(this);
            this.fallDirector = new FallPathDirector(this);

            // Initialize FallCheck
            fallRequest = new bool[PuzzleX];
            // 全落下リクエストフラグをオフにしておく
            for (int x = 0; x < PuzzleX; x++) fallRequest[x] = false;

            // Both arrays are indexed [x, y] with y growing downward; reservation starts all
            // false.
            blocks = new StackBlock[PuzzleX, PuzzleY];
            this.reservation = new bool[PuzzleX, PuzzleY];

            for (int y = 0; y < PuzzleY; y++)
            {
                for (int x = 0; x < PuzzleX; x++)
                {
                    // One StackBlock per cell, 6 * 12 = 72 in all, each instantiated from the
                    // manager's prefab, given its own cell and this controller, marked unused and
                    // wired to PuzzleTap.
                    GameObject obj = GameObject.Instantiate(this.manager.puzzleBlock);
                    var block = obj.GetComponent<StackBlock>();
                    block.place.x = x;
                    block.place.y = y;
                    block.SetUnused();
                    block.ctrl = this;
                    block.touchEvent.AddListener(this.PuzzleTap);
                    this.blocks[x, y] = block;
                    this.reservation[x, y] = false;
                }
            }

            // Colors are written into the blocks created above, so InitColors runs only after the
            // loop, and SetUp waits for it before looking up scene objects.
            yield return this.manager.StartCoroutine(InitColors(restart));

            // 攻撃力スコア取得
            Transform area = GameObject.Find("PuzzleArea").transform;
            // VanishExec and TurnEndAction use the score popup, combo counter and message found
            // here by fixed scene names, so these objects must exist before a turn ends.
            this.AtkScore = area.GetComponent<VanishBlockScore>();

            // コンボカウント
            this.Combo = area.FindChild("Combo").GetComponent<ComboScore>();

            // ランキングアイコン
            this.Msg = GameObject.Find("Game").transform.FindChild("PuzzleArea").FindChild("PuzzleMsg").GetComponent<PuzzleMsg>();

            // 背景
            this.BackGround = GameObject.Find("Game").GetComponent<SpriteRenderer>().sprite;

            // アクティブ状態に
            this.IsActive = true;
            this.IsVanishCheck = false;
        }

        /// <summary>ブロックをタップ</summary>
        [Obsolete]
        public void PuzzleTap(int x, int y)
        {
            // タップ禁止なら実行しない
            if (!this.CanTouch == true) return;
            // ゲーム終了済みなら実行しない
            if (this.manager.IsGameEnd == true) return;
        }


        /// <summary>
        /// ターンの終了処理
        /// </summary>
        public bool IsEndAction { get; set; }
        /// <summary>
        /// IsEndAction blocks reentry until the coroutine's callback clears it, so a second call
        /// while blocks are being cleared does nothing.
        /// </summary>
        public void TurnEnd()
        {
            if (!IsEndAction)
            {
                IsEndAction = true;
                // Input and skills are disabled, and every field block (rows StockLine to
                // PuzzleY-1) stops touch handling before any clearing begins.
                this.CanTouch = false;
                this.manager.CanSkill = false;
                for (int x = 0; x < PuzzleController.PuzzleX; x++)
                {
                    for (int y = PuzzleController.StockLine; y < PuzzleController.PuzzleY; y++)
                    {
                        var block = this.blocks[x, y];
                        block.StopTouch();
                    }
                }
                // The callback runs at the end of TurnEndAction on both the enemy-defeated path
                // and the enemy-attack path. It releases the lock, hides the overlay, consumes a
                // turn, resets the timer and restores touch.
                this.manager.StartCoroutine(this.TurnEndAction(() =>
                {
                    IsEndAction = false;
                    this.manager.CanSkill = true;
                    this.manager.ShowPuzzleOverlay(false);
                    this.manager.ConsumeTurn();
                    this.manager.ReSetTimer();
                    this.CanTouch = true;
                    this.manager.UpdatePuzzleData(0);
                }));
            }
        }

        private IEnumerator TurnEndAction(Action callback)
        {
            // The checker's previous result is cleared before checking, so VanishBlocks holds only
            // groups found on the current grid.
            this.vanishChecker.ClearAll();
            this.vanishChecker.Check();
            var targetQueue = this.vanishChecker.VanishBlocks;
            // Any group at all counts as a player attack; with none, the player attack is skipped
            // and only the enemy attacks.
            bool isAtack = targetQueue.Count > 0;
            if (isAtack)
            {
                // プレイヤー攻撃
                var atkCount = new PlayerAtkCount();
                yield return this.manager.StartCoroutine(this.VanishExec(targetQueue, atkCount));

                this.manager.ShowPuzzleOverlay(true);

                // ランキングアイコン生成
                int blockGroupCount = this.GetBlockGroupCount(atkCount);
                int msgNum = this.GetMsgNum(blockGroupCount);
                // No message sprite is shown when the tier index is negative.
                if (msgNum >= 0)
                {
                    var tex = MonoSingleton<PuzzleResourceManager>.Instance.GetMsgTex(msgNum);
                    this.Msg.GetComponent<SpriteRenderer>().sprite = tex;
                    this.Msg.StartAnimation("Msg");
                }

                yield return this.manager.StartCoroutine(manager.PlayerAtk(atkCount));

                //消去ターン毎に加算します。
                this.manager.Result.atkTurn++;
                // When the player's attack kills the enemy, the next battle starts and the turn
                // ends here without an enemy attack.
                if (this.manager.IsEnemyDead)
                {
                    this.manager.NextButtle();
                    callback();
                    yield break;
                }
            }

            // ダメージ判定確認
            this.manager.UpdatePuzzleData(1);
            this.manager.ShowPuzzleOverlay(true);
            yield return this.manager.StartCoroutine(this.manager.EnemyAtk());
            callback();
        }

        /// <summary>
        /// 消去
        /// </summary>
        /// <param name="targetQueue"></param>
        /// <returns></returns>
        private IEnumerator VanishExec(Queue<List<StackBlock>> targetQueue, PlayerAtkCount counter)
        {
            // isFirst stays true for the whole first wave, so ShowEmotion runs after each group of
            // the initial clear but not for chain waves caused by falling blocks.
            bool isFirst = true; // 演出のためコンボが終わるまで保持
            int comboCount = 0;
            // Each pass is one wave: drain the queue, wait for effects, drop blocks, recheck and
            // refill. The loop ends when a recheck finds nothing, so an initially empty queue
            // exits at once with comboCount 0.
            while (true)
            {
                if (targetQueue.Count == 0)
                {
                    break;
                }

                // 消去エフェクトコルーチン待機用
                var vanishList = new List<StackBlock>();

                while (targetQueue.Count > 0)
                {
                    // comboCount rises once per group across all waves; two groups in the first
                    // wave and one chain group give combos 1, 2 and 3.
                    comboCount++;

                    var vanishBlocks = targetQueue.Dequeue();

                    // Every distinct column in the group gets a fall request for StartFall.
                    var vanishXList = vanishBlocks.GroupBy(val => val.place.x).Select(val => val.Key).ToList();
                    vanishXList.ForEach(val =>
                    {
                        this.fallRequest[val] = true;
                    });

                    // A group's color is read from its first block; jammer groups earn no attack
                    // or ranking points but are still removed.
                    var vanishColor = vanishBlocks[0].color;
                    if (vanishColor != BlockColor.JAMMER)
                    {
                        // 攻撃力カウント
                        counter.CountUp(vanishColor, vanishBlocks.Count);
                        // 攻撃力スコアの位置決め
                        var centerPlace = VanishBlockCenter.CenterPos(this, vanishBlocks);
                        var centerPos = CalcIndexedLocalPosition(centerPlace);
                        var score = counter.ColorScoreNow(vanishColor);
                        // The advantage highlight applies when the enemy matches one of the
                        // player's advantage ids, but never to pink blocks.
                        bool isAdvantageTarget = IsAdvantageTarget() && vanishColor != BlockColor.PINK;
                        this.AtkScore.ShowNumber(score, this.AtkScore.transform, centerPos, isAdvantageTarget);
                        CalcRanking(score, comboCount);
                    }

                    // フリーズトラップチェック
                    var freezList = FreesingTrap.BreakCheck(this, vanishBlocks);
                    // Poison blocks are cleared with the group, but they are left out of the
                    // cleared-block count and hurt the player instead.
                    var poisonCount = vanishBlocks.Count(b => b.status == BlockStatus.POISON);

                    //消去ブロック数加算
                    manager.Result.blocks += vanishBlocks.Count - poisonCount;

                    vanishBlocks.ForEach(StackBlock.Vanish);

                    // Blocks released by broken freeze traps are removed too, and their columns
                    // also get fall requests.
                    if (freezList.Count > 0)
                    {
                        var xList = freezList.GroupBy(val => val.place.x).Select(val => val.Key).ToList();
                        xList.ForEach(val =>
                        {
                            this.fallRequest[val] = true;
                        });
                        freezList.ForEach(StackBlock.Vanish);
                    }

                    if (poisonCount > 0)
                    {
                        // Integer percent of max HP per poison block: PoisonDamage 10 with hpMax
                        // 250 gives 2500 / 100 = 25, so three poison blocks deal 75.
                        int perDamage = this.PoisonDamage * manager.Player.hpMax / 100;
                        int damage = perDamage * poisonCount;
                        this.manager.PlayerDamage(damage);
                    }

                    // コンボ回数音再生
                    PlayConboSound(comboCount);

                    // コンボ回数
                    Combo.ShowCombo(comboCount);

                    // 演出 演出用リストは毒ブロックを除外しておく
                    var vanishCeckList = vanishBlocks.Where(b => b.status < BlockStatus.SEALED).ToList();
                    vanishList.AddRange(vanishCeckList);
                    // A 0.3 second gap between groups makes each combo's sound and counter appear
                    // one at a time.
                    yield return new WaitForSeconds(0.3f);
                    if (isFirst)
                    {
                        // 感情アイコン設定
                        this.manager.ShowEmotion();
                    }
                }

                isFirst = false;

                // 消去演出完了まで待機
                yield return this.manager.StartCoroutine(VanishWait(vanishList));

                yield return this.manager.StartCoroutine(StartFall());

                // 落下させた場合もう一度消去チェック
                this.vanishChecker.ClearAll();
                this.vanishChecker.Check();
                // This recheck runs before Add refills the stock rows for this wave.
                targetQueue = this.vanishChecker.VanishBlocks;

                yield return this.manager.StartCoroutine(Add());
            }

            // Result.combo keeps the highest combo count reached in any turn.
            if (manager.Result.combo < comboCount)
                manager.Result.combo = comboCount;
        }

        /// <summary>
        /// 優位属性ターゲットチェック
        /// </summary>
        /// <returns></returns>
        private bool IsAdvantageTarget()
        {
            // True when the current enemy's id equals any of the player's three advantage enemy
            // ids.
            var player = manager.Player;
            var enemy = manager.Enemy;

            if (player.advantageEnemy1 == enemy.id)
            {
                return true;
            }

            if (player.advantageEnemy2 == enemy.id)
            {
                return true;
            }

            if (player.advantageEnemy3 == enemy.id)
            {
                return true;
            }

            return false;

        }

        /// <summary>
        /// スキル発動時の消去
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public IEnumerator Vanish4Skill(List<StackBlock> list)
        {
            // Skill clears use the same column fall requests, effect wait, fall and refill as
            // VanishExec, but run a single pass: no recheck for chains, no combo and no score.
            var vanishList = new List<StackBlock>();
            var vanishXList = list.GroupBy(val => val.place.x).Select(val => val.Key).ToList();
            vanishXList.ForEach(val =>
            {
                this.fallRequest[val] = true;
            });
            vanishList.AddRange(list);
            list.ForEach(StackBlock.Vanish);

            yield return this.manager.StartCoroutine(VanishWait(vanishList));

            yield return this.manager.StartCoroutine(StartFall());

            yield return this.manager.StartCoroutine(Add());
        }

        /// <summary>
        /// 演出が完了するまで待つ
        /// </summary>
        /// <returns></returns>
        private IEnumerator VanishWait(List<StackBlock> vanishTarget)
        {
            // 全ブロックVanish状態になるまで待つ
            foreach (var b in vanishTarget)
            {
                // Blocks are awaited one after another, so the wait ends once the slowest block is
                // vacant; an empty list returns at once.
                yield return new WaitWhile(() => !b.IsVacant());
            }
        }


        /// <summary>
        /// ブロックに落ちる判定を行わせる
        /// </summary>
        /// <returns></returns>
        private IEnumerator StartFall()
        {
            // Only columns flagged by a clear are scanned, from the bottom row up to StockLine,
            // comparing each cell with the one above it; at y = StockLine the upper cell is the
            // last stock row.
            for (int x = 0; x < PuzzleX; ++x)
            {
                if (this.fallRequest[x])
                {
                    bool isFall = false;
                    for (int y = PuzzleY - 1; y >= StockLine; --y)
                    {
                        var upper = this.blocks[x, y - 1];
                        var under = this.blocks[x, y];

                        if (upper.IsVacant())
                            continue;

                        if (!under.IsVacant())
                            continue;

                        isFall = true;
                        // Only the lowest occupied cell resting on a vacant one is passed to
                        // fallDirector.Fall, and then the column's flag is cleared and the scan
                        // stops. A column with no such pair keeps its flag set.
                        this.fallDirector.Fall(upper.place.x, upper.place.y);

                        if (isFall)
                        {
                            SoundManager.PlaySE(SE.PUZZLE_PIECE_FALL);
                            this.fallRequest[x] = false;
                            break;
                        }
                    }
                }
            }

            yield return null;
            yield return this.manager.StartCoroutine(FallCheck());
        }

        /// <summary>
        /// 落下チェック
        /// </summary>
        /// <returns></returns>
        private IEnumerator FallCheck()
        {
            // Every cell, stock rows included, is checked in turn, polling every 0.05 seconds
            // while it reports falling; the coroutine ends after the last cell stops.
            for (int x = 0; x < PuzzleX; ++x)
            {
                for (int y = PuzzleY - 1; y >= 0; --y)
                {
                    var block = this.blocks[x, y];
                    while (block.IsFalling())
                    {
                        yield return new WaitForSeconds(0.05f);
                    }
                }
            }
        }

        /// <summary>
        /// ブロックの補充
        /// </summary>
        private IEnumerator Add()
        {
            // Only stock rows 0 to StockLine-1 are refilled; vacant field cells are left for
            // falling blocks.
            for (int x = 0; x < PuzzleX; ++x)
            {
                for (int y = 0; y < StockLine; ++y)
                {
                    var block = this.blocks[x, y];
                    if (block.IsVacant())
                    {
                        StackBlock.Add(block);
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// ポジションを計算
        /// </summary>
        /// <returns>The indexed local position.</returns>
        /// <param name="place">Place.</param>
        public Vector3 CalcIndexedLocalPosition(StackBlock.PlaceIndex place)
        {
            // The column index moves right and the row index moves down from BasePosition, so row
            // 0 is the top row and cell (0, 0) sits at (-2.61, 7.5).
            float x = this.BasePosition.x + (place.x * Block.BlockSizeX);
            float y = this.BasePosition.y - (place.y * Block.BlockSizeY);
            return new Vector3(x, y, 0);
        }

        /// <summary>
        /// カラーの初期化。復帰時は終了時状態から、開始時は確率にそってセットされる
        /// </summary>
        /// <returns></returns>
        private IEnumerator InitColors(bool restart)
        {
            // A restart copies each cell's saved color and status, then loads the saved appearance
            // ratios into the ColorRatioData resource for later refills.
            if (restart)
            {
                // 復帰時

                for (int y = 0; y < PuzzleY; ++y)
                {
                    for (int x = 0; x < PuzzleX; ++x)
                    {
                        var color = manager.PuzzleData.puzzleData.blocksColor[x, y];
                        var status = manager.PuzzleData.puzzleData.blocksStatus[x, y];
                        var block = this.blocks[x, y];
                        block.SetColorAndStatus(color, status);
                        block.SetVisible(true);
                    }
                }

                var data = Resources.Load("Puzzle/Data/ColorRatioData") as ColorRatioData;
                data.Convert(this.manager.PuzzleData.puzzleData.appear);
            }
            else
            {
                // 開始時

                // 色アロケーション順リスト作成
                var places = new List<StackBlock.PlaceIndex>();
                for (int y = 0; y < PuzzleY; y++)
                {
                    for (int x = 0; x < PuzzleX; x++)
                    {
                        StackBlock.PlaceIndex place;
                        place.x = x;
                        place.y = y;
                        places.Add(place);
                    }
                }

                // 配列をシャッフル
                int n = places.Count;
                // Fisher-Yates shuffle of all 72 cells: from the end, each position n is swapped
                // with the index that NextInt(n + 1) returns, so colors are assigned in a random
                // cell order.
                var rand = SfmtRand.Create();
                while (1 < n)
                {
                    --n;
                    int k = rand.NextInt(n + 1);
                    var tmp = places[k];
                    places[k] = places[n];
                    places[n] = tmp;
                }

                yield return this.manager.StartCoroutine(SetColor(places));
            }
        }

        /// <summary>
        /// 色のセットを行う
        /// </summary>
        private IEnumerator SetColor(List<StackBlock.PlaceIndex> places)
        {
            // The ColorRatioData resource is switched before each cell: field cells (y >=
            // StockLine) use the init ratio and stock cells the drop ratio. After the loop it is
            // left on drop, so later refills use that ratio.
            var preData = Resources.Load("Puzzle/Data/PuzzlePreData") as PuzzlePreData;
            var data = Resources.Load("Puzzle/Data/ColorRatioData") as ColorRatioData;

            yield return null;
            foreach (var place in places)
            {
                // 色情報の入力
                if (place.y >= StockLine)
                    data.Convert(preData.init);
                else
                    data.Convert(preData.drop);
                var block = this.blocks[place.x, place.y];
                // The feeder picks each color from the cell's coordinates, after the ratio for
                // that cell has been set.
                block.SetColor(this.feeder.GetNextColorStart(place.x, place.y));
                block.SetVisible(true);
            }
            // 以降の補充は補充配置の比率で行う
            data.Convert(preData.drop);
        }

        /// <summary>
        /// メッセージ番号を取得する
        /// </summary>
        /// <param name="count">Count.</param>
        private int GetMsgNum(int count)
        {
            // Tiers by count: 0-1 NONE, 2-3 GOOD, 4-5 GREAT, 6-7 EXCELLENT, 8-9 BRILLIANT, 10 or
            // more AWESOME. The ranges do not overlap, so at most one assignment applies.
            var num = (int)PuzzleMsgTexType.NONE;
            if (count > 1 && count < 4)
            {
                num = (int)PuzzleMsgTexType.GOOD;
            }
            if (count > 3 && count < 6)
            {
                num = (int)PuzzleMsgTexType.GREAT;
            }
            if (count > 5 && count < 8)
            {
                num = (int)PuzzleMsgTexType.EXCELLENT;
            }
            if (count > 7 && count < 10)
            {
                num = (int)PuzzleMsgTexType.BRILLIANT;
            }
            if (count > 9)
            {
                num = (int)PuzzleMsgTexType.AWESOME;
            }
            return num;
        }

        /// <summary>
        /// ブロックグループ総数を返却する
        /// </summary>
        /// <param name="counter"></param>
        /// <returns></returns>
        private int GetBlockGroupCount(PlayerAtkCount counter)
        {
            var groupCount = 0;
            // Adds up the Count of each entry in the counter's Dict; an empty counter gives 0.
            foreach (var item in counter.Dict)
            {
                groupCount += item.Value.Count;
            }
            
            return groupCount;
        }

        /// <summary>
        /// コンボカウント時の音再生
        /// </summary>
        /// <param name="combo"></param>
        private void PlayConboSound(int combo)
        {
            // Combos 1 to 4 each have their own sound, every combo of 5 or more reuses the fifth,
            // and 0 or less plays nothing.
            if (combo < 1)
            {
                return;
            }

            switch (combo)
            {
                case 1:
                    SoundManager.PlaySE(SE.PUZZLE_COMBO_1);
                    break;
                case 2:
                    SoundManager.PlaySE(SE.PUZZLE_COMBO_2);
                    break;
                case 3:
                    SoundManager.PlaySE(SE.PUZZLE_COMBO_3);
                    break;
                case 4:
                    SoundManager.PlaySE(SE.PUZZLE_COMBO_4);
                    break;
                default:
                    SoundManager.PlaySE(SE.PUZZLE_COMBO_5);
                    break;
            }
        }
        /// <summary>
        /// The ranking gain is the score raised by 20% per combo step after the first, rounded up:
        /// score 100 at combo 3 gives 1.4 × 100 = 140. It is added to the PuzzleManager singleton's
        /// result rather than through the manager field, and then updateRankingScore fires.
        /// </summary>
        public void CalcRanking(int score, int combo)
        {
            //コンボ数に応じた倍率
            float conboPlus = 1f + (combo - 1) * 0.2f;
            //加算スコア
            int plusScore = Mathf.CeilToInt(score * conboPlus);
            MonoSingleton<PuzzleManager>.Instance.PuzzleData.result.baseScore += plusScore;

            updateRankingScore.Invoke();

        }
    }
}
