/*
 * Self-contained terms dialog. ShowDialog loads the prefab from Resources, places it on a modal
 * background under the given parent and runs Show on it. Closing runs the scale-out, then the
 * stored callback, then destroys the dialog.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TermDialog : BaseDialog 
{
	private Button BtnClose;
	private Scrollbar Scroll;
	/// <summary>
	/// Optional action run after the close animation; a null value is skipped.
	/// </summary>
	private System.Action callback;
	public TermDialog(){}

    public static void ShowDialog( Transform parent, System.Action callback = null )
    {
        var obj = Instantiate(Resources.Load("Dialog/TermDialog") as GameObject);
        // Local and anchored positions are zeroed and scale is set to one, so the dialog sits at
        // the modal background's origin.
        obj.transform.SetParent(BaseDialog.CreateModalBg(parent));
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        var dialog = obj.GetComponent<TermDialog>();
        dialog.callback = callback;

        // The coroutine runs on the new dialog itself, so it belongs to that object.
        dialog.StartCoroutine(dialog.Show());
    }

    protected override void OnCreate()
    {
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
        Scroll = transform.FindChild("ScrollView").FindChild("Scrollbar").GetComponent<Scrollbar>();
        Scroll.value = 1f;
    }
    protected override void OnUpdate()
    {
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() =>
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                StartCoroutine(Dismiss());
            }
        });
    }

    protected override IEnumerator ShowExec()
    {
        SoundManager.PlaySE(SE.UI_POPUP_OPEN);
        yield return StartCoroutine(StartAnimation("ScaleIn"));
    }

    protected override IEnumerator SleepExec()
    {
        SoundManager.PlaySE(SE.UI_POPUP_CLOSE);
        yield return StartCoroutine(StartAnimation("ScaleOut")); 
    }

    protected override IEnumerator DismissExec()
    {
        // SleepExec is started by name on this component and awaited, so the callback runs only
        // after the scale-out ends, and the dialog is destroyed last.
        yield return StartCoroutine("SleepExec");
        if(callback != null)callback();
        DestroyDialog();
    }
}
