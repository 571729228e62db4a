/*
 * Forced cache-clear dialog. OK closes it and, after closing, forces the DataManager version state
 * and reruns the app and master version check through DialogRequest.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

/*
 * 強制キャッシュッ削除ダイアログ
 */
namespace Title {
  public class CacheClear : MenuBase {

    private static CacheClear instance;

        void Awake() {
            base.Awake();
            instance = this;
            Button btn = transform.FindChild("ButtonOk").GetComponent<Button>();
            if (btn != null) {
                btn.onClick.AddListener(() => {
					AddFinishClose(() =>
					{
						DataManager.mDataCore.ForceVersionState();
                        DialogRequest.instance.VersionCheckAppMaster();
					}, true);
                    Close();
                });
            }
        }

        void Start() {
        }

        void Update() {

        }

        /// <summary>
        /// This depends on instance having been set in Awake, so it is null before any CacheClear
        /// awakes.
        /// </summary>
        public static void Show() {
            instance.gameObject.SetActive(true);
        }
    }
}
