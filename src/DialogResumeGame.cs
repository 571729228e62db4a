/*
 * Resume dialog that stores its own GameObject in a static field during Awake, so the static Show
 * can reactivate it later.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogResumeGame : MenuBase {

    private static GameObject go;

    void Awake() {
        base.Awake();
        go = this.gameObject;

        Button btnOk = transform.FindChild("ButtonResume").GetComponent<Button>();
        btnOk.onClick.AddListener(() => { });
    }
    void Start() {
    }

    void Update() {

    }

    public static void Show() {
        go.SetActive(true);
    }
}
