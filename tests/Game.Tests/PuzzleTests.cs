/*
 * Plays the puzzle battle scene through real input and checks board dealing, swaps, matches and
 * chains, damage and healing, buffs and debuffs, enemy skill choice, game over, retiring, and save
 * and resume. Start loads the masters and an enemy list, fills PuzzlePreData as a quest would,
 * seeds the random generator, and waits until the first enemy is up and the board takes touches.
 * Paint then sets the board to a known layout, Drag swaps through the touch area, and Turn waits
 * for a turn to resolve. Ctrl reaches the manager's private controller by reflection. The board
 * has 6 columns and 12 rows, and rows 6 to 11 are the visible ones.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PuzzleGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The battle with the shipped character (id 11: HP 120, attack 60, defence 40, recovery 30, fire)
	/// against HOLY enemies of defence 20, so a red group of 3 does 60*1.5-10 = 80, a green one 50, a
	/// pink one heals 30, and an enemy attack of A takes A-20.
	/// </summary>
	public class PuzzleTests : GameTest
	{
		/// <summary>
		/// None of these colours is red, green or pink, so a painted board neither damages nor
		/// heals until cells are set.
		/// </summary>
		static readonly BlockColor[] Base = { BlockColor.BLUE, BlockColor.YELLOW, BlockColor.PURPLE };
		const BlockColor R = BlockColor.RED, G = BlockColor.GREEN, P = BlockColor.PINK;

		internal static PuzzleManager Manager { get { return Object.FindObjectOfType<PuzzleManager>(); } }
		/// <summary>
		/// Reads the private PuzzleCtr field, so renaming that field makes every test fail here.
		/// </summary>
		internal static PuzzleController Ctrl { get { return (PuzzleController)typeof(PuzzleManager).GetField("PuzzleCtr", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Manager); } }
		static ProgressionPuzzleData Save { get { return Resources.Load<ProgressionPuzzleData>("Puzzle/Data/ProgressionPuzzleData"); } }
		internal static T UI<T>() { return GameObject.Find("GameUICanvas").GetComponent<T>(); }

		internal static string Enemy(int id, int hp, int atk, string skills = "")
		{
			return "{\"id\":" + id + ",\"path\":\"enemy/" + id + ".png\",\"element_id\":3,\"hp\":" + hp + ",\"attack\":" + atk + ",\"defense\":20,\"skills\":[" + skills + "]}";
		}

		/// <summary>The masters as Title keeps them, PuzzlePreData filled as Quest does from GAME_START, then the scene up to the first enemy.</summary>
		internal static void Start(string enemies, int[] init, int[] drop, params int[] ids)
		{
			DataManager.Init();
			foreach (var api in new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST })
				DataManager.LoadJsonToData(api, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(api).Trim('/') + ".json")));
			DataManager.LoadJsonToData(Api.API.ENEMY_GET_LIST, "{\"status\":\"success\",\"response\":[" + enemies + "]}");
			PlayerPrefs.SetInt("TUTORIAL_PUZZLE", 1);
			var pre = Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData");
			pre.questId = 1001;
			// Six ratios, one per colour. The tests show that index 0 gives red, 1 and 2 give blue
			// and green, 3 and 4 give yellow and purple, and 5 gives pink. init deals the visible
			// rows, and drop fills the rows above them.
			pre.init = init;
			pre.drop = drop;
			pre.bgPath = "bg/1001.png";
			pre.ralrilioID = 11;
			pre.enemies = ids.ToList();
			pre.dropType = -1;
			// A fixed seed makes the dealt board the same on every run.
			SfmtRand.Seed(2);
			Load("Puzzle");
			Assert.True(Until(() => Manager.IsAcive && Manager.Enemy != null && Manager.CanTouchPuzzle));
		}
		internal static void Start(string enemies, params int[] ids) { Start(enemies, new[] { 20, 20, 20, 20, 10, 10 }, new[] { 20, 20, 20, 20, 10, 10 }, ids); }

		/// <summary>Repaints the whole board with three colours in diagonals (no three in a line, also after columns fall), then the given cells.</summary>
		internal static void Paint(params (int x, int y, BlockColor c)[] cells)
		{
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 12; y++) Ctrl.blocks[x, y].SetColorAndStatus(Base[(x + y) % 3], BlockStatus.NORMAL);
			foreach (var cell in cells) Ctrl.blocks[cell.x, cell.y].SetColor(cell.c);
		}
		static IEnumerable<BlockColor> Visible()
		{
			for (int x = 0; x < 6; x++)
				for (int y = 6; y < 12; y++) yield return Ctrl.blocks[x, y].color;
		}
		static BlockColor[,] Colours()
		{
			var colours = new BlockColor[6, 12];
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 12; y++) colours[x, y] = Ctrl.blocks[x, y].color;
			return colours;
		}

		/// <summary>A drag on the touch area from one block to another, as the Player's drag command does it.</summary>
		/// <summary>Starts the game afresh and resumes the saved battle through Home's restart dialog.</summary>
		internal static void Resume()
		{
			// Only the save survives the reset, so everything checked after Resume comes from it.
			Host.Reset();
			PuzzleRestartDialog.ShowDialog(new GameObject("Home").transform, null);
			Host.Seconds(1f);
			Tap("BtnYes");
			Assert.True(Until(() => Scene == "Puzzle" && Manager != null && Manager.IsAcive && Manager.Enemy != null));
		}

		internal static void Drag(int x1, int y1, int x2, int y2)
		{
			Vector2 At(int x, int y) { return Camera.main.WorldToScreenPoint(Ctrl.blocks[x, y].transform.position); }
			Assert.Null(Player.Commands.Drag("PuzzleArea", At(x1, y1), At(x2, y2)));
			Host.Seconds(0.5f);
		}
		/// <summary>The timer runs out and the turn (vanish, chains, attacks) resolves.</summary>
		internal static void Turn()
		{
			// Waiting for the end action to begin first keeps the second wait from passing before
			// the turn has started.
			Assert.True(Until(() => Ctrl.IsEndAction));
			Assert.True(Until(() => !Ctrl.IsEndAction));
		}
		internal static float Gauge { get { return GameObject.Find("GameUICanvas/TimeCounter/Gauge").GetComponent<Image>().fillAmount; } }

		[Fact]
		public void StartDealsTheBoardTakesTheCharactersHpShowsTheIconsAndSaves()
		{
			// The init ratios give the visible rows blue and green, and the drop ratios give the
			// rows above yellow and purple. Two enemies make two battles, so the third overlay
			// stays on.
			Start(Enemy(901, 1000, 50) + "," + Enemy(902, 1000, 50), new[] { 0, 50, 50, 0, 0, 0 }, new[] { 0, 0, 0, 50, 50, 0 }, 901, 902);
			for (int x = 0; x < 6; x++)
				for (int y = 0; y < 12; y++)
					Assert.Contains(Ctrl.blocks[x, y].color, y >= 6 ? new[] { BlockColor.BLUE, BlockColor.GREEN } : new[] { BlockColor.YELLOW, BlockColor.PURPLE });
			Assert.Equal(120, Manager.Player.hp);
			Assert.Equal(2, UI<PuzzleUIController>().BattleCounter.BattleCount);
			Assert.False(GameObject.Find("GameUICanvas/BattleCounter/Battle2/Overlay").GetComponent<Image>().enabled);
			Assert.True(GameObject.Find("GameUICanvas/BattleCounter/Battle3/Overlay").GetComponent<Image>().enabled);
			Assert.Contains("Ready", GameObject.Find("Game/PuzzleArea/PuzzleStart").GetComponent<Animator>().played);
			Assert.Equal(901, Manager.Enemy.id);
			Assert.True(Save.Exist());
		}

		[Fact]
		public void RatiosDecideTheColoursRefillsUseTheDropRatiosAndAZeroRatioNeverComes()
		{
			Start(Enemy(901, 1000, 50), new[] { 100, 0, 0, 0, 0, 0 }, new[] { 0, 0, 0, 0, 0, 100 }, 901);
			Assert.All(Visible(), c => Assert.Equal(R, c));
			// All 6 × 6 = 36 cells above the visible rows are pink from the drop ratios, and so is
			// the next refill.
			Assert.Equal(36, Colours().Cast<BlockColor>().Count(c => c == P));
			Assert.All(Ctrl.feeder.GetNextColor4Top(0), c => Assert.Equal(P, c));

			// The draw must cover each ratio exactly: a 1% colour comes, a 0% one never.
			Resources.Load<ColorRatioData>("Puzzle/Data/ColorRatioData").Convert(new[] { 0, 0, 0, 0, 99, 1 });
			var drawn = Enumerable.Range(0, 500).SelectMany(i => Ctrl.feeder.GetNextColor4Top(0)).ToList();
			Assert.DoesNotContain(R, drawn);
			Assert.Contains(P, drawn);
		}

		[Fact]
		public void DragSwapsTwoBlocksFrozenOnesStayPutAndTheFirstLiftStartsTheTimer()
		{
			Start(Enemy(901, 1000, 50), 901);
			Paint();
			var frozen = Ctrl.blocks[2, 8];
			frozen.SetColorAndStatus(frozen.color, BlockStatus.FREEZ);
			var before = Colours();
			// Six seconds pass with no drag and the gauge is still full afterwards, so the timer
			// waits for the first lift.
			Host.Seconds(6f);
			// A drag from the frozen block moves nothing and does not start the timer.
			Drag(2, 8, 3, 8);
			Assert.Equal(1f, Gauge);
			// A drag onto the frozen block also moves nothing, but its lift starts the timer.
			Drag(2, 7, 2, 8);
			Assert.Equal(before, Colours());
			Assert.True(Gauge < 1f);
			Drag(0, 6, 1, 6);
			Assert.Equal(before[1, 6], Ctrl.blocks[0, 6].color);
			Assert.Equal(before[0, 6], Ctrl.blocks[1, 6].color);
		}

		[Fact]
		public void LAndCrossShapesVanishAndConnectAsOneGroupEach()
		{
			Start(Enemy(901, 1000, 50), 901);
			// Column 0 rows 9 to 11, with row 11 columns 1 and 2, form an L of 5 red cells. The
			// cells around (4,8) form a cross of 5 green cells. Each shape counts as one group.
			Paint((0, 9, R), (0, 10, R), (0, 11, R), (1, 11, R), (2, 11, R), (4, 7, G), (3, 8, G), (4, 8, G), (5, 8, G), (4, 9, G));
			Ctrl.vanishChecker.ClearAll();
			Ctrl.vanishChecker.Check();
			Assert.Equal(new[] { 5, 5 }, Ctrl.vanishChecker.VanishBlocks.Select(g => g.Count));
			Ctrl.connectChecker.ClearAll();
			Assert.Equal(new[] { 5, 5 }, new[] { Ctrl.connectChecker.CheckConnect(0, 11), Ctrl.connectChecker.CheckConnect(4, 8) });
			Assert.Equal(ConnectCheckStatus.CONNECTED, Ctrl.connectChecker.checks[5, 8]);
		}

		[Fact]
		public void AMatchVanishesTheFallMatchesAgainAndTheChainCountsAndDamages()
		{
			Start(Enemy(901, 1000, 50), 901);
			// Swapping (0,8) and (0,9) lines up red in column 0; it falls three and brings green into row 11.
			Paint((0, 8, R), (0, 9, G), (0, 10, R), (0, 11, R), (1, 11, G), (2, 11, G));
			Drag(0, 8, 0, 9);
			Turn();
			// Red vanishes first and green then lines up in row 11, so two groups in one turn give
			// combo 2, 6 blocks and 80 + 50 damage.
			Assert.Equal(2, Manager.Result.combo);
			Assert.Equal(6, Manager.Result.blocks);
			Assert.Equal("3", GameObject.Find("Game/PuzzleArea/PuzzleMsg").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal(1000 - 80 - 50, Manager.Enemy.hp);
			Assert.DoesNotContain(Visible(), c => c == R || c == G);
		}

		[Fact]
		public void GroupsDamageTheEnemyAndPinkGroupsHeal()
		{
			Start(Enemy(901, 1000, 30), 901);
			Manager.PlayerDamage(50);
			Paint((0, 11, R), (1, 11, R), (2, 11, R), (3, 11, P), (4, 11, P), (5, 11, P));
			// A drag from a block onto itself swaps nothing but starts the timer, so the turn
			// resolves on the painted board.
			Drag(0, 6, 0, 6);
			Turn();
			Assert.Equal(1000 - 80, Manager.Enemy.hp);
			// 120 − 50 = 70, the pink group heals 30, and then the enemy's attack of 30 takes 30 −
			// 20 = 10.
			Assert.Equal(70 + 30 - 10, Manager.Player.hp);
		}

		[Fact]
		public void DebuffsLowerTheStatTheyName()
		{
			Start(Enemy(901, 1000, 50), 901);
			var player = UI<PlayerStatus>();
			var enemy = UI<EnemyStatus>();
			player.Skill.buffDebuff1 = new ParamsModifierData { atk = 80, def = 80, turn = 2 };
			typeof(EnemyStatus).GetField("skill", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(enemy,
				new EnemySkillData { abillity = new EnemySkillAbillityData { debuff = new DeBuffStatusData { atk = 80, def = 80, turn = 2 } } });
			new SkillDebuf4Enemy(Ctrl, player, enemy).ExecAbility();
			new SkillDeBuff4Player(Ctrl, player, enemy).ExecAbility();
			Host.Seconds(1.5f);
			// Both debuffs of 80 leave 80% of the base values: the enemy's 50 and 20 become 40 and
			// 16, and the player's 60 and 40 become 48 and 32.
			Assert.Equal(new[] { 40, 16 }, new[] { AtkCalc.GetExtAtk4Enemy(enemy.StatusData), AtkCalc.GetExtDef4Enemy(enemy.StatusData) });
			Assert.Equal(new[] { 48, 32 }, new[] { AtkCalc.GetExtAtk(player.StatusData), AtkCalc.GetExtDef(player.StatusData) });
		}

		[Fact]
		public void AfterThePlayersTurnTheEnemyAttacksWithSkillsBlockedTillTheTurnEnds()
		{
			Start(Enemy(901, 1000, 50), 901);
			Paint();
			Drag(0, 6, 1, 6);
			Assert.True(Until(() => Ctrl.IsEndAction));
			Assert.False(Manager.CanSkill);
			Assert.True(Until(() => !Ctrl.IsEndAction));
			Assert.True(Manager.CanSkill);
			// The enemy's attack of 50 takes 50 − 20 = 30 once the turn ends.
			Assert.Equal(120 - 30, Manager.Player.hp);
		}

		[Fact]
		public void EnemyPicksASkillByHpOnceByTurnOnceAndEveryNTurnsAgain()
		{
			var enemy = ScriptableObject.CreateInstance<EnemyStatusData>();
			enemy.hpMax = enemy.hp = 100;
			enemy.skills = EnemySkillData.Convert(LitJson.JsonMapper.ToObject<List<DataEnemy_Response_Skills>>(
				"[{\"group_id\":8,\"remaining_hp\":\"0.5\"},{\"group_id\":1,\"turn_count\":2},{\"group_id\":3,\"turn_every\":2}]"));
			string Pick()
			{
				// Each Pick asks for a skill and then advances every counter, as one enemy turn
				// would.
				var skill = EnemySkillCheck.FindSkill(enemy);
				enemy.skills.ForEach(s => { s.turnCount++; s.turnEveryCount++; });
				return skill == null ? "attack" : ((EnemySkillType)skill.id).ToString();
			}
			var picks = new List<string> { Pick(), Pick(), Pick(), Pick() };
			enemy.hp = 40;
			picks.AddRange(new[] { Pick(), Pick(), Pick() });
			// At full HP, group 1 comes once and group 3 comes every other pick. At 40 of 100 HP,
			// below 0.5, the HP skill comes first.
			Assert.Equal(new[] { "attack", "JAMMER", "SHAFFLE", "attack", "HEAL", "SHAFFLE", "attack" }, picks);
		}

		[Fact]
		public void TimeUpEndsTheTurnOnceAndCountsDownBuffsDebuffsSealsAndSkillCounters()
		{
			Start(Enemy(901, 1000, 50, "{\"group_id\":1,\"turn_count\":9}"), 901);
			Paint();
			var player = UI<PlayerStatus>();
			player.StatusData.AddBuff(new BuffStatusData { atk = 10, turn = 2 });
			player.StatusData.AddDeBuff(new DeBuffStatusData { turn = 1 });
			player.SealedSkill(1);
			Drag(0, 6, 0, 6);
			Turn();
			// Six more seconds pass with no drag. HP still shows only one enemy attack, because
			// the timer does not run again until the next lift.
			Host.Seconds(6f);
			Assert.Equal(120 - 30, Manager.Player.hp);
			// The 2-turn buff drops to 1, and the 1-turn debuff is gone.
			Assert.Equal(1, player.StatusData.buff.Single().turn);
			Assert.Empty(player.StatusData.debuff);
			Assert.Equal(new[] { 1, 5 }, new[] { player.StatusData.sealedSkillTurn, player.StatusData.skillTurn });
			Assert.Equal(2, Manager.Enemy.skills.Single().turnCount);
		}

		[Fact]
		public void BeatingTheLastEnemyShowsTheClearDeletesTheSaveAndOpensTheResult()
		{
			// One red group doing 80 kills an enemy with 1 HP.
			Start(Enemy(901, 1, 50), 901);
			Paint((0, 11, R), (1, 11, R), (2, 11, R));
			Drag(0, 6, 0, 6);
			Assert.True(Until(() => Active("GameClear") != null));
			Assert.Contains("Clear", Active("GameClear").GetComponent<Animator>().played);
			Assert.True(Until(() => Scene == "PuzzleResult"));
			Assert.False(Save.Exist());
		}

		/// <summary>An enemy that kills in one hit; the continue dialog then stands over the board.</summary>
		static void GameOver(int gems)
		{
			// An attack of 1000 − 20 = 980 is far above 120 HP, so the first enemy turn ends the
			// game.
			Start(Enemy(901, 1000, 1000), 901);
			DataManager.mDataCore.gem = gems;
			Drag(0, 6, 0, 6);
			Assert.True(Until(() => Active("HaveCount") != null));
			Assert.Equal(gems.ToString(), TextOf("HaveCount"));
		}

		[Fact]
		public void GameOverContinuesWithAGemAndRestoresFullHp()
		{
			GameOver(3);
			// With gems, the continue request goes out, and HP refills to 120 after the OK.
			Tap("BtnYes");
			Assert.Contains("/game_continue/", Paths);
			Tap("BtnOk");
			Assert.Equal(120, Manager.Player.hp);
			Assert.True(Manager.IsAcive && Manager.CanTouchPuzzle);
		}

		[Fact]
		public void GameOverWithoutGemsOpensTheShopAndNoRetiresToHome()
		{
			GameOver(0);
			Tap("BtnYes");
			Tap("BtnYes");
			Assert.True(Until(() => Active("ShopGemBuy") != null));
			Assert.Contains("/shop_get_items/", Paths);

			GameOver(0);
			// Refusing the continue and confirming the retire returns to Home and deletes the
			// save.
			Tap("BtnNo");
			Tap("BtnYes");
			Tap("BG");
			Assert.True(Until(() => Scene == "Home"));
			Assert.False(Save.Exist());
		}

		[Fact]
		public void MenuRetireReturnsHomeWithNoSaveLeft()
		{
			Start(Enemy(901, 1000, 50), 901);
			Assert.True(Save.Exist());
			Tap("BtnMenu");
			Tap("BtnRetire");
			Tap("BtnYes");
			Assert.True(Until(() => Scene == "Home"));
			Assert.False(Save.Exist());
		}

		[Fact]
		public void ASavedBattleResumesFromTheRestartDialog()
		{
			// Enemy 901 dies to the first red group. The second turn is played against 902 after a
			// timer extension of 3 s for 3 turns.
			Start(Enemy(901, 1, 50) + "," + Enemy(902, 1000, 50), 901, 902);
			Paint((0, 11, R), (1, 11, R), (2, 11, R));
			Drag(0, 6, 0, 6);
			Turn();
			Assert.True(Until(() => Manager.Enemy?.id == 902));
			Manager.StartCoroutine(UI<PuzzleUIController>().PuzzleTimer.TimeExtention(3f, 3));
			Drag(0, 6, 1, 6);
			Turn();
			var board = Colours();
			int score = Manager.Result.baseScore;
			Assert.True(score > 0);

			// After Resume, the board, HP, enemy, finished battles and score must all match what
			// was saved.
			Resume();
			Assert.Equal(board, Colours());
			Assert.Equal(120 - 30, Manager.Player.hp);
			Assert.Equal(new[] { 902, 1000 }, new[] { Manager.Enemy.id, Manager.Enemy.hp });
			Assert.Equal(1, UI<PuzzleUIController>().BattleCounter.FinishCount);
			Assert.Equal(score, Manager.Result.baseScore);
			UI<PuzzleUIController>().SaveTime(out float max, out float add, out int turns);
			// The extension comes back with 3 s added and 2 of its 3 turns left after the turn
			// that was played.
			Assert.Equal((8f, 3f, 2), (max, add, turns));

			// A save taken after the last battle restores a counter that counts no further.
			var counter = UI<PuzzleUIController>().BattleCounter;
			counter.Reset(2, 2);
			counter.BattleFinish();
			Assert.Equal(2, counter.FinishCount);
		}

		[Fact]
		public void ASaveConvertsBackWithItsBoardAndResult()
		{
			var data = ScriptableObject.CreateInstance<ProgressionPuzzleData>();
			data.puzzleData.blocksColor[2, 7] = G;
			data.result.baseScore = 700;
			var loaded = SerializableProgressionPuzzleData.ConvertFrom(SerializableProgressionPuzzleData.ConvertTo(data));
			Assert.Equal((G, 700), (loaded.puzzleData.blocksColor[2, 7], loaded.result.baseScore));
		}
	}
}
