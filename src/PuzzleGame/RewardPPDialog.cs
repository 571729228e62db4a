/*
 * Shows a reward title and a count drawn as one or two digit sprites, with the close button bound
 * to the model's positiveClick. The digit sprites are loaded once into a static array shared by
 * every instance.
 */
namespace PuzzleGame
{
using UnityEngine;
using UnityEngine.UI;

public class RewardPPDialog : BaseDialog
{
    /// <summary>
    /// The code indexes this array by digit value, 0 to 9.
    /// </summary>
    static Sprite[] PointSprites;

    Text TextTitle;

    Image Num0;

    Image Num1;

    Button BtnClose;

    protected override void OnCreate()
    {
        TextTitle = transform.FindChild("Title").GetComponent<Text>();
        Num0 = transform.FindChild("Point").FindChild("Num0").GetComponent<Image>();
        Num1 = transform.FindChild("Point").FindChild("Num1").GetComponent<Image>();
        BtnClose = transform.FindChild("BtnClose").GetComponent<Button>();
        if (PointSprites == null)
        {
            PointSprites = Resources.LoadAll<Sprite>("Puzzle/Tps/puzzle_ralrilio_point");
        }
    }

    protected override void OnUpdate()
    {
        var model = Data as RewardPPDialogModel;
        if (model != null)
        {
            TextTitle.text = model.title;
            // A count of 7 hides Num0 and shows sprite 7 in Num1; a count of 35 shows sprites 3
            // and 5. For longer counts, only the first two characters are read.
            int digits = model.count.ToString().Length;
            if (digits < 2)
            {
                //小数店２桁なので1が出たときにはこちらになる
                Num0.gameObject.SetActive(false);
                Num1.sprite = PointSprites[model.count];
            }
            else
            {
                string str = model.count.ToString();
                Num0.sprite = PointSprites[int.Parse(str[0].ToString())];
                Num1.sprite = PointSprites[int.Parse(str[1].ToString())];
            }
            BtnClose.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                if (TapTimer.CanTap)
                {
                    model.positiveClick.Invoke();
                }
            });
        }
    }
}
}
