/*
 * Message-board tutorial: it fades all its graphics in over about half a second, types the message
 * one character at a time and then signals ready, and its outro fades them back out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TutorialCommon : TutrialBase
{
	private Transform Board;
    private Text TxtMsg;

	protected override void Init()
	{
		// Msgboard
		Board = transform.FindChild( "MsgBoard" );

		TxtMsg = Board.FindChild( "Text" ).GetComponent<Text>();
        TxtMsg.text = string.Empty;

        // Starting fully transparent keeps the board hidden until the fade-in.
        SetAllAlpha( transform, 0f );
    }

	protected override IEnumerator StartTutorial( System.Action callback )
	{
		float alpha = 0f;
		while ( alpha < 1f )
		{
			alpha += 0.1f;
			SetAllAlpha( transform, alpha );
			yield return new WaitForSeconds( 0.05f );
		}

		yield return StartCoroutine( StartText( TxtMsg, Msg ) );

		callback();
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
