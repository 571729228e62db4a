/*
 * Runs player and enemy skills in a battle begun by Start against one enemy with HP 1000 and
 * attack 50. Fire writes a skill onto the player status from JSON shaped like the master, uses up
 * the skill counter and taps the icon. It then waits until the board takes touches again and fails
 * if any exception was logged along the way. StartWithSkills gives the enemy one skill per turn
 * and EnemyTurn passes a turn, so a test steps through the enemy's list in order. Board and Count
 * read the six by six area of Ctrl.blocks: columns 0 to 5, rows 6 to 11.
 */
using System.Collections.Generic;
using System.Linq;
using LitJson;
using PuzzleGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.PuzzleTests;

namespace Game.Tests
{
	/// <summary>
	/// Skills in the battle of PuzzleTests (character id 11: HP 120, attack 60, defence 40, recovery 30,
	/// fire; HOLY enemies of defence 20, whose attack of A takes A-20).
	/// </summary>
	public class SkillTests : GameTest
	{
		const BlockColor R = BlockColor.RED, P = BlockColor.PINK;

		static PlayerStatus PlayerUI { get { return UI<PlayerStatus>(); } }
		/// <summary>
		/// With no path, TrimEnd drops the trailing slash, so the icon object itself is found.
		/// </summary>
		static GameObject Icon(string path = "") { return GameObject.Find(("GameUICanvas/SkillIcon/" + path).TrimEnd('/')); }

		/// <summary>Gives the character a skill as the master writes it (group, effect, then other fields), runs its counter down and taps the icon; waits for the skill to end, which must throw nothing.</summary>
		static void Fire(int group, int effect, string fields)
		{
			var thrown = new List<string>();
			// Unity logs exceptions raised inside coroutines and callbacks instead of throwing
			// them to the test, so they are collected from the log here.
			Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) thrown.Add(text); };
			Application.logMessageReceived += log;
			PlayerUI.StatusData.skill = PlayerSkillData.Convert(JsonMapper.ToObject<DataChange_Response_Skill>(
				"{\"skill_group_id\":" + group + ",\"effect_id\":" + effect + ",\"text\":\"skill " + group + "\"" + (fields.Length > 0 ? "," : "") + fields + "}"));
			PlayerUI.StatusData.mixSkillId = null;
			// Consuming exactly skillTurn turns leaves the counter ready to fire.
			PlayerUI.ConsumeTurn(PlayerUI.StatusData.skillTurn);
			Assert.Null(Player.Commands.Hold("SkillIcon", 0.1f));
			Assert.True(Until(() => Manager.CanTouch));
			// One more frame lets anything logged as the skill ends reach the callback before the
			// callback is removed.
			Host.Frame();
			Application.logMessageReceived -= log;
			Assert.Empty(thrown);
		}
		/// <summary>
		/// i % 6 is the column and 6 + i / 6 is the row, so i = 7 reads blocks[1, 7].
		/// </summary>
		static IEnumerable<StackBlock> Board { get { return Enumerable.Range(0, 36).Select(i => Ctrl.blocks[i % 6, 6 + i / 6]); } }
		static int Count(BlockColor c) { return Board.Count(b => b.color == c); }
		static int Count(BlockStatus s) { return Board.Count(b => b.status == s); }

		[Fact]
		public void TheReadyIconPlaysTheCharactersSkillAndItsCounterStartsAgain()
		{
			Start(Enemy(901, 1000, 50), 901);
			var counter = Icon("SkillTurnCounter").GetComponent<PlayerSkillTurnCounter>();
			Assert.Null(Player.Commands.Hold("SkillIcon", 0.1f));
			Host.Seconds(3f);
			// The counter is not used up yet, so holding the icon does nothing and the enemy keeps
			// 1000 HP.
			Assert.Equal(1000, Manager.Enemy.hp);

			PlayerUI.ConsumeTurn(5);
			Assert.True(Icon("SkillTurnCounter/Ok").GetComponent<Image>().enabled);
			Assert.Null(Player.Commands.Hold("SkillIcon", 0.1f));
			Assert.False(Manager.CanTouch);
			Assert.True(Until(() => Manager.CanTouch));
			Assert.Contains("ScaleIn", GameObject.Find("GameUICanvas/SkillLabel").GetComponent<Animator>().played);
			// The shipped character's mixed skill list names group 1: attack 60 x 1.5 less half the defence 20.
			Assert.Equal(1000 - 80, Manager.Enemy.hp);
			Assert.Equal(new[] { 5, 5 }, new[] { counter.Now, Manager.Player.skillTurn });
			Assert.False(Icon("SkillTurnCounter/Ok").GetComponent<Image>().enabled);
		}

		[Fact]
		public void AttackAndHealSkillsDamageByRateFixedValueOrTheEnemysHpAndHeal()
		{
			Start(Enemy(901, 1000, 50), 901);
			Manager.PlayerDamage(100);
			// Attack 60 x 2 is 120; less half the defence of 20, that leaves 110.
			Fire(1, 1, "\"damage_value_rate\":\"2\"");
			Assert.Equal(1000 - 110, Manager.Enemy.hp);
			// A fixed number of 45 lands whole, with no defence taken off.
			Fire(2, 1, "\"damage_value_number\":45");
			Assert.Equal(890 - 45, Manager.Enemy.hp);
			// A rate of 0.1 here takes 10% of 1000, which is 100, and not 10% of the 845 left.
			Fire(3, 1, "\"damage_value_rate\":\"0.1\"");
			Assert.Equal(845 - 100, Manager.Enemy.hp);
			// The heal of 6 is 5% of the full HP 120, not of the 20 left after the damage above.
			Fire(6, 3, "\"damage_value_rate\":\"0.5\",\"recovery_value_rate\":\"0.05\"");
			Assert.Equal(745 - 30, Manager.Enemy.hp);
			Assert.Equal(20 + 6, Manager.Player.hp);
			// A rate of 0.25 on the full HP 120 restores 30.
			Fire(4, 2, "\"recovery_value_rate\":\"0.25\"");
			Assert.Equal(26 + 30, Manager.Player.hp);
			Fire(5, 2, "\"recovery_value_number\":15");
			Assert.Equal(56 + 15, Manager.Player.hp);
		}

		[Fact]
		public void BlockSkillsChangeVanishAndReleaseBlocks()
		{
			Start(Enemy(901, 1000, 50), 901);
			Paint((0, 11, R), (2, 9, R), (4, 7, R), (1, 6, R));
			// Three of the four red blocks change to pink, leaving one red.
			Fire(7, 4, "\"base_coma\":0,\"modify_coma\":5,\"coma_value_number\":3");
			Assert.Equal(new[] { 1, 3 }, new[] { Count(R), Count(P) });

			// Half of four red go (rounded), then three at the fixed count: attack 60 x rate x count less 10.
			Paint((0, 11, R), (2, 9, R), (4, 7, R), (1, 6, R));
			Fire(9, 4, "\"base_coma\":0,\"coma_value_rate\":\"0.5\"");
			Assert.Equal(1000 - 50, Manager.Enemy.hp);
			Paint((0, 11, R), (2, 9, R), (4, 7, R), (1, 6, R));
			Fire(10, 4, "\"base_coma\":0,\"coma_value_rate\":\"1\",\"coma_value_number\":3");
			Assert.Equal(950 - 170, Manager.Enemy.hp);

			Paint();
			// Three blocks in row 8 are frozen with their colour kept; after the release skill
			// none is frozen.
			foreach (var x in new[] { 0, 2, 4 }) Ctrl.blocks[x, 8].SetColorAndStatus(Ctrl.blocks[x, 8].color, BlockStatus.FREEZ);
			Fire(15, 4, "\"base_coma\":8,\"coma_value_rate\":\"1\"");
			Assert.Equal(0, Count(BlockStatus.FREEZ));
			// Two poisoned blue blocks go in row 10; afterwards none is poisoned and two pink
			// blocks are on the board.
			foreach (var x in new[] { 1, 3 }) Ctrl.blocks[x, 10].SetColorAndStatus(BlockColor.BLUE, BlockStatus.POISON);
			Fire(17, 4, "\"base_coma\":7,\"modify_coma\":5,\"coma_value_rate\":\"1\"");
			Assert.Equal(new[] { 0, 2 }, new[] { Count(BlockStatus.POISON), Count(P) });
		}

		[Fact]
		public void BuffsRaiseTheCharacterDebuffsLowerTheEnemyAndCutsLessenItsAttack()
		{
			Start(Enemy(901, 1000, 50), 901);
			Fire(11, 5, "\"keep_turn\":2,\"updown_place_1\":\"センス\",\"updown_value_rate_1\":\"1.5\",\"updown_place_2\":\"忍耐\",\"updown_value_rate_2\":\"2\"");
			// Attack 60 x 1.5 gives 90, and defence 40 x 2 gives 80.
			Assert.Equal(new[] { 90, 80 }, new[] { AtkCalc.GetExtAtk(Manager.Player), AtkCalc.GetExtDef(Manager.Player) });
			Fire(8, 5, "\"keep_turn\":2,\"base_coma\":1,\"updown_place_1\":\"ダメージ\",\"updown_value_rate_1\":\"2\"");
			// base_coma 1 becomes targetBlock 1 and a rate of 2 becomes a blockPower of 200,
			// lasting two turns.
			Assert.Contains(Manager.Player.buff, b => b.targetBlock == 1 && b.blockPower == 200 && b.turn == 2);
			Assert.True(Icon("StatusAilment/StatusIcon01").activeSelf);

			Fire(12, 6, "\"keep_turn\":2,\"updown_place_1\":\"センス\",\"updown_value_rate_1\":\"0.5\"");
			// The enemy's attack of 50 x 0.5 gives 25.
			Assert.Equal(25, AtkCalc.GetExtAtk4Enemy(Manager.Enemy));
			Assert.True(GameObject.Find("GameUICanvas/EnemySkillAilment/StatusIcon02").activeSelf);
			// Without the buffs and debuff the enemy's attack takes 30: the cut takes 5 and half.
			Manager.Player.buff.Clear();
			Manager.Enemy.debuff.Clear();
			Fire(14, 5, "\"keep_turn\":2,\"damage_value_rate\":\"0.5\",\"damage_value_number\":5");
			Assert.Equal(30 - 5 - 15, AtkCalc.Damage4EnemyAtk(Manager.Enemy, Manager.Player));
		}

		[Fact]
		public void TimeExtensionLengthensTheTimerAndTheSealStopsTheEnemysSkills()
		{
			Start(Enemy(901, 1000, 50, "{\"group_id\":1,\"turn_every\":1,\"modify_count\":3}"), 901);
			Fire(13, 7, "\"over_time\":\"3\",\"keep_turn\":2");
			UI<PuzzleUIController>().SaveTime(out float max, out float add, out int turns);
			Assert.Equal((8f, 3f, 2), (max, add, turns));

			Fire(16, 6, "\"keep_turn\":2");
			Assert.Equal(2, Manager.Enemy.sealedSkillTurn);
			Assert.True(GameObject.Find("GameUICanvas/EnemySkillAilment/StatusIcon03").activeSelf);
			Paint();
			Drag(0, 6, 0, 6);
			Host.Seconds(5f);
			Assert.True(Gauge > 0f);
			Turn();
			// The sealed skill would add three jammer blocks each turn; none appear, and only the
			// plain attack of 50 - 20 = 30 lands.
			Assert.Equal(0, Count(BlockColor.JAMMER));
			Assert.Equal(120 - 30, Manager.Player.hp);
		}

		/// <summary>An enemy whose skills come one a turn, in the given order, as the master writes them.</summary>
		static void StartWithSkills(params string[] skills)
		{
			// Skill i of the list gets turn_count i + 1, so the first skill comes on turn 1 and
			// the second on turn 2.
			Start(Enemy(901, 1000, 50, string.Join(",", skills.Select((f, i) => "{\"turn_count\":" + (i + 1) + "," + f + "}"))), 901);
		}
		static void EnemyTurn()
		{
			Paint();
			// Dragging a block onto its own cell moves nothing, so the turn ends and the enemy
			// acts.
			Drag(0, 6, 0, 6);
			Turn();
		}

		[Fact]
		public void EnemyBlockSkillsJamFreezePoisonChangeAndShuffleTheBoard()
		{
			StartWithSkills("\"group_id\":1,\"modify_count\":3", "\"group_id\":2,\"modify_count\":2", "\"group_id\":4,\"modify_count\":2,\"poison_damage\":\"0.1\"",
				"\"group_id\":12,\"base_coma\":1,\"modify_coma\":0,\"modify_count\":2", "\"group_id\":3,\"shuffle_flag\":1");
			EnemyTurn();
			Assert.Equal(3, Count(BlockColor.JAMMER));
			EnemyTurn();
			Assert.Equal(2, Count(BlockStatus.FREEZ));
			EnemyTurn();
			Assert.Equal(2, Count(BlockStatus.POISON));
			EnemyTurn();
			Assert.Equal(new[] { 10, 2 }, new[] { Count(BlockColor.BLUE), Count(R) });

			Paint();
			Ctrl.blocks[3, 9].SetColorAndStatus(BlockColor.BLUE, BlockStatus.FREEZ);
			var before = Board.Select(b => b.color).ToList();
			Drag(0, 6, 0, 6);
			Turn();
			Assert.NotEqual(before, Board.Select(b => b.color).ToList());
			Assert.Equal(1, Count(BlockStatus.FREEZ));
			// None of the five skill turns has taken any HP.
			Assert.Equal(120, Manager.Player.hp);

			// A red line with a poisoned block in it: each poisoned block cleared costs 10% of HP 120, then the enemy attacks.
			Paint((0, 11, R), (1, 11, R), (2, 11, R));
			Ctrl.blocks[1, 11].SetColorAndStatus(R, BlockStatus.POISON);
			Drag(0, 6, 0, 6);
			Turn();
			Assert.Equal(120 - 12 - 30, Manager.Player.hp);
			// The three-block line holding one poisoned block counts as 2 in the result's blocks.
			Assert.Equal(2, Manager.Result.blocks);
		}

		[Fact]
		public void EnemyAttackAndStatusSkillsHitBuffHealDebuffAndSealShowingTheirIcons()
		{
			StartWithSkills("\"group_id\":9,\"continuous_damage\":\"0.5\"", "\"group_id\":10,\"continuous_damage_rate\":\"12\"", "\"group_id\":11,\"continuous_damage_rate\":\"0.5\"",
				"\"group_id\":6,\"attack_up\":\"1.5\",\"keep_turn\":3", "\"group_id\":8,\"recovery_value\":\"0.1\"", "\"group_id\":7,\"defense_down\":\"0.5\",\"keep_turn\":3", "\"group_id\":5,\"seal_flag\":1,\"keep_turn\":2");
			// Two hits of half an attack of 30, then 12, then half the HP left.
			EnemyTurn();
			Assert.Equal(120 - 15 - 15, Manager.Player.hp);
			EnemyTurn();
			Assert.Equal(90 - 12, Manager.Player.hp);
			EnemyTurn();
			Assert.Equal(78 - 39, Manager.Player.hp);

			EnemyTurn();
			// The enemy's attack of 50 x 1.5 gives 75.
			Assert.Equal(75, AtkCalc.GetExtAtk4Enemy(Manager.Enemy));
			Assert.True(GameObject.Find("GameUICanvas/EnemySkillAilment/StatusIcon01").activeSelf);
			Manager.Enemy.hp = 500;
			EnemyTurn();
			// A recovery of 0.1 heals 10% of 1000, which is 100, and not 10% of the 500 set just
			// above.
			Assert.Equal(500 + 100, Manager.Enemy.hp);
			EnemyTurn();
			// Defence 40 x 0.5 gives 20.
			Assert.Equal(20, AtkCalc.GetExtDef(Manager.Player));
			Assert.True(Icon("StatusAilment/StatusIcon02").activeSelf);
			EnemyTurn();
			Assert.Equal(2, Manager.Player.sealedSkillTurn);
			Assert.True(Icon("StatusAilment/StatusIcon03").activeSelf);
			Assert.False(Icon().GetComponent<Button>().enabled);

			// The battle resumed from its save keeps the seal as it was.
			Resume();
			Assert.Equal(2, Manager.Player.sealedSkillTurn);
			Assert.False(Icon().GetComponent<Button>().enabled);
		}

		[Fact]
		public void RatesWithADotReadTheSameOnADeviceThatWritesACommaDecimal()
		{
			// Under de-DE the comma is the decimal mark, so a culture-dependent parse would read
			// "1.5" as 15. The expected values show that the text is read with a dot and that
			// rates are stored as percentages, as in 1.5 becoming 150.
			InCulture("de-DE", () =>
			{
				var skill = PlayerSkillData.Convert(JsonMapper.ToObject<DataChange_Response_Skill>("{\"damage_value_rate\":\"1.5\",\"recovery_value_rate\":\"0.05\",\"over_time\":\"2.5\"}"));
				Assert.Equal((150, 5, 2.5f), (skill.damageRate, skill.healRate, skill.over_time));
				var enemy = EnemySkillData.Convert(JsonMapper.ToObject<List<DataEnemy_Response_Skills>>("[{\"attack_up\":\"1.5\",\"recovery_value\":\"0.1\"}]")).Single().abillity;
				Assert.Equal((150, 10), (enemy.buff.atk, enemy.healRate));
			});
		}
	}
}
