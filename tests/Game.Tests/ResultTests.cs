/*
 * Checks the puzzle result scene after a stage. Finish resets DataManager and loads the masters,
 * user and quests from the default responses. It then sets the server's reply to the finish
 * request, writes the battle's numbers into the shared PuzzleResultData asset and loads the scene.
 * The tests walk through the scene's chain of dialogs by their buttons, checking the request
 * bodies, the texts shown and the state written back.
 */
using System.IO;
using System.Linq;
using PuzzleGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The result screen after stage 1001, with the shipped user (rank 5) owning changes 11 and 12.</summary>
	public class ResultTests : GameTest
	{
		/// <summary>The masters and user as Title keeps them, the result asset as the battle leaves it, then the scene.</summary>
		static void Finish(Api.API api, string response, bool ranking = false, bool failed = false)
		{
			DataManager.Init();
			foreach (var a in new[] { Api.API.CHANGE_GET_LIST, Api.API.CHANGE_HAVE_LIST, Api.API.USER_GET, Api.API.QUEST_GET_LIST })
				DataManager.LoadJsonToData(a, File.ReadAllText(Path.Combine(Server.GameServer.DefaultResponses, Api.GetApiName(a).Trim('/') + ".json")));
			Respond(api, "{\"status\":\"success\",\"response\":" + response + "}");
			// The asset from Resources is changed in place and its fields make up the finish
			// request: questId 1001, damage 10, atkTurn 4, combo 2 and blocks 9 send
			// quest_id=1001&damage=10&turn=4&combo=2&erase=9.
			var data = Resources.Load<PuzzleResultData>("Puzzle/Data/PuzzleResultData");
			(data.questId, data.title, data.subTitle, data.damage, data.atkTurn, data.combo, data.blocks, data.baseScore) = (1001, "はじまりの森", "森の入口", 10, 4, 2, 9, 700);
			(data.isRanking, data.isFaild) = (ranking, failed);
			// A fixed seed makes Unity's random values in the scene come out the same on every
			// run.
			Random.InitState(3);
			Load("PuzzleResult");
		}
		/// <summary>
		/// Reads the Image's enabled flag, so a star object that exists but is switched off reads
		/// false.
		/// </summary>
		static bool Shown(string path) { return GameObject.Find("Result/" + path).GetComponent<Image>().enabled; }
		static string DialogText<T>(string text) where T : BaseDialog { return Object.FindObjectOfType<T>().transform.Find(text).GetComponent<Text>().text; }
		/// <summary>
		/// The next dialog's button may not exist yet when the earlier dialog closes, so it is
		/// awaited before the tap.
		/// </summary>
		static void Next(string button) { Assert.True(Until(() => Active(button) != null)); Tap(button); }

		[Fact]
		public void AClearSendsTheFinishCountsUpOpensTheDropsLevelsUpShowsTheRewardsAndReturnsToEvent()
		{
			Finish(Api.API.GAME_FINISH, "{\"stamina\":13,\"stamina_max\":21,\"score_name\":\"SS\",\"exp\":30,\"happer\":50,\"rank\":6,\"new_status\":{\"hp\":130,\"attack\":65},"
				+ "\"battle_rewards\":[{\"type\":3,\"change_id\":3,\"user_change_id\":13,\"change_skill_lv\":\"10%\"},{\"type\":3,\"change_id\":1,\"user_change_id\":11,\"change_skill_lv\":\"20%\"},"
				+ "{\"type\":3,\"change_id\":2,\"user_change_id\":12,\"happer\":300},{\"type\":1,\"count\":100},{\"type\":4,\"count\":15}],\"first_clear_rewards\":[{\"type\":2,\"count\":5}]}");
			Assert.True(Until(() => Active("BtnGachaEnd") != null));
			Assert.Equal("quest_id=1001&damage=10&turn=4&combo=2&erase=9", Requests.Single(r => r.Path == "/game_finish/").Body);
			// Besides the finish request, the scene also requests these four paths.
			Assert.All(new[] { "/change_have_list/", "/user_get/", "/home/", "/user_quest/" }, p => Assert.Contains(p, Paths));
			Assert.Equal(("はじまりの森", "50", "30"), (TextOf("Title"), TextOf("Happer"), TextOf("Exp")));
			// With score name SS, the first two stars show and the third does not.
			Assert.Equal(new[] { true, true, false }, new[] { "Star01", "Star02", "Star03" }.Select(s => Shown("StarAnim/" + s + "/Star")));

			// The new change comes with the gacha effect, then the owned ones: a skill up and one at its limit that gives happer.
			Assert.Equal(3, GameObject.Find("Result/ExpUp/Content").transform.childCount);
			Tap("BtnGachaEnd");
			Assert.True(Until(() => Active("Count") != null));
			// The 300 is the happer on the reward for change 2, which carries happer instead of a
			// skill level.
			Assert.Equal("300", TextOf("Count"));
			Tap("BtnClose");
			Assert.True(Until(() => Active("TxtSkillLvAfter") != null));
			Assert.Equal(("ほのお", "10%", "20%"), (TextOf("RalrilioName"), TextOf("TxtSkillLvBefore"), TextOf("TxtSkillLvAfter")));
			Tap("BtnOk");

			Next("BtnOk");
			Assert.True(Until(() => Active("TxtLvAfter") != null));
			// The level goes from the user's 5 to the response's rank 6, while HP, attack and max
			// stamina come from new_status and stamina_max.
			Assert.Equal(("Lv.5", "6", "130", "65", "21"), (TextOf("TxtLvBefore"), TextOf("TxtLvAfter"), TextOf("TxtHpAfter"), TextOf("TxtAtkAfter"), TextOf("TxtStaminaAfter")));
			Assert.Equal((6, 21), (DataManager.mDataCore.rank, PlayerPrefs.GetInt("VER_STAMINA_MAX")));

			Next("BtnOk");
			Assert.True(Until(() => Active("Count") != null));
			// The type 1 reward of 100 opens a happer dialog, then the type 4 reward opens a PP
			// dialog, then the first-clear type 2 reward of 5 opens a gem dialog.
			Assert.Equal(("おみやげ", "100"), (DialogText<RewardHapperDialog>("Title"), TextOf("Count")));
			Tap("BtnClose");
			Assert.Equal("おみやげ", DialogText<RewardPPDialog>("Title"));
			Tap("BtnClose");
			Assert.Equal(("クリア報酬", "5"), (DialogText<RewardGemDialog>("Title"), TextOf("Count")));
			Tap("BtnClose");
			Next("BtnOk");
			Assert.True(Until(() => Scene == "Event"));
		}

		[Fact]
		public void ARankingRunShowsItsScoreRankAndBestAndAFailedOneNoStars()
		{
			Finish(Api.API.RANKING_BATTLE_FINISH_SUCCESS, "{\"score_name\":\"SS\",\"exp\":30,\"ranking\":{\"rank\":\"12\",\"rank_before\":\"20\",\"base_score\":1000,\"change_score\":200,\"turn_score\":300,\"score\":1500,\"high_score\":1500,\"total_score\":4500}}", true);
			Assert.True(Until(() => Active("BtnOk") != null));
			// A ranking clear sends only the quest, the turn count and the base score, here the
			// asset's baseScore of 700.
			Assert.Equal("quest_id=1001&turn=4&base_score=700", Requests.Single(r => r.Path == "/ranking_game_finish_clear/").Body);
			Assert.Equal(new[] { true, false }, new[] { "Star02", "Star03" }.Select(s => Shown("StarAnim/" + s + "/Star")));
			Assert.Contains("StarLight", Active("StarAnim").GetComponent<Animator>().played);
			// Rank shows rank_before 20 and RankUp shows the new rank 12; scores get thousands
			// separators, so total_score 4500 reads "4,500".
			Assert.Equal(("20<color=white>位</color>", "12<size=48><color=white> 位</color></size>", "1,000", "1,500", "4,500"),
				(TextOf("Rank"), TextOf("RankUp"), TextOf("BaseScore"), TextOf("TotalScore"), TextOf("AllTotalScore")));
			Assert.Contains("BestScore", GameObject.Find("Result/RankingUp").GetComponent<Animator>().played);
			Tap("BtnOk");
			Assert.True(Until(() => Active("BtnOk") != null));
			Assert.Equal(("RankClose", "Open", "30"), (GameObject.Find("Result/RankingUp").GetComponent<Animator>().played.Last(), GameObject.Find("Result/ExpUp").GetComponent<Animator>().played.Last(), TextOf("Exp")));

			Finish(Api.API.RANKING_BATTLE_FINISH_FAILED, "{\"score_name\":\"\"}", true, true);
			Assert.True(Until(() => Active("Exp") != null));
			Assert.Contains("/ranking_game_finish_faild/", Paths);
			Assert.Null(Active("StarAnim"));
		}

		[Fact]
		public void AFailedRankingFinishOffersARetryThatSendsItAgain()
		{
			string server = Api.API_SERVER;
			var stopped = new Server.GameServer();
			stopped.Dispose();
			// A server disposed at once leaves a URL that nothing answers, so the first finish
			// request fails and the scene offers a retry.
			Api.API_SERVER = stopped.Url;
			Finish(Api.API.RANKING_BATTLE_FINISH_FAILED, "{\"score_name\":\"\"}", true, true);
			Assert.True(Until(() => Active("BtnRetry") != null));
			// The real server is put back before the retry, so the request sent again gets an
			// answer.
			Api.API_SERVER = server;
			Tap("BtnRetry");
			Assert.True(Until(() => Active("Exp") != null));
			Assert.Contains("/ranking_game_finish_faild/", Paths);
		}
	}
}
