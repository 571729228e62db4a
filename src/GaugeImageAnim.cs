/*
 * Keeps an integer value against a maximum and shows it as the fill amount of the Image on the
 * same object. SetUp sets the fill at once. UpdateGauge adds a delta, clamps the result into
 * 0..Max and tweens the fill with iTween over half a second. UpdateHandler redraws each step, and
 * CompleteHandler snaps to the final ratio and raises callBack with the new value. Max must be set
 * first, which SetUp does, because every fill divides by it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// ゲージの加算処理及び演出の処理を行うコンポーネント<br />
/// このコンポーネントはImageに追加する必要があります<br />
/// ※ControllerからMaxの値を設定して下さい
/// </summary>
[RequireComponent(typeof(UnityEngine.UI.Image))]
public class GaugeImageAnim : MonoBehaviour
{
    private Image gauge;
    /// <summary>
    /// Raised only from CompleteHandler with the clamped value; a tween cancelled by iTween.Stop in
    /// a later UpdateGauge call does not reach it.
    /// </summary>
    public AnimFinish callBack = new AnimFinish();

    public int Max { get; set; }
    public int Now { get; set; }
    private bool IsDown { get; set; }

    void Awake()
    {
        gauge = GetComponent<Image>();
    }

    /// <summary>
    /// ゲージを初期化する<br />
    /// Curretを設定しゲージを合わせる
    /// </summary>
    /// <param name="now"></param>
    public void SetUp(int max, int now)
    {
        Max = max;
        Now = now;
        
        if (now > 0)
        {
            // The float cast avoids integer division: Now 3 and Max 4 give 0.75, not 0.
            gauge.fillAmount = Now / (float)Max;
            IsDown = true;
        }
        else
        {
            gauge.fillAmount = 0;
            IsDown = false;
        }
    }

    /// <summary>
    /// ゲージを加算して補完アニメーションを行う
    /// 補完が終わったら onAnimationFinish を発行して結果を返す
    /// </summary>
    /// <param name="num"></param>
    public void UpdateGauge(int num)
    {
        // Stop if An animation is playing.
        iTween.Stop(base.gameObject);
        
        // 基本値
        int from = Now;

        // Add
        Now += num; //管理値を増減させる

        // 値の制御
        if (Now < 0) Now = 0;
        // Clamped into 0..Max: Max 100, Now 90 and num 30 give 100, so the tween runs from 90 to
        // 100 even if an earlier tween was still drawing below 90.
        Now = Mathf.Min(Max, Now);

        // 補完でゲージを動かす
        iTween.ValueTo(base.gameObject,
            iTween.Hash("from", from, "to", Now, "time", 0.5f, "onupdatetarget", this.gameObject, "onupdate", "UpdateHandler",
                "oncompletetarget", this.gameObject, "oncomplete", "CompleteHandler"));
    }

    private void UpdateHandler(int num)
    {
        float fillAmount = (float)num / (float)Max;
        gauge.fillAmount = fillAmount;
    }

    private void CompleteHandler()
    {
        float fillAmount = (float)Now / (float)Max;
        gauge.fillAmount = fillAmount;
        callBack.Invoke(Now);
    }

    [Serializable]
    public class AnimFinish : UnityEvent<int> { }
}
