/*
 * Shared base for tutorial prefabs, implementing ITutorial for Tutorial. It holds the type and
 * text handed over after instantiation, wraps the subclass StartTutorial and EndTutorial
 * coroutines in PlayStart and PlayEnd, and offers a typewriter text helper and a recursive alpha
 * helper.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// チュートリアルのベース
/// </summary>
public abstract class TutrialBase : MonoBehaviour, ITutorial
{
	protected Tutorial.TutorialType Type { get; set; }
	protected string Msg { get; set; }

	void Awake()
	{
		// Awake runs during Instantiate, so the lookups in a subclass Init exist before Tutorial
		// calls SetText and PlayStart.
		Init();
	}

	protected virtual void Init() { }

	/// <summary>
	/// 表示するテキストを設定
	/// </summary>
	public void SetText( string text )
	{
		Msg = text;
	}

	/// <summary>
	/// チュートリアル開始時
	/// </summary>
	public IEnumerator PlayStart( System.Action callback )
    {
        // The inner coroutine runs on this component, and PlayStart finishes only when it does.
        yield return StartCoroutine( StartTutorial( callback ) );
    }

	/// <summary>
	/// チュートリアル終了時
	/// </summary>
	public IEnumerator PlayEnd( System.Action callback )
	{
		yield return StartCoroutine( EndTutorial( callback ) );
    }

	protected virtual IEnumerator StartTutorial( System.Action callback ) { yield break; }
	protected virtual IEnumerator EndTutorial( System.Action callback ) { yield break; }

	protected IEnumerator StartText( Text txt, string msg )
	{
		txt.text = string.Empty;

		// One character every 0.01 seconds, so a 100-character message takes at least a second; a
		// null message throws here.
		for ( int i = 0; i < msg.Length; i++ )
		{
			txt.text += msg[ i ];
			yield return new WaitForSeconds( 0.01f );
		}
	}

	/// <summary>
	/// チュートリアルのゲームオブジェクトを取得
	/// </summary>
	public GameObject GetGameObject()
	{
		return this.gameObject;
	}

	public void SetTutorialType( Tutorial.TutorialType type )
	{
		Type = type;
	}

	/// <summary>
	/// チュートリアルのタイプを取得
	/// </summary>
	public Tutorial.TutorialType GetTutorialType()
	{
		return Type;
	}

	protected void SetAllAlpha( Transform parent, float alpha )
	{
		for ( int i = 0; i < parent.childCount; i++ )
		{
			Transform child = parent.GetChild( i );

			// Tutorial.ScreenOverlayは例外なので
			ScreenFadeCancel fade = child.GetComponent<ScreenFadeCancel>();
			// Objects holding ScreenFadeCancel keep their colours, yet the recursion below still
			// fades their children.
			if ( fade == null )
			{
				Image img = child.GetComponent<Image>();
				if ( img != null )
				{
					// Only alpha changes; red, green and blue are copied from the current colour.
					img.color = new Color( img.color.r, img.color.g, img.color.b, alpha );
				}

				Text text = child.GetComponent<Text>();
				if ( text != null )
				{
					text.color = new Color( text.color.r, text.color.g, text.color.b, alpha );
				}

				SpriteRenderer sprite = child.GetComponent<SpriteRenderer>();
				if ( sprite != null )
				{
					sprite.color = new Color( sprite.color.r, sprite.color.g, sprite.color.b, alpha );
				}
			}

			SetAllAlpha( child, alpha );
		}
	}
}
