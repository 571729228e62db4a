/*
 * Checks the dialogs of DialogCreator and DialogController. Each dialog is shown on a fresh Canvas
 * object, driven by taps, and judged by its texts, the callbacks it runs, the blur on the main
 * camera and how many children stay on the canvas. The network cases point Api.API_SERVER at a
 * server that was created and then disposed at once, so requests sent there fail.
 */
using DialogCreator;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

namespace Game.Tests
{
	public class DialogTests : GameTest
	{
		static Transform Canvas() { return new GameObject("Canvas").transform; }
		/// <summary>
		/// The Blur on the main camera is enabled while a dialog is open and disabled once it
		/// closes.
		/// </summary>
		static bool Blurred { get { return Camera.main.GetComponent<Blur>().enabled; } }

		[Fact]
		public void OkDialogShowsTheMessageAndOkClosesItRunningTheCallbackOnce()
		{
			var canvas = Canvas();
			int calls = 0;
			OkDialog.ShowDialog(canvas, "msg", () => calls++);
			Host.Frames(2);
			Assert.Equal("msg", TextOf("Msg"));
			Assert.True(Blurred);

			Tap("BtnOk");
			Assert.Equal(1, calls);
			Assert.Equal(0, canvas.childCount);
			Assert.False(Blurred);
		}

		[Fact]
		public void RetryDialogResendsTheFailedRequestAndFinishQuits()
		{
			DataManager.Init();
			var canvas = Canvas();
			string server = Api.API_SERVER;
			var stopped = new Server.GameServer();
			// Disposing the server right away leaves an address with no server behind it, so the
			// HOME request fails and its error listener opens the retry dialog.
			stopped.Dispose();
			Api.API_SERVER = stopped.Url;
			int done = 0;
			var web = WebConnect.Create(Api.API.HOME, WebConnect.Type.GET);
			web.success.AddListener((key, data) => done++);
			web.error.AddListener((key, w) => RetryDialog.ShowDialog(canvas, "", w));
			web.Request();
			Assert.True(Until(() => Active("BtnRetry") != null));

			// The address is restored before BtnRetry, so the retry sends the same request to the
			// live server, whose paths then hold /home/ exactly once.
			Api.API_SERVER = server;
			Tap("BtnRetry");
			Assert.True(Until(() => done == 1));
			Assert.Equal(new[] { "/home/" }, Paths);
			Assert.Equal(0, canvas.childCount);

			RetryDialog.ShowDialog(canvas, "", web);
			Host.Frames(2);
			Tap("BtnFinish");
			// BtnFinish leads to a Quit request on Application.
			Assert.Contains("Quit", Application.requests);
		}

		[Fact]
		public void DialogErrorShowsTheNetworkTextOrTheServersMessage()
		{
			DataManager.Init();
			new GameObject("DialogError").AddComponent<DialogError>();
			Respond(Api.API.USER_GET, "{\"status\":\"error\",\"response\":{\"title\":\"T\",\"message\":\"M\"}}");
			var web = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
			web.error.AddListener((key, w) => DialogError.Show());
			web.Request();
			Assert.True(Until(() => Active("TextError") != null));
			Assert.Equal("T", TextOf("TextTitle"));
			Assert.Equal("M", TextOf("TextError"));

			var stopped = new Server.GameServer();
			stopped.Dispose();
			Api.API_SERVER = stopped.Url;
			// The same WebConnect is sent again, now to the stopped server, and the wait ends once
			// the server's message has been replaced.
			web.Request();
			Assert.True(Until(() => TextOf("TextError") != "M"));
			Assert.Equal("エラー", TextOf("TextTitle"));
			Assert.Equal("通信エラーが発生しました\n電波の良い所で再度試してください", TextOf("TextError"));
		}

		[Fact]
		public void TermDialogOpensAndCloseRunsTheCallback()
		{
			var canvas = Canvas();
			int calls = 0;
			TermDialog.ShowDialog(canvas, () => calls++);
			Host.Frames(2);
			Assert.NotNull(Active("TermDialog(Clone)"));

			Tap("BtnClose");
			Assert.Equal(1, calls);
			Assert.Equal(0, canvas.childCount);
		}

		[Fact]
		public void DialogControllerClosesTheTopDialogFirstAndDismissAllTheRest()
		{
			var canvas = Canvas();
			var prefab = Resources.Load<GameObject>("Tests/CommercialDialog");
			prefab.GetComponent<Menu.CommercialDialog>();
			var controller = new GameObject("DialogController").AddComponent<DialogController>();
			controller.Dialogs = new[] { prefab };
			for (int i = 0; i < 3; i++)
				DialogController.Instance.ShowModal(0, canvas, Menu.CommercialDialogModel.Create());
			Host.Frames(2);
			var bottom = canvas.GetChild(0);

			// Three modals are stacked. BtnClose reaches the top one, so two stay and the first
			// one shown is still at index 0.
			Tap("BtnClose");
			Assert.Equal(2, canvas.childCount);
			Assert.Same(bottom, canvas.GetChild(0));
			DialogController.Instance.DismissAll();
			Host.Frame();
			Assert.Equal(0, canvas.childCount);
		}
	}
}
