/*
 * Five-page swipe guide for the puzzle screen. Update copies the scroll view's current page into
 * the title and description and unlocks OK on the last page. Its StartTutorial fades in but never
 * calls back, so Close does the ending itself: it fades out, stores the puzzle flag and destroys
 * the Tutorial object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class TutorialPuzzle : TutrialBase
{
	private const int ITEM_COUNT = 5;

	private Transform Board;
	
    private Text Title;
    private Text Desc;
    private Button BtnOK;
    private HorizontalScrollSnap HorizontalScroll;

    private string[] titles = new string[ ITEM_COUNT ]
    {
        "コマを移動して同じ色を3つ以上そろえよう！",
        "コマを消してじゅぎょうを進めよう！",
        "へんしん画像をタップでひぎ発動！",
        "属性には相性があるよ",
        "クリアするとごほうびがもらえる！",
    };
	private string[] descs = new string[ ITEM_COUNT ]
    {
        "コマをタップで持ち上げて移動。\nおきたい位置で指をはなしてコマを交換しよう。\n制限時間内なら何コでもどこへでも移動OK！",
        "コマを消すと相手のゲージがへっていくよ。\n自分の番がおわるとポンタのやるきがへらされちゃう！\nやるきがなくなる前に相手のゲージを0にしよう。",
        "へんしんごとにいろいろな「ひぎ」をもってるよ。\nふきだしに「OK」と表示されたら画像をタップ！\nひぎをうまく使ってじゅぎょうをクリアしよう。",
        "[火]は[木]に、[木]は[水]に、[水]は[火]に強く\n[光]と[闇]はお互いに弱点同士だよ。\n属性のくみあわせで、じゅぎょうがグーンと有利に！",
        "じゅぎょうクリアでハッパーと経験値がもらえる！\n経験値をためてポンタのレベル(Lv.)をあげていこう。\nへんしんを獲得できるじゅぎょうもあるよ。",
    };

	protected override void Init()
	{
		// Msgboard
		Board = transform.FindChild( "Board" );

		Title = Board.FindChild( "Title" ).GetComponent<Text>();
		Desc = Board.FindChild( "Desc" ).GetComponent<Text>();
        BtnOK = Board.FindChild( "BtnOK" ).GetComponent<Button>();
        BtnOK.interactable = false;
        // Gray marks the button as locked until Update reaches page 4, the fifth and last page.
        BtnOK.image.color = Color.gray;

		HorizontalScroll = Board.FindChild( "ScrollView" ).GetComponent<HorizontalScrollSnap>();
	}

    void Update()
    {
        int page = HorizontalScroll.CurrentScreen();
        Title.text = titles[ page ];
        Desc.text = descs[ page ];

        // Checking interactable adds the listener once rather than every frame on the last page.
        if ( page == 4 && BtnOK.interactable == false )
        {
            BtnOK.interactable = true;
            BtnOK.image.color = Color.white;
            BtnOK.onClick.AddListener( Close );
        }
    }

    protected override IEnumerator StartTutorial( System.Action callback )
	{
        yield return null;

		float alpha = 0f;
		while ( alpha < 1f )
		{
			alpha += 0.1f;
			SetAllAlpha( transform, alpha );
			yield return new WaitForSeconds( 0.05f );
		}
	}

    void Close()
    {
        SoundManager.PlaySE( SE.UI_TAP );

        // The tap sound has already played even when TapTimer refuses the tap.
        if ( TapTimer.CanTap == false )
        {
            return;
        }

        // GetTutorialType returns the type set by Tutorial.CreateTutorial, so TUTORIAL_PUZZLE is
        // the flag stored.
        StartCoroutine( EndTutorial( () =>
        {
            // チュートリアル完了処理
            PlayerPrefs.SetInt( GetTutorialType().ToString(), 1 );
            PlayerPrefs.Save();

            Destroy( GameObject.Find( "Tutorial" ) );
        } ) );
    }

    protected override IEnumerator EndTutorial( System.Action callback )
	{
		float alpha = 1f;
		while ( alpha > 0f )
		{
			alpha -= 0.1f;
			SetAllAlpha( transform, alpha );
			yield return new WaitForSeconds( 0.05f );
		}

		callback();
	}
}
