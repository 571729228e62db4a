/*
 * Shows a progress dialog while image files for changed data sets are downloaded and saved, then
 * moves on to the next scene. Show activates the dialog, and OnEnable resets the bar. Request then
 * collects the unique image paths from the change, enemy and quest data whose version checks are
 * set, and starts one Reque request per path. Each finished request reaches OnRequestFinished,
 * which writes the bytes under persistentDataPath and raises DLCount. Update turns
 * DLCount/DLMaxCount into a rate and tweens the bar toward it, and the tween that reaches the full
 * rate closes the dialog and loads Story or Home. A failed request or write closes it, shows an
 * error and returns to Title.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DialogDownloading : MenuBase
{
    /// <summary>
    /// Set by Awake; the static Show and the failure path in OnRequestFinished both reach the
    /// dialog through it.
    /// </summary>
    public static DialogDownloading instance;
    /// <summary>
    /// Set once Request has started the downloads; until then Update does nothing.
    /// </summary>
    private bool DLStart = false;
    /// <summary>
    /// Set by Update when a rise reaches the full count, and read by the tween's completion to
    /// close the dialog and change scene. Reset on each enable.
    /// </summary>
    private bool DLEnd = false;
    /// <summary>
    /// Number of unique paths requested; progress is DLCount over this.
    /// </summary>
    private int DLMaxCount;
    private int DLCount;
    /// <summary>
    /// When true, the finished dialog closes without loading a scene.
    /// </summary>
    public static bool NotMove = false;

    private UnityEngine.UI.Image ImgProgress;
    private UnityEngine.UI.Text TxtProgress;

    /// <summary>
    /// Rate the bar was last tweened to, used as the start point of the next tween.
    /// </summary>
    float prevRate = 0f;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
       
        // Looks up the bar image and the percentage text under PanelBar once, for OnEnable and the
        // tweens.
        var pan = this.transform.FindChild("PanelBar");
        ImgProgress = pan.FindChild("ImageDownLoadBar").GetComponent<UnityEngine.UI.Image>();
        TxtProgress = pan.FindChild("TextProgress").GetComponent<UnityEngine.UI.Text>();
    }

 
    void OnEnable()
    {
        base.OnEnable();
        // Resets the bar, the text, prevRate and DLEnd each time the dialog is shown; DLStart is
        // left as it was.
        ImgProgress.fillAmount = 0;
        TxtProgress.text = string.Format("{0}%", 0);
        prevRate = 0f;
        DLEnd = false;
    }

    void Request()
    {
        // Maps each image path to its request parameters, a single "img" entry holding the path.
        var dict = new Dictionary<string, Dictionary<string, string>>();
        if ( DataManager.mDataCore.version_change_check )
        {
            // Groups on the (illust, thumb) pair, so repeated pairs collapse, and both paths of
            // each pair are then added.
            var changeList = (from data in DataManager.mDataChange.response
                              group data by new { data.illust_path, data.thumbnail_path } into g
                              select new { illust = g.Key.illust_path, thumb = g.Key.thumbnail_path }).ToList();

            // Keyed by path, so a path appearing as both a thumb and an illust, or in two sets, is
            // requested once.
            changeList.ForEach(path => dict[path.thumb] = new Dictionary<string, string> { { "img", path.thumb } });
            changeList.ForEach(path => dict[path.illust] = new Dictionary<string, string> { { "img", path.illust } });
        }
        if ( DataManager.mDataCore.version_enemy_check )
        {
            var enemyPaths = (from data in DataManager.mDataEnemy.response
                              group data by new { data.path } into g
                              select new { illust = g.Key.path }).ToList();

            enemyPaths.ForEach(path => dict[path.illust] = new Dictionary<string, string> { { "img", path.illust } });
        }
        if ( DataManager.mDataCore.version_quest_check )
        {
            var quests = new List<DataQuest_Response_Quests>();
            // Flattens the quests of every quest set into one list before grouping by background
            // path.
            DataManager.mDataQuest.response.ForEach(quest => quests.AddRange(quest.quests));

            var questPaths = (from data in quests
                              group data by data.background_path into g
                              select new { illust = g.Key }).ToList();

            questPaths.ForEach(path => dict[path.illust] = new Dictionary<string, string> { { "img", path.illust } });
        }

        DLMaxCount = dict.Count;
        DLCount = 0;

        // Replaces any earlier done-callbacks, so only OnRequestFinished receives the results.
        Reque.ClearOnDoneRequest();
        Reque.AddDoneRequest(new Reque.DoneRequest(OnRequestFinished));
        var tmpList = new Hashtable(dict);
       
        // Set before any request starts, so Update begins tracking as soon as results arrive.
        DLStart = true;
        foreach ( string key in tmpList.Keys )
        {
            string url;
            string req;
            bool api;
            int priority;
            SystemDialogManager.CreateRequeParam(dict[key], out url, out req, out api, out priority);
            // One coroutine per path, keyed by the path, which OnRequestFinished gets back to
            // fetch the bytes and name the file.
            StartCoroutine(Reque.Request(key, url, req, api, 0));
        }
    }

    private void Update()
    {
        if ( DLStart && DLEnd == false )
        {
            // For example, 3 of 4 files done gives 0.75; DLEnd becomes true only when a rise
            // reaches exactly the full count.
            float nowRate = (float)DLCount / (float)DLMaxCount;

            // Only a rise animates; prevRate takes the new rate as its tween starts, so one tween
            // runs per rise.
            if ( prevRate < nowRate )
            {
                AnimationProgress(nowRate);
                prevRate = nowRate;
                if ( DLCount == DLMaxCount ) DLEnd = true;
            }
        }
    }

    void AnimationProgress(float rate)
    {
        // A tween still running is replaced, so only the last one completes.
        iTween.Stop(this.gameObject);
        // Tweens the bar from prevRate to rate over 0.3 s. onupdate shows the value as a truncated
        // whole percent, so 0.756 shows 75%.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", prevRate, "to", rate, "time",0.3f,
                                                    "onupdate", (System.Action<object>)((obj) =>
                                                    {
                                                        float now = float.Parse(obj.ToString());
                                                        ImgProgress.fillAmount = now;
                                                        TxtProgress.text = string.Format("{0}%", (int)(now * 100f));
                                                    }) ,
                                                    "oncompleteparams", rate,
                                                   "oncomplete", (System.Action<object>)((obj) =>
                                                   {
                                                       // oncomplete gets rate through oncompleteparams, so
                                                       // the bar ends exactly on the target value.
                                                       float now = float.Parse(obj.ToString());
                                                       ImgProgress.fillAmount = now;
                                                       TxtProgress.text = string.Format("{0}%", (int)(now * 100f));
                                                       prevRate = now;

                                                       // Update sets DLEnd right after starting the final
                                                       // tween, so the tween that reaches the full rate
                                                       // sees it as true.
                                                       if ( DLEnd )
                                                       {
                                                           Close();
                                                           string scene = "Story";
                                                           // The Story scene is loaded until the STORY pref is
                                                           // above 0; Story sets it to 1 after its last line,
                                                           // and Home is loaded from then on.
                                                           bool story = PlayerPrefs.GetInt("STORY", 0) > 0;
                                                           if ( story )
                                                           {
                                                               scene = "Home";
                                                           }

                                                           if ( !NotMove )
                                                               SceneManager.LoadScene(scene);
                                                       }
                                                   })));
    }

    //  DL終了
    void OnRequestFinished(string key, bool result)
    {
        if ( result )
        {
            // 落としてきたをファイルにして保存
            try
            {
                var www = Reque.GetWWW(key);
                // The file name is the last '/' segment of the key, so a/b/c.png is saved as
                // c.png; keys with the same last segment write to the same file.
                var urls = key.Split('/');
                var filename = urls[urls.Length - 1];
                // Deletes the old file first, then writes the whole download.
                File.Delete(Application.persistentDataPath + "/" + filename);
                File.WriteAllBytes(Application.persistentDataPath + "/" + filename, www.bytes);
                // Counted after the write, so a failed file write does not count toward completion.
                DLCount++;
                if (DLCount == DLMaxCount)
                {
                    // After every file is saved, passes the three check flags to SaveVersion.
                    DataManager.mDataCore.SaveVersion(DataManager.mDataCore.version_change_check,
                                                      DataManager.mDataCore.version_enemy_check,
                                                      DataManager.mDataCore.version_quest_check);
                }
            }
            catch( IOException )
            {
                // A failed write ends the downloads as a failed request does.
                OnRequestFinished(key, false);
            }
        }
        else
        {
            // Clears the done-callbacks first, so results still arriving no longer reach this
            // method.
            Reque.ClearOnDoneRequest();
            // After this dialog closes, an error dialog shows Reque's error text, and closing that
            // dialog loads Title.
            instance.AddFinishClose(() => { 
                DialogError.instance.AddFinishClose(() => 
                { 
                    SceneManager.LoadScene("Title");
                }, true);
                DialogError.Show("エラー", Reque.GetErrorString());
            }, true);
            instance.Close();
        }
    }

    public static void Show()
    {
        // Activating the object runs OnEnable, which resets the bar before Request starts the
        // downloads.
        instance.gameObject.SetActive(true);
        instance.Request();
    }
}
