/*
 * Drives the option panel. Awake finds the BGM, SE, LobiSlider and push sliders under OptionPanel,
 * seeds each from its current setting and wires a change handler. Volume changes go straight into
 * SoundManager's volume settings and are saved on every move. The LobiSlider value goes to
 * LobiRecHelper.SetRec, and Update swaps that slider for a disabled image whenever
 * LobiRecHelper.IsSupported is false. A push change is posted to the server when TapTimer allows
 * it, and only OnSuccess writes the returned value to PlayerPrefs and shows a confirmation dialog.
 */
using static Api;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    /// <summary>
    /// <remarks>メニュー系はScene構成.
    /// 設定画面コントローラ.
    /// </remarks>
    /// </summary>
    public class MenuOption : MonoBehaviour
    {
        private const string LOBI_ENABLE = "lobi_enable";
        /// <summary>
        /// PlayerPrefs key for the push flag, stored as a float; Awake reads it and OnSuccess
        /// writes it.
        /// </summary>
        private const string PUSH_ENABLE = "push_enable";

        // プッシュ設定値
        private int pushValue = 0;

        // LOBI設定値
        private int lobiValue = 0;

        /// <summary>
        /// LOBIスライダ.
        /// </summary>
        private Slider LobiSlider = null;

        /// <summary>
        /// LOBI(録画不可)画像.
        /// </summary>
        private Image LobiSliderDisable = null;

        private void Awake()
        {
            var panelOption = GameObject.Find("OptionPanel").transform;

            // BGMスライダ
            var panelBgmSlider = panelOption.FindChild("PanelBgm").FindChild("SliderBgm").GetComponent<Slider>();
            panelBgmSlider.value = SoundManager.Instance.Volume.bgmVolume;
            panelBgmSlider.onValueChanged.AddListener(OnChangeBGM);

            // SEスライダ
            var panelSeSlider = panelOption.FindChild("PanelSe").FindChild("SliderSe").GetComponent<Slider>();
            panelSeSlider.value = SoundManager.Instance.Volume.seVolume;
            panelSeSlider.onValueChanged.AddListener(OnChangeSE);

            // LOBIスライダ
            LobiSlider = panelOption.FindChild("SliderLobi").GetComponent<Slider>();
            // The slider only ever starts at 1 or 0, following LobiRecHelper.IsRec.
            LobiSlider.value = LobiRecHelper.IsRec ? 1f : 0f;
            LobiSlider.onValueChanged.AddListener(OnChangeLobi);

            // CeilToInt turns a slider value into a flag: 0 stays 0, and 0.3 becomes 1.
            lobiValue = Mathf.CeilToInt(LobiSlider.value);

            LobiSliderDisable = panelOption.FindChild("SliderLobiDisable").GetComponent<Image>();

            // プッシュスライダ
            var sliderPush = panelOption.FindChild("SliderPush").GetComponent<Slider>();
            // With no saved value the default is 1, so push shows as on.
            sliderPush.value = PlayerPrefs.GetFloat(PUSH_ENABLE, 1f);
            sliderPush.onValueChanged.AddListener(OnChangePush);

            pushValue = Mathf.CeilToInt(sliderPush.value);
        }

        private void Start()
        {
            Reque.Init();
            ComUtil.SetSceneOnBackButton(SceneType.Menu);
        }

        /// <summary>
        /// Checked every frame, so the toggle and the disabled image follow IsSupported if it
        /// changes while the panel is open.
        /// </summary>
        private void Update()
        {
            // lobi録画可能ユーザか?
            if (LobiRecHelper.IsSupported)
            {
                LobiSlider.gameObject.SetActive(true);
                LobiSliderDisable.gameObject.SetActive(false);
            }
            else
            {
                LobiSlider.gameObject.SetActive(false);
                LobiSliderDisable.gameObject.SetActive(true);
            }
        }

        //
        // BGM設定処理
        //
        private void OnChangeBGM(float value)
        {
            // Every slider move is saved immediately; there is no separate confirm step.
            SoundManager.Instance.Volume.bgmVolume = value;

            // 保存
            SoundManager.Instance.Volume.Save();
        }

        //
        // SE設定処理
        //
        private void OnChangeSE(float value)
        {
            SoundManager.Instance.Volume.seVolume = value;

            // 保存
            SoundManager.Instance.Volume.Save();
        }

        //
        // LOBI設定処理
        //
        private void OnChangeLobi(float value)
        {
            SoundManager.PlaySE(SE.UI_TAP);

            lobiValue = Mathf.CeilToInt(value);
            LobiRecHelper.SetRec(lobiValue);
        }

        //
        // プッシュ設定処理
        //
        private void OnChangePush(float value)
        {
            SoundManager.PlaySE(SE.UI_TAP);

            // ダブルタップ防止
            if (TapTimer.CanTap)
            {
                // 保持
                pushValue = Mathf.CeilToInt(value);

                // プッシュ設定はサーバ保存.成功時にスライダの値をセットする.
                var webCon = WebConnect.Create(API.OPTION_SET, WebConnect.Type.POST);

                // 成功
                webCon.success.AddListener(OnSuccess);

                // 失敗
                webCon.error.AddListener(OnError);

                // POST送信文字列
                webCon.Data = pushValue.ToString();

                // バウンダリマップ作成
                webCon.AddParam("notify_flag", pushValue);

                // The flag goes out both as the raw Data string and as the notify_flag param. The
                // reply comes back through OnSuccess or OnError, and PlayerPrefs stays unchanged
                // until then.
                webCon.Request();
            }
        }

        /// <summary>
        /// The stored value comes from the server's reply, not from the slider; int.Parse throws if
        /// that reply is not an integer string.
        /// </summary>
        private void OnSuccess(string key, object data)
        {
            // 設定の反映
            var val = int.Parse(data.ToString());
            PlayerPrefs.SetFloat(PUSH_ENABLE, val);
            PlayerPrefs.Save();

            var canvas = GameObject.Find("CanvasBaseFront").transform;

            OkDialog.ShowDialog(canvas, "プッシュ通知の設定を変更しました", null);
        }

        /// <summary>
        /// Only shows an error dialog, so the saved push setting keeps its old value.
        /// </summary>
        private void OnError(string key, WebConnect web)
        {
            DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false).ToString(), false);
        }
    }
}
