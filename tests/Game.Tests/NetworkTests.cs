/*
 * Checks the data and network layer under the scenes. DataManager parses a response into typed
 * data and keeps an encrypted copy in PlayerPrefs. WebConnect sends single and batched requests,
 * Reque queues requests and records error codes, and DataCore persists the player's core values.
 * Tests that go through DataManager call Init first, so no data carries over from an earlier test.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class NetworkTests : GameTest
	{
		/// <summary>
		/// The fields every success answer carries; gem 7 and happer 300 are stored in DataCore.
		/// </summary>
		const string Common = "\"status\":\"success\",\"android_version\":\"1.0.0\",\"android_support_version\":\"1.0.0\",\"happer\":300,\"gem\":7,\"gift\":1,\"friend_gift\":0";
		const string ServerError = "{\"status\":\"error\",\"response\":{\"title\":\"T\",\"message\":\"M\",\"system_error\":\"S\"}}";

		[Fact]
		public void ResponsesAreStoredEncryptedAndReloaded()
		{
			DataManager.Init();
			Assert.True(DataManager.LoadJsonToData(Api.API.HOME, "{" + Common + ",\"response\":{\"rank\":3,\"stamina\":9,\"stamina_max\":20}}"));
			var core = DataManager.mDataCore;
			Assert.Equal(new[] { 7, 300, 9, 20 }, new[] { core.gem, core.happer, core.stamina, core.stamina_max });
			// The copy stored under HOME must not contain the plain key, so it is stored
			// encrypted.
			Assert.DoesNotContain("stamina", PlayerPrefs.GetString("HOME"));
			// Clearing the data and then reloading shows that the stamina comes back from
			// PlayerPrefs.
			DataManager.mDataHome = null;
			DataManager.Reload(Api.API.HOME);
			Assert.Equal(9, DataManager.mDataHome.response.stamina);

			// Result.cs sends the ranking finish under its battle name; it is kept as GAME_FINISH.
			Assert.True(DataManager.LoadJsonToData(Api.API.RANKING_BATTLE_FINISH_SUCCESS, "{" + Common + ",\"response\":{\"score_name\":\"SS\"}}"));
			DataManager.mDataGameFinish = null;
			DataManager.Reload(Api.API.GAME_FINISH);
			Assert.Equal("SS", DataManager.mDataGameFinish.response.score_name);

			// A "closed" status fails the load and turns maintenance on.
			Assert.False(DataManager.LoadJsonToData(Api.API.INFOM_GET_LIST, "{\"status\":\"closed\"}"));
			Assert.True(core.maint_on);
			Assert.False(DataManager.LoadJsonToData(Api.API.USER_GET, ServerError));
			Assert.Equal("M", DataManager.mDataError.response.message);
		}

		[Fact]
		public void WebConnectParsesTheBatchBeforeSuccessAndReportsNetworkErrors()
		{
			DataManager.Init();
			Respond(Api.API.INFOM_GET_LIST, "{" + Common + ",\"response\":[{\"id\":1,\"title\":\"A\"},{\"id\":2,\"title\":\"B\"}]}");
			string got = null;
			var info = WebConnect.Create(Api.API.INFOM_GET_LIST, WebConnect.Type.GET);
			info.Data = 4;
			// The string combines the notice count, the Data set above and the home rank, so the
			// test passes only if both batch answers are parsed before success fires; 5 is the
			// rank in the default home answer.
			info.success.AddListener((key, data) => got = DataManager.mDataInfo.response.Count + "/" + data + "/" + DataManager.mDataHome.response.rank);
			WebConnect.MultiRequest(new List<WebConnect> { info, WebConnect.Create(Api.API.HOME, WebConnect.Type.GET) });
			Assert.True(Until(() => got != null));
			Assert.Equal("2/4/5", got);
			Assert.Equal(new[] { "/infom_get_list/", "/home/" }, Paths);

			// A disposed server leaves an address that nothing listens on, so the request fails at
			// the network level.
			var stopped = new Server.GameServer();
			stopped.Dispose();
			Api.API_SERVER = stopped.Url;
			string failed = null;
			var code = Reque.ErrorCode.ERROR_OK;
			var home = WebConnect.Create(Api.API.HOME, WebConnect.Type.GET);
			home.error.AddListener((key, web) => { failed = key; code = Reque.GetErrorCode(false, false); });
			home.Request();
			Assert.True(Until(() => failed != null));
			Assert.Equal(Api.GetApiKey(Api.API.HOME), failed);
			// Masking with the category keeps only the kind of error, here a network error.
			Assert.Equal(Reque.ErrorCode.ERROR_NETWORK, code & Reque.ErrorCode.ERROR_CATEGORY_MASK);
		}

		[Fact]
		public void RequestQueueSendsByPriorityAndKeepsTheServerError()
		{
			DataManager.Init();
			Respond(Api.API.USER_GET, ServerError);
			var dialog = new GameObject("DialogRequest").AddComponent<DialogRequest>();
			var done = new List<string>();
			Reque.AddDoneRequest((key, result) => done.Add(key + ":" + result + ":" + Reque.IsFinish()));
			dialog.ApiRequest(new Hashtable {
				{ Api.GetApiKey(Api.API.USER_GET), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.USER_GET) }, { "pri", "1" } } },
				{ Api.GetApiKey(Api.API.HOME), new Dictionary<string, string> { { "api", Api.GetApiName(Api.API.HOME) } } },
			});
			Assert.True(Until(() => done.Count == 2));
			// HOME, which has no pri, finishes first and succeeds. USER_GET, with pri 1, finishes
			// last with the server error, once the queue is done.
			Assert.Equal(new[] { Api.GetApiKey(Api.API.HOME) + ":True:False", Api.GetApiKey(Api.API.USER_GET) + ":False:True" }, done);
			Assert.Equal(Reque.ErrorCode.ERROR_JSON | Reque.ErrorCode.ERROR_JSON_VALIABLE, Reque.GetErrorCode(Api.GetApiKey(Api.API.USER_GET), false));
			Assert.Equal("M", Reque.GetErrorString(false));
			Assert.Equal("S", Reque.GetErrorString(true));
			// After this read with true as the second argument, the code reads ERROR_OK.
			Reque.GetErrorCode(false, true);
			Assert.Equal(Reque.ErrorCode.ERROR_OK, Reque.GetErrorCode());
		}

		[Fact]
		public void DataCoreSurvivesSaveAndANewDataCore()
		{
			var core = new DataCore { uuid = "U", appid = "123456789", name = "N", token = "T", stamina = 5, stamina_max = 20 };
			// A new DataCore reads back what Save wrote.
			core.Save();
			var again = new DataCore();
			Assert.Equal(new object[] { "U", "123456789", "N", "T", 5, 20 },
				new object[] { again.uuid, again.appid, again.name, again.token, again.stamina, again.stamina_max });
		}
	}
}
