/*
 * Fades the attached Image from its current alpha to zero, 0.1 every 0.025 seconds, then destroys
 * the object; alpha 1 takes ten steps, about 0.25 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using	System.Collections;

/// <summary>
/// フェードイメージ
/// </summary>
[RequireComponent(typeof(Image))]
public class FadeImage : MonoBehaviour
{
	private Image	sprite;

	void Awake()
	{
		sprite	=	GetComponent<Image>();
	}

	IEnumerator Start()
	{
		float	alpha	=	sprite.color.a;
		while( alpha > 0 )
		{
			alpha		-=	0.1f;
			// All three colour channels are 1, so the Image is drawn white.
			sprite.color	=	new Color( Color.white.a, Color.white.g, Color.white.b, alpha );
			yield return new WaitForSeconds( 0.025f );
		}
		Destroy(	gameObject );
	}
}
