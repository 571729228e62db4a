/*
 * Shows the turns left before the skill is ready, as up to two digit sprites, or an OK image at
 * zero. SetUp, CountDown and TurnRecovery change Now and then redraw it through SetNum. CountDown
 * never takes Now below zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class PlayerSkillTurnCounter : MonoBehaviour
	{
		Sprite[] SpriteNumArray;
		
		Image[] TurnImgArray;
		Image ImgOk;

		/// <summary>
		/// x offsets for the two digits: image 0 holds the ones digit on the right and image 1 the
		/// tens digit on the left.
		/// </summary>
		const float Turn1Postion = 9f;
		const float Turn2Postion = -9f;

		private int Max { get; set; }
		public int Now { get; set; }

		void Awake()
		{
			SpriteNumArray = Resources.LoadAll<Sprite>( "Puzzle/Tps/puzzle_skill_turn" );
			TurnImgArray = new Image[2];
			TurnImgArray[0] = transform.FindChild( "TurnNum1" ).GetComponent<Image>();
			TurnImgArray[0].sprite = SpriteNumArray[0];
			TurnImgArray[1] = transform.FindChild( "TurnNum2" ).GetComponent<Image>();
			TurnImgArray[1].sprite = SpriteNumArray[0];
			ImgOk = transform.FindChild( "Ok" ).GetComponent<Image>();
			ImgOk.enabled = false;
		}

		public void SetUp( int max, int now )
		{
			Max = max;
			Now = now;
			SetNum( Now );
		}

		public void CountDown( int value )
		{
			Now -= value;
			Now = Mathf.Max( 0, Now );
			SetNum( Now );
		}

		public void TurnRecovery()
		{
			Now = Max;
			SetNum( Now );
		}


		void SetNum( int num )
		{
			var numStr = num.ToString();
			var len = numStr.Length;
			// Zero hides both digits and shows only the OK image.
			if( num == 0 ) {
				TurnImgArray[0].enabled = false;
				TurnImgArray[1].enabled = false;
				ImgOk.enabled = true;
				return;
			}
			ImgOk.enabled = false;
			if ( len <= 1 ) {
				TurnImgArray[0].enabled = true;
				TurnImgArray[0].rectTransform.anchoredPosition = Vector2.zero;
				// The sprite index equals the digit, so the turn sprites must be ordered 0 to 9.
				TurnImgArray[0].sprite = SpriteNumArray[num];
				TurnImgArray[1].enabled = false;
			} else {
				TurnImgArray[0].enabled = true;
				TurnImgArray[0].rectTransform.anchoredPosition = new Vector2( Turn1Postion, 0 );
				TurnImgArray[1].enabled = true;
				TurnImgArray[1].rectTransform.anchoredPosition = new Vector2( Turn2Postion, 0 );
				// Any value of three or more digits is shown as 99.
				if( len > TurnImgArray.Length ) {
					TurnImgArray[0].sprite = SpriteNumArray[9];
					TurnImgArray[1].sprite = SpriteNumArray[9];
				} else {
					int k = 0;
				    // Walks the digits from the last one. For 12, the '2' goes to image 0 at x 9
				    // and the '1' to image 1 at x -9.
				    for ( int i = len - 1; i >= 0; i-- ) {
				        var c = numStr[i];
				        int index = int.Parse( c.ToString() );
				        TurnImgArray[k].sprite = SpriteNumArray[index];
				        k++;
				    }
			    }
            }
		}

	}
}
