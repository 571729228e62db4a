/*
 * Tracks a skill's turn count, with a background and a number that are shown only while turns
 * remain. UpdateTurn adds its argument, so a negative value counts down, and clamps the result at
 * 0. It raises skillActive whenever the result is 0, including on repeated calls at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace PuzzleGame
{
	public class SkillTurn : MonoBehaviour
	{
		Image bgImage;
		Text turnText;

		public SkillActive skillActive = new SkillActive();

		public int TurnMax { get; set; }
		public int TurnNow { get; set; }

		void Awake()
		{
			bgImage = GetComponent<Image>();
			turnText = transform.FindChild( "Text" ).GetComponent<Text>();
		}

		public void SetUp( int turn )
		{
			TurnMax = turn;
			TurnNow = turn;
		}

		[System.Serializable]
		public class SkillActive : UnityEvent {}
		
		public void UpdateTurn( int turn )
		{
			TurnNow += turn;
			TurnNow = Mathf.Max( 0, TurnNow );
			if ( TurnNow == 0 ) {
				skillActive.Invoke();
			}
		}

		public void TurnRecovery()
		{
			TurnNow = TurnMax;
		}

		void Update()
		{
			// Redrawn every frame from TurnNow, so setting TurnNow directly also updates the
			// display.
			bgImage.enabled = (TurnNow > 0);
			turnText.enabled = (TurnNow > 0);
			if ( turnText.enabled ) {
				turnText.text = TurnNow.ToString();
			}
		}
	}



}
