/*
 * Dialog whose update button plays a tap sound and opens the app store; static Show activates the
 * object stored by Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogNewApp : MenuBase
{
    static GameObject instance;

    protected override void Awake()
    {

        base.Awake();
        instance = this.gameObject;

        var btn = transform.FindChild("ButtonUpdate").GetComponent<Button>();
        btn.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);
            AppStore.Open();
        });

    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void Show()
    {
        instance.SetActive(true);
    }
}
