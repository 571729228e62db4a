/*
 * Consent screen that wires four buttons found by name. Terms opens the terms dialog under a blur,
 * which the close callback removes. Yes and No activate PanelYes or PanelNo under CanvasBaseFront.
 * Takeover opens the data takeover input dialog. Each button plays the tap sound first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Title {
  public class Agree : MonoBehaviour {

    private Transform DialogParent;

		private void Awake() {
      // DialogParent is cached once here, while the other handlers look CanvasBaseFront up again
      // at click time.
      DialogParent = GameObject.Find("CanvasBaseFront").transform;

			Button btn = GameObject.Find("ButtonTerm").GetComponent<Button>();
      btn.onClick.AddListener(() => {
          SoundManager.PlaySE(SE.UI_TAP);
          ComUtil.SetBlur(true);
          TermDialog.ShowDialog(DialogParent, () => {
            ComUtil.SetBlur(false);
          });
      });

			btn = GameObject.Find("ButtonYes").GetComponent<Button>();
			btn.onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
                // FindChild on the transform can reach an inactive child, which GameObject.Find
                // cannot.
                GameObject go = GameObject.Find("CanvasBaseFront").transform.FindChild("PanelYes").gameObject;
                go.SetActive(true);				
			});

			btn = GameObject.Find("ButtonNo").GetComponent<Button>();
            btn.onClick.AddListener(() => {
                SoundManager.PlaySE(SE.UI_TAP);
                GameObject go = GameObject.Find("CanvasBaseFront").transform.FindChild("PanelNo").gameObject;
                go.SetActive(true);
            });

            btn = GameObject.Find("ButtonTakeover").GetComponent<Button>();
            btn.onClick.AddListener(() => {
                SoundManager.PlaySE(SE.UI_TAP);
                // データ引継ぎ
                Transform transDialogParent = GameObject.Find("CanvasBaseFront").transform;
                DataTakeOverInputDialog.ShowDialog(transDialogParent);
            });
        }

    void Start() {
    }

    void Update() {
        }
  }
}
