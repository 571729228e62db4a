/*
 * Downloads an image from WebPath at start and shows it on the Image, cut to Width by Height from
 * the texture's bottom-left with a centred pivot; on a download error it shows FaildSprite
 * instead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadImage : MonoBehaviour {

	[SerializeField]
	private Animator Progress = null;

    [SerializeField]
    private Sprite FaildSprite = null;

	[SerializeField]
	private int Width;
	[SerializeField]
	private int Height;
    [SerializeField]
    private string WebPath = null;

	IEnumerator Start () {
		var img = GetComponent<Image>();
		WWW www = new WWW(WebPath);
		while(!www.isDone) {
			yield return null;
		}

		Sprite sprite = FaildSprite;
		if(string.IsNullOrEmpty(www.error)) {
			var texture = www.texture;
			sprite = Sprite.Create(texture, new Rect(0, 0, Width, Height), new Vector2(0.5f, 0.5f));
		}
		www.Dispose();

		if(Progress) {
			// The flag is set when loading ends, whether it succeeded or failed.
			Progress.SetBool(SlideUi.IS_APPEARING, true);
		}
		img.sprite = sprite;
	}
}
