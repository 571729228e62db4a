/*
 * Drives the player's skill icon button. SetUp fills in the frame, icon and turn counter from
 * PlayerStatusData, and CountDown starts pulsing the icon once the counter reaches zero. If a
 * press is held past DescTime, the skill description is shown and the skill does not fire. A short
 * tap fires the skill only when it is ready, unsealed and allowed by PuzzleManager. The tap plays
 * SkillStartAnim, whose callback runs Skill to refill the counter and start the skill in
 * PuzzleManager. canSkill stays false from the tap until one frame after StartSkill, so a second
 * tap in that window does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;


namespace PuzzleGame
{
	public class PlayerSkillTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[SerializeField]
		RectTransform SkillDesc;

		Image Icon;

		Image Frame;

		Button BtnIcon;

		PlayerSkillTurnCounter TurnCounter;

		Sprite[] SpriteFrameArray;

		SkillStartAnim StartAnim;

		/// <summary>
		/// Seconds the pointer has been held; OnPointerUp resets it to 0.
		/// </summary>
		float Timer;

		/// <summary>
		/// Cleared by a successful tap and by SealedSkill. Set again by ReleaseSealed, or one frame
		/// after Skill starts the skill.
		/// </summary>
		bool canSkill = true;

		const float DescTime = 0.5f;

		private PlayerStatusData Data { get; set; }
		private bool TouchDown { get; set; }
		private bool ShowDesc { get; set; }

		void Awake()
		{
			Frame = GetComponent<Image>();
			Icon = transform.FindChild( "Icon" ).GetComponent<Image>();
			BtnIcon = GetComponent<Button>();
			TurnCounter = transform.FindChild( "SkillTurnCounter" ).GetComponent<PlayerSkillTurnCounter>();
			SpriteFrameArray = Resources.LoadAll<Sprite>( "Puzzle/Tps/icon_frames" );
			StartAnim = transform.FindChild( "SkillStart" ).GetComponent<SkillStartAnim>();
			// StartAnim invokes this when its StopAnimation runs, so the skill starts only after
			// the start animation is stopped.
			StartAnim.callback.AddListener( () => {
				StartCoroutine( Skill() );
			} );
			
			SkillDesc.gameObject.SetActive( false );
		}

		void Update()
		{
			if ( TouchDown ) {
				Timer += Time.deltaTime;
			}
			// SetUp must have set Data before a hold passes 0.5 s. While nothing is held, Timer is
			// 0 and the description stays hidden.
			if ( Timer > DescTime ) {
				SkillDesc.gameObject.SetActive( true );
				var Text = SkillDesc.GetComponentInChildren<Text>();
				Text.text = Data.skill.description;
				ShowDesc =  true;
			} else {
				SkillDesc.gameObject.SetActive( false );
            }
		}

		public void SetUp( PlayerStatusData data )
		{
			Data = data;
			// The attribute's enum value is used as the index into the loaded frame sprites.
			Frame.sprite = SpriteFrameArray[(int)data.attr];
			TurnCounter.SetUp( data.skillTurnMax, data.skillTurn );
			// A counter that is already at 0 starts the ready pulse straight away.
			if ( TurnCounter.Now == 0 ) {
				IconAnimation();
			}
			Icon.sprite = DLImage.GetSprite( HenshinMaster.GetIconPath( data.henshinId), 110, 110 );
		}

		public void CountDown( int value )
		{
			TurnCounter.CountDown( value );
			if ( TurnCounter.Now == 0 ) {
				SoundManager.PlaySE( SE.PUZZLE_SKILL_OK );
				IconAnimation();
			}
		}

		public void SealedSkill()
		{
			canSkill = false;
			BtnIcon.enabled = false;
		}
		public void ReleaseSealed()
		{
			canSkill = true;
			BtnIcon.enabled = true;
		}

		public void TurnRecovery()
		{
			TurnCounter.TurnRecovery();
		}

		void IconAnimation()
		{
			// Scales up to 1.15 and back every 0.3 s with no end; OnPointerUp stops it when the
			// skill fires.
			var hash = iTween.Hash( "x", 1.15f, "y", 1.15f, "islocal", true, "time", 0.3f, "looptype", iTween.LoopType.pingPong );
			iTween.ScaleTo( this.gameObject, hash );
        }

		IEnumerator Skill()
		{
			// Refills only the on-screen counter; PlayerStatusData.skillTurn is left as it is.
			TurnCounter.TurnRecovery();
			MonoSingleton<PuzzleManager>.Instance.StartSkill();
			yield return null;
			canSkill = true;
		}

		public void OnPointerDown( PointerEventData eventData )
		{
			TouchDown = true;
		}

		public void OnPointerUp( PointerEventData eventData )
		{
			TouchDown = false;
			Timer = 0;
			// A release that showed the description never fires the skill, whatever the other
			// conditions are.
			if ( !ShowDesc ) {
				if ( !MonoSingleton<PuzzleManager>.Instance.CanTouch ) {
					return;
				}

				if ( !MonoSingleton<PuzzleManager>.Instance.CanSkill ) {
					return;
				}

				if ( TurnCounter.Now == 0 && canSkill && TapTimer.CanTap && !MonoSingleton<PuzzleManager>.Instance.IsGameEnd) {
					// Blocks puzzle touches and this button before the start animation plays, so
					// the skill cannot be started a second time from here.
					MonoSingleton<PuzzleManager>.Instance.CanTouch = false;
					canSkill = false;
					iTween.Stop( this.gameObject );
					this.gameObject.transform.localScale = Vector3.one;
					StartAnim.StartAnimation();
				}
			}
			
			ShowDesc = false;
		}
	}

}
