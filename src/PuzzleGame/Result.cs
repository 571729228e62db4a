/*
 * Runs the puzzle result screen. Start fills the title texts, snapshots the old user state through
 * ResultProgress, sends the finish request together with four refresh requests, and waits under a
 * loading overlay until OnSuccess reports that the finish request succeeded. The first action from
 * ResultProgress then plays, and each tap of the OK button closes the current action and starts
 * the next. When the queue is empty, a tap shows the reward dialog, or if it has nothing to show,
 * moves on to the Event scene. Update shows the OK button only once the current action has
 * finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DialogCreator;

namespace PuzzleGame
{
    [RequireComponent(typeof(ResultProgress))]
    public class Result : MonoBehaviour
    {
        [SerializeField] PuzzleResultData PuzzleData;
        [SerializeField] Text Title;
        [SerializeField] Text SubTitle;
        [SerializeField] Button BtnOk;
        [SerializeField] Transform DialogParent;
        [SerializeField] Loading Load;
        [SerializeField] ResultStarAnim StarAnim;

        /// <summary>
        /// Holds every request sent by SendResult, so that OnError can hand the whole set to the
        /// retry dialog.
        /// </summary>
        List<WebConnect> Webs;
        IResultAction Now;
        ResultProgress Progress { get; set; }
        /// <summary>
        /// Set only by OnSuccess. Start waits on it before asking ResultProgress for the first
        /// action.
        /// </summary>
        bool IsWebRequestFinish { get; set; }

        void Awake()
        {
            IsWebRequestFinish = false;
            Progress = GetComponent<ResultProgress>();
        }

        IEnumerator Start()
        {
            SoundManager.PlayBGM(BGM.COMMON, true);
            Title.text = PuzzleData.title;
            SubTitle.text = PuzzleData.subTitle;
            BtnOk.onClick.AddListener(OnClick);
            SendPartyTrack(PuzzleData.questId);

            // Init must run before SendResult so the old user snapshot is taken before any request
            // goes out.
            Progress.Init();
            Load.Show();

            SendResult();
            // Only the finish request has listeners, so this wait ends only when that request
            // succeeds. On error it keeps waiting while the retry dialog is open.
            yield return new WaitWhile(() => !IsWebRequestFinish);

            // Next can be called here only because OnSuccess has already run Progress.SetUp, which
            // builds the action queue.
            Now = Progress.Next();
            Load.Close();
            StarAnim.StartAnimation();

            yield return new WaitForSeconds(1f);
            yield return StartCoroutine(Now.StartAction(false));
        }

        void Update()
        {
            // Hides the button while there is no action or the current one is still running, so a
            // tap cannot skip an unfinished phase.
            BtnOk.gameObject.SetActive(Now != null && Now.IsFinish());
        }

        void OnClick()
        {
            // The tap sound plays even when TapTimer blocks the tap.
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                if (Progress.HasNext())
                {
                    var act = Now;
                    StartCoroutine(act.Close());
                    Now = Progress.Next();
                    // true is passed for actions reached by a tap. The first action, started from
                    // Start, gets false.
                    StartCoroutine(Now.StartAction(true));
                }
                else
                {
                    Now = Progress.GetRewardDialog();
                    if (Now.IsNone())
                    {
                        if (LobiRecHelper.IsRec)
                        {
                            // The recorder is given this object's name and the method name
                            // "ResultFinish", which is why ResultFinish is public and takes a
                            // string argument that it ignores.
                            LobiRecHelper.PostLobiRec(gameObject.name, "ResultFinish", "ポンタのがっこう じゅぎょう動画", string.Empty, 0);
                        }
                        else
                        {
                            ResultFinish(string.Empty);
                        }
                    }
                    else
                    {
                        StartCoroutine(Now.StartAction(false));
                    }
                }
            }
        }

        public void ResultFinish(string message)
        {
            // Fades out over 0.5 seconds and loads the Event scene. The message argument is not
            // used.
            FadeCamera.LoadLevel("Event", 0.5f);
        }

        /// <summary>
        /// Builds five requests and sends them as one batch. Only the finish request carries data
        /// and success and error listeners. The other four are sent without handlers.
        /// </summary>
        void SendResult()
        {
            Webs = new List<WebConnect>();
            {
                var apiType = Api.API.GAME_FINISH;
                WebConnect web = null;
                if (PuzzleData.isRanking)
                {

                    // Ranking battles choose the failed or success endpoint from isFaild.
                    apiType = PuzzleData.isFaild ? Api.API.RANKING_BATTLE_FINISH_FAILED : Api.API.RANKING_BATTLE_FINISH_SUCCESS;
                    web = WebConnect.Create(apiType, WebConnect.Type.POST);
                    web.AddParam("quest_id", PuzzleData.questId)
                        .AddParam("turn", PuzzleData.atkTurn)
                        .AddParam("base_score", PuzzleData.baseScore > 0 ? PuzzleData.baseScore : 1);
                }
                else
                {
                    web = WebConnect.Create(apiType, WebConnect.Type.POST);
                    web.AddParam("quest_id", PuzzleData.questId)
                        .AddParam("damage", PuzzleData.damage)
                        .AddParam("turn", PuzzleData.atkTurn)
                        .AddParam("combo", PuzzleData.combo)
                        .AddParam("erase", PuzzleData.blocks);
                }
                // The failed flag rides on the request and comes back as the data argument of
                // OnSuccess.
                web.Data = PuzzleData.isFaild;
                web.success.AddListener(OnSuccess);
                web.error.AddListener(OnError);
                Webs.Add(web);
            }
            {
                var web = WebConnect.Create(Api.API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
                Webs.Add(web);
            }
            {
                var web = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
                Webs.Add(web);
            }
            {
                var web = WebConnect.Create(Api.API.HOME, WebConnect.Type.GET);
                Webs.Add(web);
            }
            {
                var web = WebConnect.Create(Api.API.USER_QUEST, WebConnect.Type.GET);
                Webs.Add(web);
            }

            WebConnect.MultiRequest(Webs);
        }

        /// <summary>
        /// Runs only for the finish request, since that is the only request with a success
        /// listener.
        /// </summary>
        void OnSuccess(string key, object data)
        {
            // Counts finished battles across sessions in PlayerPrefs. Save writes the count at
            // once.
            int battleFinishCount = PlayerPrefs.GetInt("FIRSTBATTLEFINISH", 0);
            ++battleFinishCount;
            PlayerPrefs.SetInt("FIRSTBATTLEFINISH", battleFinishCount);
            PlayerPrefs.Save();

            // This is the isFaild value attached in SendResult, parsed back from its string
            // form.
            bool isFaild = bool.Parse(data.ToString());
            if (isFaild)
            {
                StarAnim.StarCount = 0;
            }
            else
            {
                // Gives one star per entry in the server's score_name array, so three entries give
                // three stars. A failed result always gives zero.
                StarAnim.StarCount = DataManager.mDataGameFinish.response.score_name.Length;
            }

            // SetUp comes before the flag is set, so the action queue exists when Start resumes
            // and calls Next.
            Progress.SetUp();
            IsWebRequestFinish = true;
        }

        void OnError(string key, WebConnect web)
        {
            // Only the three finish endpoints open the retry dialog. Errors from the refresh
            // requests are ignored here.
            if (key.Equals(Api.GetApiKey(Api.API.GAME_FINISH)) || key.Equals(Api.GetApiKey(Api.API.RANKING_BATTLE_FINISH_SUCCESS))
                || key.Equals(Api.GetApiKey(Api.API.RANKING_BATTLE_FINISH_FAILED)))
            {
                RetryDialog.ShowDialog(DialogParent, string.Empty, Webs, true);
            }
        }

        void SendPartyTrack(int id)
        {
            // Sends a tracking event only for the five listed quest ids. Any other id sends
            // nothing.
            switch (id)
            {
                case 1001051:
                    Partytrack.sendEvent(51767);
                    break;
                case 1002051:
                    Partytrack.sendEvent(51768);
                    break;
                case 1003051:
                    Partytrack.sendEvent(51769);
                    break;
                case 1004051:
                    Partytrack.sendEvent(51770);
                    break;
                case 1005051:
                    Partytrack.sendEvent(51771);
                    break;
            }
        }
    }
}
