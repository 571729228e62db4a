/*
 * Maintenance dialog that fills its title and message from DataManager.mDataError whenever it is
 * shown; its end button plays a tap sound and quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogMaint : MenuBase
{
    static GameObject instance;

    protected override void Awake()
    {
        base.Awake();

        // Stored statically so Show can activate the dialog without holding a reference.
        instance = this.gameObject;
        var btn = transform.FindChild("ButtonEnd").GetComponent<UnityEngine.UI.Button>();
        btn.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);
            Application.Quit();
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

    void OnEnable()
    {
        base.OnEnable();



        // Filled on every enable, so the text matches the error data present at that moment.
        instance.transform.FindChild("TextTitle").GetComponent<Text>().text = DataManager.mDataError.response.title;
        instance.transform.FindChild("TextMaint").GetComponent<Text>().text = DataManager.mDataError.response.message;
    }

    public static void Show()
    {
        instance.SetActive(true);
    }
}
