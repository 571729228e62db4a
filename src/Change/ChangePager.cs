/*
 * Drives the equipment list screen. Start joins the master equipment list with the user's owned
 * entries into Table, splits Table into groups in DivideTable, and creates one ChangePage per
 * group inside a horizontal slide. The page and sort buttons open dialogs whose callbacks either
 * move the slide or re-sort Table, then refill the existing pages in place. Each record carries
 * detail, setting and training listeners that open the detail screen, send an equip request, or
 * load the training scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;

namespace Change
{
    /// <summary>
    /// 装備一覧管理クラス
    /// </summary>
    public class ChangePager : MonoBehaviour
    {
        [SerializeField]
        private Transform DialogParent = null;
        [SerializeField]
        private Transform ItemBase = null;
        [SerializeField]
        private ScrollRect Scroll = null; // コンテンツを含んだビューポート
        [SerializeField]
        private HorizontalSlide Slide = null; // スクロールビューにある
        [SerializeField]
        private Button BtnPage = null;
        [SerializeField]
        private Text TxtPage = null;
        [SerializeField]
        private Button BtnNext = null;
        [SerializeField]
        private Button BtnPrev = null;
        [SerializeField]
        private Button BtnSort = null;
        [SerializeField]
        private Text ChangeTotalCount = null;

        [SerializeField]
        private ChangeDetailScreen ChangeDetail = null;

        /// <summary>
        /// 手に入れた装備のレコード情報
        /// </summary>
        private List<ChangeRecord> Table = new List<ChangeRecord>();
    
        /// <summary>
        /// ２次元で管理する
        /// ページ毎の枠の数を均等にする使用
        /// </summary>
        private List<List<ChangeRecord>> DivideTable = new List<List<ChangeRecord>>();

        /// <summary>
        /// Page objects in slide order. SortTable rotates through this list to hand each page its
        /// new group, without creating new pages.
        /// </summary>
        private LinkedList<ChangePage> PageList = new LinkedList<ChangePage>();

        private void Awake()
        {
            // The page template is hidden, and clones are activated one by one in Start.
            ItemBase.gameObject.SetActive(false);
            BtnPage.onClick.AddListener(OnPageClick);
            BtnSort.onClick.AddListener(OnSortClick);
        }

        /// <summary>
        /// The order matters. Table must be filled by SetChangeTable before it is split, MAX_COLUMN
        /// must be set before the capacity is computed, and every page must exist before the slide
        /// is initialised.
        /// </summary>
        private IEnumerator Start()
        {
            Tutorial.Play();

            SetChangeTable();

            yield return null;

            // 使用する端末によって、一覧の列数を決める
            // 1136 = iPhone SE の縦サイズ
            // 上記以外は簡易的に20にしている
            ChangePage.MAX_COLUMN = Screen.height < 1136 ? 15 : 20;

            // 一列の枠の数を求め、１次元リストを2次元に分割する
            var capacity = DataManager.mDataChange.response.Count / ChangePage.MAX_COLUMN;
            // The capacity is the master count divided by MAX_COLUMN, rounded up. For example, 47
            // entries with MAX_COLUMN 20 give 2 with remainder 7, so the capacity is 3.
            var remainder = DataManager.mDataChange.response.Count % ChangePage.MAX_COLUMN;
            capacity = remainder > 0 ? capacity + 1 : capacity;
            // Divide, an extension on the list, splits Table using that capacity. Each resulting
            // group is copied into its own list, and each list becomes one page in DivideTable.
            var query = Table.Divide(capacity).Select(records => new List<ChangeRecord>(records));
            DivideTable.AddRange(query.ToList());

            yield return new WaitForEndOfFrame();

            var count = 0;
            DivideTable.ForEach(records =>
            {
                var pageObject = GameObject.Instantiate(ItemBase);
                pageObject.SetParent(Scroll.content, false);
                pageObject.gameObject.SetActive(true);
                // Page objects are named by index with two digits, for example Page00, Page01.
                pageObject.name = "Page" + count.ToString("D2");
                var page = pageObject.GetComponent<ChangePage>();
                // Page fills are started but not awaited, so every page builds its slots alongside
                // the rest of Start.
                StartCoroutine(page.UpdatePage(records));
                PageList.AddLast(page);
                count++;
            });
            // Forces the canvas layout to refresh, so the newly parented pages are laid out before
            // Slide.Init runs.
            Canvas.ForceUpdateCanvases();
            // The starting page comes from the SelectedChangeData asset. OnClickTraining passes
            // Slide.CurrentPage + 1 to UpdateData on that same asset before it leaves for the
            // training scene.
            Slide.StartingPage = SelectedChangeData.Page;
            Slide.Init();
        }


        /// <summary>
        /// Recounts owned equipment every frame. SetChangeTable gives unowned rows a userChangeID
        /// of 0, so 12 owned rows out of 47 show as "12/47". The text is left unchanged while Table
        /// is empty.
        /// </summary>
        private void Update()
        {
            var total = Table.Count;
            if (total > 0)
            {
                var have = Table.Count(record => record.userChangeID > 0);
                ChangeTotalCount.text = have + "/" + total;
            }
        }

        /// <summary>
        /// ページ数を変更するダイアログ表示
        /// </summary>
        public void OnPageClick()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                // Blur is switched on here, and ModifyPage switches it off again when the dialog
                // reports a page. The dialog's maximum is the number of groups in DivideTable.
                ComUtil.SetBlur(true);
                NumberSelectDialog.ShowDialog(DialogParent, DivideTable.Count, ModifyPage);
            }
        }

        private void ModifyPage(int page)
        {
            // This callback from NumberSelectDialog receives a 1-based page number, which MovePage
            // clamps.
            ComUtil.SetBlur(false);
            MovePage(page);
        }

        public void OnSortClick()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (TapTimer.CanTap)
            {
                ComUtil.SetBlur(true);
                SortDialog.ShowDialog(DialogParent, ChangeSort);
            }
        }

        private void ChangeSort(SortType sType)
        {
            // The blur that OnSortClick set is cleared before re-sorting, because SortDialog's own
            // dismiss leaves it on whenever a sort type is chosen.
            ComUtil.SetBlur(false);
            StartCoroutine(SortTable(sType));
        }

        /// <summary>
        /// Re-sorts Table and splits it again with the same capacity rule as Start. It then hands
        /// the new groups to the existing pages in slide order.
        /// </summary>
        private IEnumerator SortTable(SortType sType)
        {
            switch (sType)
            {
                case SortType.NUMBER: // No順
                    // By catalogue number only.
                    Table = Table.OrderBy(data => data.changeNum).ToList();
                    break;

                case SortType.LV: // Lv順
                    // changeLv and skillLv are strings ("Lv.10", "40%"), so they compare by their
                    // numbers. Unowned rows hold an empty string and sort last in descending order.
                    Table = Table.OrderByDescending(data => LvNumber(data.changeLv))
                                   .ThenBy(data => data.changeNum)
                                   .ToList();
                    break;

                // Same number-based descending order as Lv, applied to the skill level text, with
                // catalogue number as the tie-break.
                case SortType.SKILL_LV: // スキルLv順
                    Table = Table.OrderByDescending(data => LvNumber(data.skillLv))
                                   .ThenBy(data => data.changeNum)
                                   .ToList();
                    break;

                case SortType.ATTR: // 属性順
                    // frameNum holds the master element_id, so rows group by element in ascending
                    // order, with catalogue number as the tie-break.
                    Table = Table.OrderBy(data => data.frameNum)
                                   .ThenBy(data => data.changeNum)
                                   .ToList();
                    break;

                case SortType.RARE: // レア度順
                    // Highest rarity first, with catalogue number as the tie-break.
                    Table = Table.OrderByDescending(data => data.changeStar)
                                   .ThenBy(data => data.changeNum)
                                   .ToList();
                    break;

                case SortType.NAME: // 名前順
                    // Uses the default string order of the names, with no tie-break.
                    Table = Table.OrderBy(data => data.changeName).ToList();
                    break;
            }
            // Waits one frame between reordering Table and rebuilding the page groups.
            yield return null;
            DivideTable.Clear();
            var capacity = DataManager.mDataChange.response.Count / ChangePage.MAX_COLUMN;
            var remainder = DataManager.mDataChange.response.Count % ChangePage.MAX_COLUMN;
            capacity = remainder > 0 ? capacity + 1 : capacity;
            var query = Table.Divide(capacity).Select(records => new List<ChangeRecord>(records));
            DivideTable.AddRange(query.ToList());
            yield return new WaitForEndOfFrame();

            DivideTable.ForEach(records =>
            {
                // Takes the front page, refills it, and moves it to the back. For example, with
                // pages A,B,C and three groups, A gets group 0 (B,C,A), B gets group 1 (C,A,B),
                // and C gets group 2, which ends in A,B,C again.
                var page = PageList.First.Value;
                PageList.RemoveFirst();
                StartCoroutine(page.UpdatePage(records));
                PageList.AddLast(page);
            });
         }


        /// <summary>
        /// 表記の数字（"Lv.10" なら 10）。未所持の空文字は -1
        /// </summary>
        private static int LvNumber(string text)
        {
            // Only the first run of digits counts: "Lv.10" gives 10 and "40%" gives 40. No digits
            // at all gives -1, so unowned rows sort below level 0.
            var number = System.Text.RegularExpressions.Regex.Match(text, "[0-9]+");
            return number.Success ? int.Parse(number.Value) : -1;
        }

        /// <summary>
        /// 任意のページへ移動
        /// </summary>
        /// <param name="page"></param>
        private void MovePage(int page)
        {
            // The page is 1-based and clamped to the range 1 to DivideTable.Count, so 0 from the
            // dialog's First button becomes page 1.
            if (page < 1) page = 1;
            if (page > DivideTable.Count) page = DivideTable.Count;

            // Slide.CurrentPage is 0-based, hence the +1. On page 2 (CurrentPage 1) with a target
            // of 5, move is 3 and three NextPage steps follow. A target equal to the current page
            // gives 0, which goes to Prev and takes no steps.
            var move = page - (Slide.CurrentPage + 1);
            if (move > 0)
            {
                StartCoroutine(Next(move));
            }
            else
            {
                StartCoroutine(Prev(move));
            }
        }

        private IEnumerator Next(int move)
        {
            if (move > 0)
            {
                for (int i = 0; i < move; ++i)
                {
                    var current = Slide.CurrentPage + 1;
                    var next = current + 1;
                    Slide.NextPage();

                    // Each step waits until the slide reports the expected page before it starts
                    // the next one, so the slide moves one page at a time.
                    yield return new WaitWhile(() => next != Slide.CurrentPage + 1);
                }
            }
        }

        private IEnumerator Prev(int move)
        {
            if (move < 0)
            {
                // Prev gets a negative count, which is made positive here; going from page 5 to
                // page 2 gives -3, so three PrevPage steps.
                move *= -1;
                for (int i = 0; i < move; ++i)
                {
                    var current = Slide.CurrentPage + 1;
                    var prev = current - 1;
                    Slide.PrevPage();

                    yield return new WaitWhile(() => prev != Slide.CurrentPage + 1);
                }
            }
        }


        /// <summary>
        /// 強化ボタンで、強化画面へ遷移
        /// </summary>
        /// <param name="record"></param>
        private void OnClickTraining(ChangeRecord record)
        {
            var data = Resources.Load("Change/SelectedChangeData") as SelectedChangeData;
            // Stores the chosen record and the current 1-based page in the shared asset before the
            // scene change; Start reads the page back from it to reopen on the same page.
            data.UpdateData(record, Slide.CurrentPage + 1);
            SceneManager.LoadScene("ChangeTraining");
        }

        /// <summary>
        /// 設定ボタンで、装備設定
        /// </summary>
        /// <param name="record"></param>
        private void RequestSetting(ChangeRecord record)
        {
            // Sends three requests in one batch: the POST that equips the record's user_change_id,
            // then GETs for the owned list and the user. Success and error listeners are attached
            // only to the equip request.
            var list = new List<WebConnect>();

            var changeEquip = WebConnect.Create(Api.API.CHANGE_EQUIP, WebConnect.Type.POST);
            changeEquip.AddParam("user_change_id", record.userChangeID);
            changeEquip.success.AddListener(OnSettingSuccess);
            changeEquip.error.AddListener(OnSettingError);
            list.Add(changeEquip);

            var changeList = WebConnect.Create(Api.API.CHANGE_HAVE_LIST, WebConnect.Type.GET);
            list.Add(changeList);

            var user = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
            list.Add(user);

            ComUtil.SetBlur(true);
            WebConnect.MultiRequest(list);
        }

        /// <summary>
        /// 詳細ボタンで、詳細情報の表示
        /// </summary>
        /// <param name="record"></param>
        private void OnClickDetail(ChangeRecord record)
        {
            // Opens the detail screen by master equipment ID, with null for the other two
            // arguments.
            ChangeDetail.Show(record.changeID, null, null);
        }

        /// <summary>
        /// セットボタンで、装備設定
        /// </summary>
        /// <param name="record"></param>
        private void OnClickSetting(ChangeRecord record)
        {
            RequestSetting(record);
        }

        private void OnSettingSuccess(string key, object data)
        {
            // The key and response data are not used; only the user's equipment status on the core
            // data is updated.
            DataManager.mDataCore.UpdateUserChangeStatus();
        }

        private void OnSettingError(string key, WebConnect webc)
        {
            // Shows the error dialog with empty title and message strings.
            DialogError.Show(string.Empty, string.Empty, false);
        }

        /// <summary>
        /// 装備合成で使用するテーブルを手に入れているかどうかを情報を追加する
        /// </summary>
        private void SetChangeTable()
        {
            // Reloads the master equipment list and the user's owned list first, because the join
            // below reads both responses.
            DataManager.Reload(Api.API.CHANGE_GET_LIST);
            DataManager.Reload(Api.API.CHANGE_HAVE_LIST);
            // Group join on master id and the owned entry's change_id. Own holds every owned entry
            // for that master, or a single null from DefaultIfEmpty when none is owned.
            var changeTable = from m in DataManager.mDataChange.response
                              join uc in DataManager.mDataUserChange.response
                              on m.id equals uc.change_id into own
                              select new
                              {
                                  ChangeID = m.id,
                                  ChangeName = m.name,
                                  ChangeNum = m.no,
                                  ChangeStar = m.rarity,
                                  IconPath = m.thumbnail_path,
                                  FrameNum = m.element_id,
                                  Own = own.DefaultIfEmpty(),
                              };
            // Flattening Own gives one row per owned copy, or one row with a null owned entry. A
            // master owned twice yields two records, and an unowned master yields one with
            // userChangeID 0, empty level texts and nextExp 0.
            var query = from m in changeTable
                        from uc in m.Own
                        select new
                        {
                            ChangeID = m.ChangeID,
                            UserChangeID = uc == null ? 0 : uc.id,
                            ChangeName = m.ChangeName,
                            ChangeNum = m.ChangeNum,
                            ChangeLv = uc == null ? string.Empty : uc.change_lv,
                            ChangeStar = m.ChangeStar,
                            IconPath = m.IconPath,
                            FrameNum = m.FrameNum,
                            SkillLv = uc == null ? string.Empty : uc.change_skill_lv,
                            NextExp = uc == null ? 0 : uc.next_lv_happer
                        };

            // Table is cleared before refilling, so repeated calls do not duplicate rows.
            Table.Clear();
            foreach(var data in query)
            {
                var record = new ChangeRecord();

                record.changeID = data.ChangeID;
                record.userChangeID = data.UserChangeID;
                record.changeName = data.ChangeName;
                record.changeNum = data.ChangeNum;
                record.changeStar = data.ChangeStar;
                record.iconPath = data.IconPath;
                record.frameNum = data.FrameNum;
                record.changeLv = data.ChangeLv;
                record.skillLv = data.SkillLv;
                record.nextExp = data.NextExp;

                // The item dialog invokes these listeners, with the record passed back, when its
                // buttons are pressed.
                record.detailAction.AddListener(OnClickDetail);
                record.settingAction.AddListener(OnClickSetting);
                record.trainingAction.AddListener(OnClickTraining);

                Table.Add(record);
            }
        }
    }
}
