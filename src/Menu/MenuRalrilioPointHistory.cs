/*
 * Shows the user's point history. Awake finds the scroll Content parent, rebinds the back button
 * to play a tap sound and load the Menu scene, and keeps the front canvas for dialogs. Start
 * requests RALRILIO_LOG. On success the Create coroutine adds one instance of the content prefab
 * per entry, and on failure an error dialog is shown. An empty list shows a no-history dialog
 * instead of rows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using static Api;
using System.Collections.Generic;

namespace Menu
{
    public class MenuRalrilioPointHistory : MonoBehaviour
    {
        /// <summary>
        /// Row template; each instance must have TextYM and TextPt children, and TextPt's initial
        /// text serves as a format string.
        /// </summary>
        public GameObject content = null;

        /// <summary>
        /// ポイント履歴を生成する親オブジェクト
        /// </summary>
        private Transform ScrollParent = null;

        /// <summary>
        /// ダイアログを生成するCanvas
        /// </summary>
        private Transform DialogParent = null;

        private void Awake()
        {
            // 親
            ScrollParent = GameObject.Find("PointCanvas").transform
                .FindChild("PanelPointHistory")
                .transform.FindChild("Scroll View")
                .transform.FindChild("Viewport")
                .transform.FindChild("Content");

            // --- 戻るボタン ---
            Button btnBack = GameObject.Find("PanelBackWithTitle").transform
                .FindChild("ButtonBack").GetComponent<Button>();
            // Listeners already on the shared back button are removed, so a tap only plays the
            // sound and loads Menu.
            btnBack.onClick.RemoveAllListeners();
            btnBack.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                SceneManager.LoadScene("Menu");
            });

            DialogParent = GameObject.Find("CanvasBaseFront").transform;
        }

        private void Start()
        {
            // ポイントログ
            WebConnect webCon = WebConnect.Create(API.RALRILIO_LOG, WebConnect.Type.GET);
            webCon.success.AddListener(OnSuccess);
            webCon.error.AddListener(OnError);
            webCon.Request();
        }

        /// <summary>
        /// Rows are built from DataManager.mDataRalrilioLog, not from the data argument, so this
        /// relies on that log being filled before the handler runs.
        /// </summary>
        private void OnSuccess(string key, object data)
        {
            // 生成
            StartCoroutine(Create(DataManager.mDataRalrilioLog.response));
        }

        private void OnError(string key, WebConnect web)
        {
            DialogError.Show(Reque.GetErrorString(key, false), Reque.GetErrorCode(false, false).ToString(), false);
        }

        private IEnumerator Create(List<DataUserPointLogApply_Response> list)
        {
            if (list.Count > 0)
            {
                // Row building starts only after the current frame has finished rendering.
                yield return new WaitForEndOfFrame();

                list.ForEach((data) =>
                {
                    GameObject go = Instantiate(content);
                    // SetParent keeps the world transform by default, so scale and position are
                    // reset just below to fit the layout.
                    go.transform.SetParent(ScrollParent);
                    go.transform.localScale = Vector3.one;
                    go.transform.localPosition = Vector3.zero;

                    // 年月
                    Text textYM = go.transform.FindChild("TextYM").GetComponent<Text>();
                    textYM.text = data.date;

                    // ポイント数
                    Text textPt = go.transform.FindChild("TextPt").GetComponent<Text>();
                    // The prefab's text is the template, so "{0}pt" with point 120 gives "120pt";
                    // each row is a fresh instance, so the placeholder is still there.
                    textPt.text = string.Format(textPt.text, data.point);
                });
            }
            else
            {
                // Reached when the log has zero entries; no rows are created.
                OkDialog.ShowDialog(DialogParent, "ポイント履歴がありません", null);
            }
        }
    }
}
