/*
 * Drives the title screen. Awake initialises shared data, fills the id and version labels and
 * wires the buttons, with both start buttons going through LoadTitle, which picks the next scene
 * from saved progress. Start plays the chime, initialises Reque, records the login day and waits
 * to show a banner. The data button posts a code request whose callbacks open dialogs, and the
 * purchase handlers place their dialogs under the transform Awake stores.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using UnityEngine.UI;
using static Api;
using Home;

namespace Title
{
	/// <summary>
	/// タイトルページ
	/// </summary>
	public class Title : MonoBehaviour 
	{
		#region Method
		#region MonoBehaviour

		void Awake()
		{
			// Dataを初期化する
			DataManager.Init();
			DataManager.mDataCore.Log();

			// Puts a space before every group of three characters, so the id "123456" becomes "
			// 123 456" and the label reads "ID: 123 456".
			StringBuilder builder = new StringBuilder();
			string idBuf = DataManager.mDataCore.appid;
			for( int i = 0; i < idBuf.Length; i++ )
			{
				if( i % 3 == 0 )
				{
					builder.Append( " " );
				}
				builder.Append( idBuf[ i ] );
			}
			Text id = GameObject.Find( "TextId" ).GetComponent<Text>();
			id.text = "ID:" + builder.ToString();

			Text version = GameObject.Find( "TextVersion" ).GetComponent<Text>();
			version.text = "Version " + Api.DEF_APP_VERSION;
			Button data = GameObject.Find( "ButtonData" ).GetComponent<Button>();
			data.onClick.AddListener( () =>
			{
					SoundManager.PlaySE( SE.UI_TAP );
					Connect();
			} );

			Button cacheClear = GameObject.Find( "ButtonCache" ).GetComponent<Button>();
			cacheClear.onClick.AddListener( () =>
			{
					CacheClear.Show();
			} );

			Transform panel = GameObject.Find( "CanvasBase" ).transform.FindChild( "Panel" );
			
            // スタート画面
			Button start = panel.FindChild( "ButtonStart" ).GetComponent<Button>();
			start.onClick.AddListener( () => LoadTitle() );

			Button tap = panel.FindChild( "TapStart" ).GetComponent<Button>();
			tap.onClick.AddListener( () => LoadTitle() );
            
            // This must be assigned before any purchase handler runs, because both place their
            // dialogs under it.
            DialogParent = GameObject.Find( "CanvasBaseFront" ).transform;

			Text stagingText = panel.FindChild( "TextStagingMode" ).GetComponent<Text>();
			Text noahText = panel.FindChild( "TextNoah" ).GetComponent<Text>();

			stagingText.enabled = false;
			noahText.enabled = false;
		}

		void Start () 
		{
			SoundManager.PlayBGM( BGM.CHIME ,false);

			Reque.Init();
			// ログイン日時の初期化
			DataManager.mDataCore.login_time = long.Parse( System.DateTime.Now.ToString( "yyyyMMdd" ) );

			StartCoroutine( RunNoahPass() );
		}

		/// <summary>
		/// Runs again on resume (pause false), so the banner is requested after every return to the
		/// foreground.
		/// </summary>
		void OnApplicationPause( bool pause )
		{
			if( pause == false )
			{
				StartCoroutine( RunNoahPass() );
			}
		}

		System.Collections.IEnumerator RunNoahPass()
		{
			// Polls every frame until the manager is connected, and each resume starts another
			// wait.
			yield return new WaitWhile( () => NoahManager.Instance.Connected == false );
			NoahManager.Instance.ShowBanner();

			yield break;
		}

		/// <summary>
		/// ローダー画面を表示する
		/// </summary>
		void LoadTitle()
		{
			// A saved STORY value above zero sends the player to Home, while the default 0 sends
			// them to Story first.
			int story = PlayerPrefs.GetInt( "STORY", 0 );
            string next = story > 0 ? "Home" : "Story";

            // Resources.Load returns the shared asset, so setting open here is seen by later loads
            // of it in this session.
            HomeInformation hInfo = Resources.Load("Home/HomeInformation") as HomeInformation;
            hInfo.open = true;

            DialogRequest.instance.LoadTitle( next );
        }

        private void Connect()
        {
            WebConnect wc = WebConnect.Create(Api.API.USER_CODE, WebConnect.Type.POST);
            wc.success.AddListener(OnSuccess);
            wc.error.AddListener(OnError);
            wc.AddParam("code", string.Empty);
            wc.Request();
        }
        void OnSuccess(string key, object data)
        {
			Transform t = GameObject.Find( "CanvasBaseFront" ).transform;

            DataTakeOverIssueDialog.ShowDialog(t, null);
        }
        void OnError(string key, WebConnect webc)
        {
            bool isCategoryDetail = false;
            bool isRelate = false;
            DialogError.Show(Reque.GetErrorString(key, isCategoryDetail), Reque.GetErrorCode(isCategoryDetail, isRelate).ToString(), false);
        }

        void OnPurchaseSuccess( string key, object data )
		{
			SoundManager.PlaySE(SE.UI_CASH);

			// The two stored keys are deleted and saved only after the player closes the OK
			// dialog, then the scene named by the response data's string form is loaded.
			OkDialog.ShowDialog( DialogParent, "購入が完了しました", () =>
			{
					PlayerPrefs.DeleteKey( "UA5'cif{7<@;BXam2HN#08=2VJKES0MD" );
					PlayerPrefs.DeleteKey( "%!Ys7O'q,}L5U6kuvG8=FzT4GHt|w'IP" );
					PlayerPrefs.Save();
					
					DialogRequest.instance.LoadTitle( data.ToString() );
			});
		}

		void OnPurchaseError( string key, WebConnect webc )
		{
			Reque.ErrorCode code = Reque.GetErrorCode( false, true );
			// The mask keeps only the category bits, so any network-category code takes the retry
			// path whatever its detail bits are.
			Reque.ErrorCode type = Reque.ErrorCode.ERROR_CATEGORY_MASK & code;

			if( type == Reque.ErrorCode.ERROR_NETWORK )
			{
				// ネットワークエラーの場合はリトライダイアログを表示
				RetryDialog.ShowDialog( DialogParent, string.Empty, webc, true );
			}
			else
			{
				DialogError.Show( string.Empty, string.Empty, false );
			}
		}

		#endregion
		#endregion

		#region Variable
		private Transform DialogParent;
		#endregion
	}
}
