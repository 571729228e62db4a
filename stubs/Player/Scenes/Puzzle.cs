// Stand-in for the Unity scenes' contents: the scene-table entry for the Puzzle battle.
using System.Linq;
using PuzzleGame;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>
		/// The battle: the board area and enemy area under Game, the status UI on GameUICanvas with five
		/// battle icons, the loading, dialog, menu and game-over layers under FrontCanvas, the continue
		/// dialogs (0 continue, 1 retire, 2 gem, 3 retry), the gem shop, the skill effects, and PuzzleManager holding the
		/// block prefab and the Puzzle/Data assets that Event and the restart dialog fill.
		/// </summary>
		static void Puzzle()
		{
			// The sprite sheets that PuzzleResourceManager copies into its fixed arrays.
			foreach (var (sheet, count) in new[] { ("blocks", 9), ("combo_number", 10), ("score_number", 10), ("puzzle_text", 7), ("puzzle_time", 7), ("puzzle_battle_status", 3) })
				Resources.folderSizes["Puzzle/Tps/" + sheet] = count;
			SystemObjects();
			Hidden("CanvasBaseFront/PanelBackBlack");
			Add<Shop.ShopGemBuy>("CanvasBaseFront/ShopGemBuy");

			Add<VanishBlockScore>("Game/PuzzleArea");
			Obj("Game/EnemyArea");
			Add<PuzzleUIController>("GameUICanvas");
			Add<PlayerStatus>("GameUICanvas");
			var enemy = Add<EnemyStatus>("GameUICanvas");
			enemy.EnemyPrefab = Prefab<EnemyAction>("Enemy");
			enemy.drop = Prefab<DropItemAnim>("DropItem");
			for (int i = 1; i <= 5; i++) Obj("GameUICanvas/BattleCounter/Battle" + i);

			var dialogs = Dialogs(typeof(ContinueDialog), typeof(ContinueRetireDialog), typeof(ContinueGemDialog), typeof(ContinueReplayDialog));
			foreach (var count in new[] { "UseCount", "HaveCount" }) dialogs.Dialogs[0].transform.Find(count).GetComponent<Text>().text = "{0}";

			// The skill effects: the player's by SkillEffectType - 1, the enemy's by SkillEffectType (NONE: the double attack).
			var skills = Add<SkillController>();
			skills.effects = new[] { typeof(SkillEffectAtk), typeof(SkillEffectHeal), typeof(SkillEffectAtkAndHeal), typeof(SkillEffectBlock), typeof(SkillEffectBuff4Player), typeof(SkillEffectDeBuff4Enemy), typeof(SkillEffectTime) }.Select(Prefab).ToArray();
			skills.enemyEffects = new[] { typeof(SkillEffectDoubleAtk4Enemy), typeof(SkillEffectAtk), typeof(SkillEffectHeal4Enemy), null, typeof(SkillEffectBlock4Enemy), typeof(SkillEffectBuff4Enemy), typeof(SkillEffectDeBuff4Player) }.Select(t => t == null ? null : Prefab(t)).ToArray();

			var manager = Add<PuzzleManager>();
			manager.puzzleBlock = Prefab<StackBlock>("PuzzleBlock");
			manager.PreData = Resources.Load<PuzzlePreData>("Puzzle/Data/PuzzlePreData");
			manager.PuzzleData = Resources.Load<ProgressionPuzzleData>("Puzzle/Data/ProgressionPuzzleData");
			manager.PuzzleOnlyData = Resources.Load<PuzzleData>("Puzzle/Data/PuzzleData");
			manager.Result = Resources.Load<PuzzleResultData>("Puzzle/Data/PuzzleResultData");
		}
	}
}
