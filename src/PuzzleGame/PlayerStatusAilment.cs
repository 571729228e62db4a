/*
 * Shows up to three status icons for the player, one slot each for buffs, debuffs and a skill
 * seal. It polls PlayerStatus.StatusData every frame to decide which icons to show. An icon scales
 * in from double size when its condition becomes true, and scales back out to double size and
 * hides when the condition turns false. Whether an icon counts as shown is tracked only through
 * its GameObject's active flag.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class PlayerStatusAilment : MonoBehaviour
	{
		Image ImgStatus01;
		Image ImgStatus02;
		Image ImgStatus03;

		const string BUFF = "Buff";
		const string DEBUFF = "DeBuff";
		const string SEALED = "Sealed";

		public PlayerStatus Status { get; set; }

		void Awake()
		{
			ImgStatus01 = transform.FindChild( "StatusIcon01" ).GetComponent<Image>();
			ImgStatus01.color = Color.clear;
			// Dividing by 0.5 gives scale 2, the size ScaleIn shrinks from and ScaleOut returns
			// to.
			ImgStatus01.transform.localScale = Vector3.one / 0.5f;
			ImgStatus02 = transform.FindChild( "StatusIcon02" ).GetComponent<Image>();
			ImgStatus02.color = Color.clear;
			ImgStatus02.transform.localScale = Vector3.one / 0.5f;
			ImgStatus03 = transform.FindChild( "StatusIcon03" ).GetComponent<Image>();
			ImgStatus03.color = Color.clear;
			ImgStatus03.transform.localScale = Vector3.one / 0.5f;

			ImgStatus01.gameObject.SetActive( false );
			ImgStatus02.gameObject.SetActive( false );
			ImgStatus03.gameObject.SetActive( false );
		}
		

		void Update()
		{
			// All icons stay hidden until PlayerStatus has assigned itself and run SetUp.
			if ( Status == null || Status.StatusData == null ) {
				ImgStatus01.gameObject.SetActive( false );
				ImgStatus02.gameObject.SetActive( false );
				ImgStatus03.gameObject.SetActive( false );
				return;
			}

			if( Status.StatusData.buff != null && Status.StatusData.buff.Count > 0 ) {
				// Only the frame in which the icon turns on starts the tween; later frames leave
				// it alone.
				if( !ImgStatus01.gameObject.activeSelf ) {
					ImgStatus01.gameObject.SetActive( true );
					ImgStatus01.color = Color.white;
					ImgStatus01.sprite = PuzzleResourceManager.Instance.GetParamsTex( 2 );
					ScaleIn( ImgStatus01 );
				}
			} else {
				if( ImgStatus01.gameObject.activeSelf ) {
					ScaleOut( ImgStatus01 );
				}
			}
			if ( Status.StatusData.debuff != null && Status.StatusData.debuff.Count > 0 ) {
				if( !ImgStatus02.gameObject.activeSelf ) {
					ImgStatus02.gameObject.SetActive( true );
					ImgStatus02.color = Color.white;
					ImgStatus02.sprite = PuzzleResourceManager.Instance.GetParamsTex( 1 );
					ScaleIn( ImgStatus02 );
				}
			} else {
				if( ImgStatus02.gameObject.activeSelf ) {
					ScaleOut( ImgStatus02 );
				}
			}
			if ( Status.StatusData.sealedSkillTurn > 0 ) {
				if( !ImgStatus03.gameObject.activeSelf ) {
					ImgStatus03.gameObject.SetActive( true );
					ImgStatus03.color = Color.white;

					ImgStatus03.sprite = PuzzleResourceManager.Instance.GetParamsTex( 0 );
					ScaleIn( ImgStatus03 );
				}
			} else {
				if( ImgStatus03.gameObject.activeSelf ) {
					ScaleOut( ImgStatus03 );
				}
			}
		}

		void ScaleIn( Image img )
		{
			// Shrinks to normal size in 0.5 s from whatever scale the icon has now.
			var hash = iTween.Hash( "x", 1.0f, "y", 1.0f, "z", 1.0f, "time", 0.5f, "islocal", true );
			iTween.ScaleTo( img.gameObject, hash );
		}

		void ScaleOut( Image img )
		{
			// Grows back to the starting scale 2. The callback runs when the tween completes; it
			// clears and hides the icon, so the next ScaleIn starts fresh.
			System.Action<object> onComplete = ( obj ) => {
				var icon = obj as Image;
				icon.sprite = null;
				icon.color = Color.clear;
				icon.gameObject.SetActive(false);
			};
			var hash = iTween.Hash( "x", 2.0f, "y", 2.0f, "z", 2.0f, "time", 0.5f, "islocal", true, "oncompleteparams", img, "oncomplete", onComplete );
			iTween.ScaleTo( img.gameObject, hash );
		}
	}
}
