/*
 * Plays the opening story: three cloud groups fade out in turn, then story lines are typed one
 * character at a time onto the message board. Each tap moves to the next line once the current
 * line is fully typed and TapTimer allows a tap. After the last line it sets the STORY pref and
 * fades to Home.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.UI;

public class Story : MonoBehaviour
{
    Transform UIRoot;
    Transform CloudGroup1;
    Transform CloudGroup2;
    Transform CloudGroup3;
    Button BtnTap;
    Text Msg;

    IEnumerator TextAnim;

    /// <summary>
    /// Shown from last element to first: TapCount starts at the array length, so indices 2, 1 and 0
    /// are shown in that order.
    /// </summary>
    readonly string[] storyWard =
    {
        "たくさんのへんしんを覚えて稽古して極めて、がっこういちのへんしん名人をめざしましょう！",
        "もっとスゴイ何かに化けるには、毎日がっこうに行ってじゅぎょうを受けて、いろいろな経験をして、キビシイ先生とのじゅぎょうを乗りこえて、成長していかなくてはいけません。",
        "ようこそポンタのがっこうへ！\nポンタはへんしんするのが大好き。新しいへんしんを覚えるために日々努力をしています。" ,
    };

    private void Awake()
    {
        UIRoot = GameObject.Find("UICanvas").transform;
        BtnTap = UIRoot.FindChild("Overlay").GetComponent<Button>();
        CloudGroup1 = BtnTap.transform.FindChild("CloudGroup1");
        CloudGroup2 = BtnTap.transform.FindChild("CloudGroup2");
        CloudGroup3 = BtnTap.transform.FindChild("CloudGroup3");
        // The overlay stays non-interactive until all three cloud groups are gone.
        BtnTap.interactable = false;
        Msg = UIRoot.FindChild("MsgBoard").FindChild("Text").GetComponent<Text>();
        Msg.text = string.Empty;
    }

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.5f);
        float alpha = 1;
        // Lowers alpha by 0.1 on each 0.01 s wait, about ten steps per group.
        while(alpha > 0)
        {
            alpha -= 0.1f;
            SetAllAlpha(CloudGroup1, alpha);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        alpha = 1;
        while(alpha > 0)
        {
            alpha -= 0.1f;
            SetAllAlpha(CloudGroup2, alpha);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        alpha = 1;
        while(alpha > 0)
        {
            alpha -= 0.1f;
            SetAllAlpha(CloudGroup3, alpha);
            yield return new WaitForSeconds(0.01f);
        }
        yield return new WaitForSeconds(0.5f);
        // TapCount holds the lines still to show, and index TapCount-1 is the one on screen.
        TapCount = storyWard.Length;
        BtnTap.interactable = true;
        BtnTap.onClick.AddListener(OnClick);
        TextAnim = StartText(Msg, storyWard[TapCount - 1]);
        TextAnimFinished = false;
        StartCoroutine(TextAnim);
    }

    int TapCount
    {
        get;
        set;
    }

    private void OnClick()
    {
        // Taps made while a line is still typing are ignored.
        if(TapTimer.CanTap && TextAnimFinished)
        {
            TapCount--;
            // TapCount reaches 0 on the tap after element 0, the last line shown.
            if(TapCount == 0)
            {
                // DialogDownloading reads this pref to load Home instead of Story.
                PlayerPrefs.SetInt("STORY", 1);
                PlayerPrefs.Save();
                FadeCamera.LoadLevel("Home", 0.5f);
            }
            else
            {
                // Stops the previous typing coroutine before a new one writes to Msg.
                StopCoroutine(TextAnim);
                TextAnimFinished = false;
                TextAnim = StartText(Msg, storyWard[TapCount - 1]);
                StartCoroutine(TextAnim);
            }
        }
    }

    private bool TextAnimFinished
    {
        get;
        set;
    }
    private IEnumerator StartText(Text txt, string msg)
    {
        txt.text = string.Empty;
        // Appends one character per 0.01 s wait; TextAnimFinished is set only after the whole line
        // is written.
        for(int i=0;i<msg.Length;i++)
        {
            txt.text += msg[i];
            yield return new WaitForSeconds(0.01f);
        }
        TextAnimFinished = true;
    }

    void SetAllAlpha(Transform parent, float alpha)
    {
        for(int i=0;i<parent.childCount;i++)
        {
            var child = parent.GetChild(i);
            // Children with ScreenFadeCancel keep their look, but their own children are still
            // visited.
            if(child.GetComponent<ScreenFadeCancel>() == null)
            {
                var img = child.GetComponent<Image>();
                if(img != null)
                {
                    img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
                    // The scale is the Story object's scale plus alpha, so images shrink as they
                    // fade; a base scale of 1 and alpha 0.5 give 1.5.
                    img.transform.localScale = new Vector3(transform.localScale.x + alpha, transform.localScale.y + alpha, 1);
                }
            }
            SetAllAlpha(child, alpha);
        }
    }
}
