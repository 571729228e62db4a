/*
 * Shows the tutorial for the current scene over the screen. Play finds or creates the persistent
 * Tutorial object and asks GetTutorialType which tutorial matches the active scene name. That call
 * also sets the message text, and it returns NONE when that tutorial's PlayerPrefs flag is already
 * set. CreateTutorial instantiates the matching prefab under Root, hands it type and text, and
 * enables the full-screen overlay once its intro finishes. A tap then calls End, which plays the
 * outro, stores the flag as 1 and destroys both objects, and Clear resets every flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static Api;
using UnityEngine.SceneManagement;

public class Tutorial : MonoBehaviour
{
	public enum TutorialType
	{
		NONE,
		TUTORIAL_HOME,				// ホーム
		TUTORIAL_HOME2,				// ホーム2
		TUTORIAL_QUEST,				// クエスト
		TUTORIAL_HENSHIN_LIST,		// 変身一覧
		TUTORIAL_HENSHIN_DETAIL,	// 変身詳細
		TUTORIAL_TRAINING,			// 変身稽古
		TUTORIAL_LOT,				// くじ
		TUTORIAL_SHOP,				// ショップ
		TUTORIAL_MENU,				// めにゅー
		TUTORIAL_PUZZLE,			// パズル
		TUTORIAL_FRIEND,			// ともだち
		TUTORIAL_FRIEND_LIST,		// ともだちリスト
		TUTORIAL_FRIEND_SEARCH,		// ともだち探す
		TUTORIAL_FRIEND_REGISTER,	// ともだち登録
	}

	private static Tutorial instance;

	/// <summary>
	/// Indexed by enum value minus one, so the 14 slots line up with the 14 non-NONE types;
	/// TUTORIAL_QUEST (3) uses slot 2.
	/// </summary>
	public GameObject[] tutorials = new GameObject[ 14 ];

    private Transform TutorialParent;
    private Button Tap;
    /// <summary>
    /// Set by GetTutorialType; a scene case without text leaves the previous value.
    /// </summary>
    private string Msg;

    /// <summary>
    /// End reads this tutorial's type to decide which flag to set.
    /// </summary>
    private ITutorial PlayNow;

    /// <summary>
    /// Zeroing every type's key and the first-battle key makes both finished checks report false
    /// again; PlayerPrefs.Save is not called here.
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_HOME.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_HOME2.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_QUEST.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_HENSHIN_LIST.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_HENSHIN_DETAIL.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_TRAINING.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_LOT.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_SHOP.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_MENU.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_PUZZLE.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_FRIEND.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_FRIEND_LIST.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_FRIEND_SEARCH.ToString(), 0 );
        PlayerPrefs.SetInt( TutorialType.TUTORIAL_FRIEND_REGISTER.ToString(), 0 );

        PlayerPrefs.SetInt( "FIRSTBATTLEFINISH", 0 );
    }

    private static Tutorial Instance
    {
        get
        {
            if ( instance == null )
            {
                // An existing component is reused, and the prefab is instantiated only when none
                // is found.
                instance = (Tutorial)FindObjectOfType( typeof( Tutorial ) );
				if ( instance == null )
				{
					GameObject prefab = Instantiate( Resources.Load( "Common/Tutorial" ) as GameObject );
					// Naming the copy after its tag lets a lookup by name with the tag text find
					// it.
					prefab.name = prefab.tag;

					instance = prefab.GetComponent<Tutorial>();
				}
            }

            return instance;
        }
    }

    private void Awake()
    {
        // 多重起動防止
		GameObject[] objTuto = GameObject.FindGameObjectsWithTag( "Tutorial" );
        // The count includes this object, so it destroys itself only when more than two tagged
        // objects exist and otherwise survives scene loads.
        if ( objTuto.Length > 2 )
        {
            Destroy( this.gameObject );
        }
        else
        {
            DontDestroyOnLoad( gameObject );
        }

        transform.SetAsLastSibling();

        TutorialParent = transform.FindChild( "Root" );

        Tap = TutorialParent.FindChild( "ScreenOverlay" ).GetComponent<Button>();
        // The overlay stays off until a tutorial's intro calls back, so early taps cannot end it.
        Tap.interactable = false;
	}

    private void OnDisable()
    {
        // Clearing the static field makes IsActive report false once the object is gone and lets
        // Instance find or create a fresh one.
        instance = null;
    }

    private void OnApplicationQuit()
    {
        instance = null;
    }

    /// <summary>
    /// チュートリアル起動中かどうか
    /// </summary>
    /// <returns></returns>
    public static bool IsActive()
    {
        // Reads the field rather than Instance, so checking never creates a tutorial.
        return instance != null;
    }

	/// <summary>
	/// チュートリアル再生
	/// </summary>
	public static void Play()
	{
        Tutorial.TutorialType tutorialType = Instance.GetTutorialType();
        // NONE covers scenes without a tutorial and tutorials already marked finished.
        if ( tutorialType == TutorialType.NONE )
        {
            instance = null;
            Destroy( Instance.gameObject );
        }
        else
        {
            Instance.StartCoroutine( Instance.CreateTutorial( tutorialType ) );
        }
	}

    IEnumerator CreateTutorial( Tutorial.TutorialType type )
    {
        yield return new WaitForEndOfFrame();

        GameObject go = Instantiate<GameObject>( Instance.tutorials[ (int)type - 1 ] );
        go.transform.SetParent( Instance.TutorialParent );
        go.transform.localPosition = Vector3.one;
        go.transform.localScale = Vector3.one;
        Instance.PlayNow = go.GetComponent<ITutorial>();
        Instance.PlayNow.SetTutorialType( type );
        Instance.PlayNow.SetText( Instance.Msg );

        // Other tutorials move to index 0 under Root so they draw beneath the overlay, which then
        // catches the tap. The puzzle tutorial keeps its later place above the overlay, so its own
        // OK button stays reachable.
        if ( type != TutorialType.TUTORIAL_PUZZLE )
        {
            Instance.PlayNow.GetGameObject().transform.SetSiblingIndex( 0 );
        }

        // The callback runs only if the tutorial's StartTutorial invokes it; TutorialPuzzle's
        // never does, so it closes itself.
        yield return Instance.StartCoroutine( Instance.PlayNow.PlayStart( () =>
        {
            Instance.Tap.interactable = true;
            Instance.Tap.onClick.AddListener( End );
        } ) );
    }

    static void End()
    {
        // Removing the listeners first means another tap during the outro cannot start End again.
        Instance.Tap.onClick.RemoveAllListeners();

        Instance.StartCoroutine( Instance.PlayNow.PlayEnd( () =>
        {
            // The flag is written only after the outro, so quitting mid-fade shows the tutorial
            // again next time.
            PlayerPrefs.SetInt( Instance.PlayNow.GetTutorialType().ToString(), 1 );
            PlayerPrefs.Save();

            Destroy( Instance.PlayNow.GetGameObject() );
            Destroy( Instance.gameObject );
        } ) );
    }

    TutorialType GetTutorialType()
    {
        const string DEF_TEXT_HOME_1_1      = "プレゼントアイコンから、運営からのプレゼントや、ログインボーナスなどが受け取れるよ。";
        const string DEF_TEXT_HOME_1_2      = "ゲームに慣れてきたらノートアイコンをタップして、しゅくだいに挑戦してみよう。達成するといろんな報酬が手に入るよ。";
        const string DEF_TEXT_HOME_1_3      = "次は画面下のボタンから、各機能をさわってみよう！";

        const string DEF_TEXT_HOME_2_1      = "まずは「がっこうに行く」ボタンからじゅぎょうに出てみよう！";
        const string DEF_TEXT_HOME_2_2      = "ポンタをタップすると、現在の詳しいステータスが確認できるよ。";

        const string DEF_TEXT_QUEST_1       = "出たい「じゅぎょう」を選択してね。";
        const string DEF_TEXT_QUEST_2       = "じゅぎょうをクリアするとハッパーと経験値がもらえ、へんしんを獲得することもあるよ。";

        const string DEF_TEXT_LIST_1        = "獲得したへんしんの一覧だよ。";
        const string DEF_TEXT_LIST_2        = "へんしんの画像を長押しすると詳細がみられるので、へんしんのステータスやひぎの内容もチェックしておこう。";
        const string DEF_TEXT_LIST_3        = "また、画像をタップして「設定する」でじゅぎょうに出るへんしんを設定でき、「稽古する」でハッパーを使ってへんしんの「段」をあげることができるよ。";

        const string DEF_TEXT_DETAIL_1      = "へんしんの詳細だよ。";
        const string DEF_TEXT_DETAIL_2      = "巻き物マークのとなりに書かれているのは、ひぎの習熟度。同じへんしんを何回か獲得するとあがることがあるよ。";
        const string DEF_TEXT_DETAIL_3      = "じゅぎょうに出る時は、設定しているへんしんの属性と、強さがポンタにプラスされるよ。";

        const string DEF_TEXT_TRAINING      = "ハッパーを使ってへんしんの稽古をして、へんしんの「段」をあげよう。\n段があがると、へんしんがどんどん強くなるよ。";

        const string DEF_TEXT_LOT           = "「ハッパーくじびき」を引くとレア度★1〜3のへんしんが、「ほうせきくじびき」を引くとレア度★3以上のへんしんが当たるよ。\n新しいへんしんを当てて、難しいじゅぎょうにチャレンジしてね！";

        const string DEF_TEXT_SHOP          = "「ほうせき」は、じゅぎょうのコンティニュー、スタミナの回復、ハッパーとの交換、ほうせきくじびきを引くのに使えるよ。";

        const string DEF_TEXT_MENU          = "Ponta会員IDの設定をはじめ、アプリの設定の確認や、変更ができるよ。";
        const string DEF_TEXT_MENU2          = "機種を変更する場合は、タイトル画面の「データ引き継ぎ」ボタンから引き継ぎコードを発行してね。";

        const string DEF_TEXT_FRIEND        = "「ともだちを探す」からともだちを作ると、「ともだちリスト」に表示されるよ。";
        const string DEF_TEXT_FRIEND2        = "「ともだち登録」に届いた申請からともだちを作ることもできるよ！";

        const string DEF_TEXT_FRILST        = "「ハッパーを全員に送る」をタップすると、ともだちにハッパーをプレゼントできるよ。";
        const string DEF_TEXT_FRILST2         = "プレゼントするとボーナスハッパーがもらえるし、自分のハッパーは減らないからどんどんハッパーを送ろう！";

        const string DEF_TEXT_FRISEARCH     = "おすすめから気になるユーザーを選んで「申請する」をタップしてね！";
        const string DEF_TEXT_FRISEARCH2    = "ID検索から「ともだちのアプリID」を入力して申請することもできるよ！";

        const string DEF_TEXT_FRIAPPR       = "他のユーザーから届いた申請を確認して、気に入ったら「登録する」をタップしてね。";
        const string DEF_TEXT_FRIAPPR2       = "作ったともだちは「ともだちリスト」に表示されるよ！";
        

        string sceneName = SceneManager.GetActiveScene().name;
        TutorialType retVal = TutorialType.NONE;

        // Any scene not listed keeps NONE and returns it.
        switch ( sceneName )
        {
	        case "Home":
                // After the first battle Home plays HOME2 with the HOME_1 texts; before it, HOME
                // plays with the HOME_2 texts.
                if ( IsFirstBattleFinished == true )
                {
                    retVal = TutorialType.TUTORIAL_HOME2;

                    // Blank lines separate these three paragraphs, while other scenes join with
                    // one newline and the friend scenes with none.
                    Msg = DEF_TEXT_HOME_1_1 + "\n\n" + DEF_TEXT_HOME_1_2 + "\n\n" + DEF_TEXT_HOME_1_3;
				}
				else
				{
                    retVal = TutorialType.TUTORIAL_HOME;

					Msg = DEF_TEXT_HOME_2_1 + "\n" + DEF_TEXT_HOME_2_2;
				}

                break;

	        case "Event":
                retVal = TutorialType.TUTORIAL_QUEST;

                Msg = DEF_TEXT_QUEST_1 + "\n" + DEF_TEXT_QUEST_2;
                break;

	        case "Change":
                retVal = TutorialType.TUTORIAL_HENSHIN_LIST;

                Msg = DEF_TEXT_LIST_1 + "\n" + DEF_TEXT_LIST_2 + "\n" + DEF_TEXT_LIST_3;
                break;

	        case "ChangeDetail":
                retVal = TutorialType.TUTORIAL_HENSHIN_DETAIL;

                Msg = DEF_TEXT_DETAIL_1 + "\n" + DEF_TEXT_DETAIL_2 + "\n" + DEF_TEXT_DETAIL_3;
                break;

	        case "ChangeTraining":
                retVal = TutorialType.TUTORIAL_TRAINING;

                Msg = DEF_TEXT_TRAINING;
                break;

	        case "Lot":
                retVal = TutorialType.TUTORIAL_LOT;

                Msg = DEF_TEXT_LOT;
                break;

	        case "Shop":
                retVal = TutorialType.TUTORIAL_SHOP;

                Msg = DEF_TEXT_SHOP;
                break;

			case "Menu":
				retVal = TutorialType.TUTORIAL_MENU;

                Msg = DEF_TEXT_MENU + "\n" + DEF_TEXT_MENU2;
				break;
				
			case "Puzzle":
                // No message is set here; TutorialPuzzle shows its own fixed pages.
                retVal = TutorialType.TUTORIAL_PUZZLE;
                break;

            case "Friend":
                retVal = TutorialType.TUTORIAL_FRIEND;

                Msg = DEF_TEXT_FRIEND + DEF_TEXT_FRIEND2;
                break;

            case "FriendList":
                retVal = TutorialType.TUTORIAL_FRIEND_LIST;

                Msg = DEF_TEXT_FRILST + DEF_TEXT_FRILST2;
                break;

            case "FriendSearch":
                retVal = TutorialType.TUTORIAL_FRIEND_SEARCH;

                Msg = DEF_TEXT_FRISEARCH + DEF_TEXT_FRISEARCH2;
                break;

            case "FriendApprove":
                retVal = TutorialType.TUTORIAL_FRIEND_REGISTER;

                Msg = DEF_TEXT_FRIAPPR + DEF_TEXT_FRIAPPR2;
                break;
        }

        // A stored value above zero means End or TutorialPuzzle.Close already completed this type.
        if ( IsTutorialFinished( retVal ) == true )
        {
            retVal = TutorialType.NONE;
        }

        return retVal;
    }

    bool IsTutorialFinished( TutorialType type )
	{
		int read = PlayerPrefs.GetInt( type.ToString(), 0 );

		return read > 0;
	}

	/// <summary>
	/// 初回チュートリアル用の戦闘を終了したかどうか
	/// </summary>
	bool IsFirstBattleFinished
	{
		get
		{
			// Clear resets this key to 0, and any positive value switches Home to TUTORIAL_HOME2.
			int read = PlayerPrefs.GetInt( "FIRSTBATTLEFINISH", 0 );

			return read > 0;
		}
	}
}
