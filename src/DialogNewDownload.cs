using UnityEngine;
using UnityEngine.UI;

public class DialogNewDownload : MenuBase
{
    static GameObject go;
    protected override void Awake()
    {

        base.Awake(); go = this.gameObject;
        // Closing this prompt always starts the download dialog.
        OnFinishClose += () => DialogDownloading.Show();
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
        go.SetActive(true);
    }
}
