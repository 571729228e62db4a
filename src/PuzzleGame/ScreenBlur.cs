/*
 * Fades the Blur image effect in and out in three steps 0.05 s apart. ON runs only while blur is
 * disabled, enabling it and raising blurSpread to 0.36 and iterations to 3. OFF runs only while it
 * is enabled, steps both back down and disables blur at the end.
 */
using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

namespace PuzzleGame
{
    /// <summary>
    /// 画面をぼかす・ぼかしを解除する
    /// </summary>
    [RequireComponent(typeof(Blur))]
    public class ScreenBlur : MonoSingleton<ScreenBlur>
    {
        Blur blur;

        void Awake()
        {
            blur = this.GetComponent<Blur>();
            blur.enabled = false;
        }

        //
        // On an effect
        //
        public void ON()
        {
            if (blur != null && !blur.enabled)
                StartCoroutine(BlurOn());
        }

        IEnumerator BlurOn()
        {
            blur.enabled = true;
            for (var i = 1; i <= 3; i++)
            {
                // Steps 1 to 3 give spread 0.12, 0.24 and 0.36 with iterations 1, 2 and 3.
                blur.blurSpread = 0.12f * i;
                blur.iterations = 1 * i;
                yield return new WaitForSeconds(0.05f);
            }
        }

        //
        // Off an effect
        //
        public void OFF()
        {
            if (blur != null && blur.enabled)
                StartCoroutine(BlurOff());
        }

        IEnumerator BlurOff()
        {
            for (var i = 1; i <= 3; i++)
            {
                // Relative steps: starting from 0.36 and 3, three passes bring both back to about
                // 0.
                blur.blurSpread -= 0.12f;
                blur.iterations -= 1;
                yield return new WaitForSeconds(0.05f);
            }
            blur.enabled = false;
        }

    }
}
