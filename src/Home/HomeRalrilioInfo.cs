/*
 * Shows the home screen's Ponta panel: player name, level, stars and EXP gauge; per-stat rank
 * icons with base and transformed values; the current transformation's icon, element frame and
 * levels; class and point total; and the registered Ponta member ID. Show() can load a decrypted
 * ID from search data and activates the object. Start then fills every section from DataManager
 * once a frame has ended. SetRalrilioId wires either the register or the release flow. Both flows
 * send batched WebConnect requests, disable the buttons through Interactable, and re-enable them
 * from the success or error dialogs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Home
{
    /// <summary>
    /// ホーム画面での変身ポンタデータ
    /// </summary>
    public class HomeRalrilioInfo : MenuBase
    {
        /// <summary>
        /// Rich-text pattern that right-aligns a value to width 3 and follows it with a green
        /// multiplier to three decimals, e.g. 50 and 1.2 give "( 50×1.200)" with the multiplier
        /// coloured.
        /// </summary>
        const string FORMAT_STATUS = "({0,3}<color=\"green\">×{1:0.000}</color>)";

        const string RALRILIO_RANK1 = "はっぱひろい";
        const string RALRILIO_RANK2 = "みならい";
        const string RALRILIO_RANK3 = "いちにんまえ";
        const string RALRILIO_RANK4 = "たつじん";

        /// <summary>
        /// Static, so the last loaded icon texture is shared by every instance of this class.
        /// </summary>
        static Texture2D TextureIcon;
        public RankSprites SprRanks;
        public ElementSprites SprElements;

        /// <summary>
        /// Set in Awake; Show depends on it already being assigned.
        /// </summary>
        public static HomeRalrilioInfo instance;

        [SerializeField] private StatusInfoRalrilioIdRelease ReleseConfirmDialog;
        /// <summary>
        /// 上部ポンタ情報関連
        /// </summary>
        [SerializeField] private Text TxtName;
        [SerializeField] private Text TxtLv;
        [SerializeField] private Text TxtStar;
        [SerializeField] private Text TxtExp;
        [SerializeField] private Text TxtNextExp;
        [SerializeField] private Image ImgExpGauge;

        /// <summary>
        /// ランク表示
        /// </summary>
        [SerializeField] private Image ImgRankHp;
        [SerializeField] private Image ImgRankAtk;
        [SerializeField] private Image ImgRankDef;
        [SerializeField] private Image ImgRankHeal;

        /// <summary>
        /// 通常ポンタ情報
        /// </summary>
        [SerializeField] private Text TxtHpBase;
        [SerializeField] private Text TxtAtkBase;
        [SerializeField] private Text TxtDefBase;
        [SerializeField] private Text TxtHealBase;

        /// <summary>
        /// 変身計算ポンタ情報
        /// </summary>
        [SerializeField] private Text TxtHp;
        [SerializeField] private Text TxtAtk;
        [SerializeField] private Text TxtDef;
        [SerializeField] private Text TxtHeal;

        /// <summary>
        /// 変身ポンタ情報
        /// </summary>
        [SerializeField] private Image ImgIconFrame;
        [SerializeField] private Image ImgIcon;
        [SerializeField] private Text TxtChangeName;
        [SerializeField] private Text TxtChangeLv;
        [SerializeField] private Text TxtSkillLv;
        /// <summary>
        /// ポンタクラス情報
        /// </summary>
        [SerializeField] private Text TxtRalrilioClass;
        [SerializeField] private Button BtnHelp;
        [SerializeField] private Image ImgHelp;

        [SerializeField] private Text TxtRalrilioPoint;
        [SerializeField] private GameObject RegistPanel;
        [SerializeField] private InputField InputRalrilioId;
        [SerializeField] private Button BtnRegist;

        [SerializeField] private GameObject CancelPanel;
        [SerializeField] private Text TxtRalrilioId;
        [SerializeField] private Button BtnCancel;

        [SerializeField] private Button BtnClose;

        #region パラメータ
        /// <summary>
        /// Null until Show or a success callback sets it; SetRalrilioId treats null and empty alike
        /// as "no ID registered".
        /// </summary>
        private string RalrilioId { get; set; }
        #endregion

        #region イベント
        void Awake()
        {
            // Calls MenuBase's own setup before publishing this instance for the static Show.
            base.Awake();
            instance = this;
        }
        void OnEnable()
        {
            base.OnEnable();
        }

        /// <summary>
        /// Waits one end of frame before refreshing change status and filling the panels. Because
        /// Unity runs Start once per component, these fills happen on the first activation.
        /// </summary>
        IEnumerator Start()
        {
            yield return new WaitForEndOfFrame();
            DataManager.mDataCore.UpdateUserChangeStatus();
            SetNameInfo();
            SetExpInfo();
            SetStatusInfo();
            SetRalrilioData();
            SetRalrilioClass();
            SetRalrilioId();
        }
        #endregion

        #region 公開メソッド
        /// <summary>
        /// Only when existRalrilioID is true does this replace the stored ID with the decrypted
        /// value from the latest ID search response; otherwise the previous value is kept.
        /// </summary>
        public static void Show(bool existRalrilioID)
        {
            if (existRalrilioID)
            {
                instance.RalrilioId = DESUtil.Decrypt(DataManager.mDataRalrilioIdSearch.response.ralrilio_id);
            }
            instance.gameObject.SetActive(true);
        }
        #endregion

        #region 非公開メソッド
        // 基本情報表示
        private void SetNameInfo()
        {
            TxtName.text = DataManager.mDataCore.name;
            // Pads the rank to width 3, so rank 7 shows as "Lv.  7".
            TxtLv.text = string.Format("Lv.{0,3}", DataManager.mDataUser.response.rank);
            TxtStar.text = DataManager.mDataUser.response.star.ToString();
        }

        /// <summary>
        /// 経験値数値
        /// </summary>
        private void SetExpInfo()
        {
            TxtExp.text = DataManager.mDataUser.response.exp.ToString("N0");
            // A next_exp of zero or less is shown as 0 rather than a negative number.
            TxtNextExp.text = (DataManager.mDataUser.response.next_exp <= 0 ? 0 : DataManager.mDataUser.response.next_exp).ToString("N0");
            float fillExp;
            // No remaining EXP to the next level means the gauge is drawn full.
            if (DataManager.mDataUser.response.next_exp <= 0)
            {
                fillExp = 1f;
            }
            else
            {
                float currentExp = DataManager.mDataUser.response.current_level_exp;
                float nextExp = DataManager.mDataUser.response.next_exp;
                // This reduces to current / (next + current); for example current_level_exp 30 and
                // next_exp 70 give 30 / 100 = 0.3 of the gauge.
                fillExp = ((nextExp - (nextExp - currentExp)) / (nextExp + currentExp));
            }
            // Caps the fill at 1.
            fillExp = fillExp > 1 ? 1 : fillExp;
            ImgExpGauge.fillAmount = fillExp;
        }

        // ステータス情報表示
        private void SetStatusInfo()
        {
            // Maps the rank letters sent by the server to sprites; a rank string outside these
            // seven keys makes the lookups below throw KeyNotFoundException.
            Dictionary<string, Sprite> dic = new Dictionary<string, Sprite>();
            dic.Add("SS", SprRanks.ss);
            dic.Add("S", SprRanks.s);
            dic.Add("A", SprRanks.a);
            dic.Add("B", SprRanks.b);
            dic.Add("C", SprRanks.c);
            dic.Add("D", SprRanks.d);
            dic.Add("E", SprRanks.e);

            string key = DataManager.mDataUser.response.status_rank_hp;
            ImgRankHp.sprite = dic[key];
            TxtHpBase.text = DataManager.mDataUser.response.hp.ToString();
            // The transformed value comes as a preformatted string from the change status, whereas
            // the base value is a number converted here.
            TxtHp.text = DataManager.mDataCore.user_change_status.rate_hp;

            key = DataManager.mDataUser.response.status_rank_attack;
            ImgRankAtk.sprite = dic[key];
            TxtAtkBase.text = DataManager.mDataUser.response.attack.ToString();
            TxtAtk.text = DataManager.mDataCore.user_change_status.rate_attack;

            key = DataManager.mDataUser.response.status_rank_defense;
            ImgRankDef.sprite = dic[key];
            TxtDefBase.text = DataManager.mDataUser.response.defense.ToString();
            TxtDef.text = DataManager.mDataCore.user_change_status.rate_defense;

            key = DataManager.mDataUser.response.status_rank_recovery;
            ImgRankHeal.sprite = dic[key];
            TxtHealBase.text = DataManager.mDataUser.response.recovery.ToString();
            TxtHeal.text = DataManager.mDataCore.user_change_status.rate_recovery;
        }

        // 変身ポンタ情報表示
        private void SetRalrilioData()
        {
            // アイコン
            TextureIcon = DataManager.LoadImage(ComUtil.filename(DataManager.mDataCore.user_change_status.thumbnail_path));
            // Wraps the whole loaded texture in a sprite with a centred pivot.
            Sprite icon = Sprite.Create(TextureIcon, new Rect(0, 0, TextureIcon.width, TextureIcon.height), new Vector2(0.5f, 0.5f));
            ImgIcon.sprite = icon;

            // アイコン枠
            RalrilioAttr elementId = (RalrilioAttr)DataManager.mDataCore.user_change_status.element_id;
            // There is no default case, so an element id outside these five leaves the frame
            // sprite as it was.
            switch (elementId)
            {
                case RalrilioAttr.FIRE: ImgIconFrame.sprite = SprElements.fire; break;
                case RalrilioAttr.AQUA: ImgIconFrame.sprite = SprElements.aqua; break;
                case RalrilioAttr.NATURAL: ImgIconFrame.sprite = SprElements.natural; break;
                case RalrilioAttr.HOLY: ImgIconFrame.sprite = SprElements.holy; break;
                case RalrilioAttr.DARK: ImgIconFrame.sprite = SprElements.dark; break;
            }

            // 変身ポンタ基本情報
            TxtChangeName.text = DataManager.mDataCore.user_change_status.name;
            TxtChangeLv.text = DataManager.mDataCore.user_change_status.change_lv;
            TxtSkillLv.text = DataManager.mDataCore.user_change_status.change_skill_lv;
        }

        // ポンタクラス情報表示
        private void SetRalrilioClass()
        {
            // Class text comes from login data, while the point total comes from user data and is
            // formatted with thousands separators.
            TxtRalrilioClass.text
            = DataManager.mDataLogin.GetRalrilioClass();
            TxtRalrilioPoint.text = DataManager.mDataUser.response.total_ralrilio_point.ToString("N0");
            // The help button opens the help image. Each time it opens, the image's child button
            // listeners are cleared and HelpClose is added again, so one click on that button runs
            // one close.
            BtnHelp.onClick.AddListener(() =>
            {
                // The tap sound plays before the TapTimer check, so a tap inside the cooldown
                // still makes a sound but does nothing else.
                SoundManager.PlaySE(SE.UI_TAP);
                if (!TapTimer.CanTap) { return; }

                ImgHelp.gameObject.SetActive(true);
                Button btn = ImgHelp.transform.GetComponentInChildren<Button>();
                btn.onClick.RemoveAllListeners();
                btn.onClick.AddListener(HelpClose);
            });
        }

        // ポンタクラス　ヘルプ閉じる
        private void HelpClose()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            if (!TapTimer.CanTap) return;
            ImgHelp.gameObject.SetActive(false);
        }

        /// <summary>
        /// ポンタid表示
        /// </summary>
        private void SetRalrilioId()
        {
            // With a stored ID, the cancel panel shows the ID and offers release; without one, the
            // register panel takes new input.
            if (!string.IsNullOrEmpty(RalrilioId))
            {
                RegistPanel.SetActive(false);
                CancelPanel.SetActive(true);
                StringBuilder builder = new StringBuilder();
                // Puts a space before every fourth character, starting at index 0; "ABCDEFGH"
                // becomes " ABCD EFGH", with a leading space.
                foreach (var item in RalrilioId.Select((str, index) => new { str, index })) {
                    if (item.index % 4 == 0)
                    {
                        builder.Append(" ");
                    }
                    builder.Append(item.str);
                }
                TxtRalrilioId.text = builder.ToString();
                // Clears old listeners first, because this method runs again after every register
                // or release and would otherwise stack handlers.
                BtnCancel.onClick.RemoveAllListeners();
                BtnCancel.onClick.AddListener(() =>
                {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (!TapTimer.CanTap) return;
                    // Buttons stay disabled until the confirm dialog closes or the release request
                    // finishes through a success or error dialog.
                    Interactable(false);
                    // Resets the dialog's events so that only this panel's release and re-enable
                    // handlers respond.
                    ReleseConfirmDialog.onRelease.RemoveAllListeners();
                    ReleseConfirmDialog.onClose.RemoveAllListeners();
                    ReleseConfirmDialog.onRelease.AddListener(() =>
                    {
                        ReleseRalrilioID(RalrilioId);
                    });
                    ReleseConfirmDialog.onClose.AddListener(() =>
                    {
                        Interactable(true);
                    });
                    ReleseConfirmDialog.Show();
                });
            }
            else
            {
                // Hides any open release confirmation when switching back to the register state,
                // for example after a release succeeds.
                ReleseConfirmDialog.Dismiss();
                RegistPanel.SetActive(true);
                CancelPanel.SetActive(false);
                // Empties the input so a previously typed ID is not resent.
                InputRalrilioId.text = string.Empty;
                BtnRegist.onClick.RemoveAllListeners();
                BtnRegist.onClick.AddListener(() =>
                {
                    SoundManager.PlaySE(SE.UI_TAP);
                    if (!TapTimer.CanTap) return;
                    Interactable(false);
                    RegistRalrilioID(InputRalrilioId.text);
                });
            }
        }

        /// <summary>
        /// RalrilioID登録
        /// </summary>
        private void RegistRalrilioID(string ralrilioID)
        {
            // Sends a batch of three requests: set the ID, refetch the user, and search for the
            // ID. Only the first request has success and error listeners attached.
            var webs = new List<WebConnect>();

            var web = WebConnect.Create(Api.API.RALRILIO_ID_SET, WebConnect.Type.POST);
            web.AddParam("ralrilio_id", ralrilioID);
            // Attaches the submitted ID to the set request as its Data.
            web.Data = ralrilioID;
            web.success.AddListener(OnRalrilioIDSuccess);
            web.error.AddListener(OnWebError);
            webs.Add(web);

            web = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
            webs.Add(web);

            web = WebConnect.Create(Api.API.RALRILIO_ID_SEARCH, WebConnect.Type.GET);
            webs.Add(web);

            // Each request in the list goes into a single WebConnect.MultiRequest call.
            WebConnect.MultiRequest(webs);
        }

        /// <summary>
        /// RalrilioID解除
        /// </summary>
        /// <param name="ralrilioID"></param>
        private void ReleseRalrilioID(string ralrilioID)
        {
            // Sends a batch of two requests: release the ID, then refetch the user so points and
            // other user data can be refreshed.
            var webs = new List<WebConnect>();

            var web = WebConnect.Create(Api.API.RALRILIO_ID_RELEASE, WebConnect.Type.POST);
            web.AddParam("ralrilio_id", ralrilioID);
            web.success.AddListener(OnRalrilioIDSuccess);
            web.error.AddListener(OnWebError);
            webs.Add(web);

            web = WebConnect.Create(Api.API.USER_GET, WebConnect.Type.GET);
            webs.Add(web);

            WebConnect.MultiRequest(webs);
        }

        /// <summary>
        /// Picks the message and new ID state from the API key of the finished request. After a
        /// set, the ID is read back decrypted from the search response rather than from the typed
        /// text. After a release, it is cleared.
        /// </summary>
        private void OnRalrilioIDSuccess(string key, object data)
        {
            string dialogText = string.Empty;
            if (key == Api.GetApiKey(Api.API.RALRILIO_ID_SET))
            {
                dialogText = "Ponta会員IDを登録しました";
                RalrilioId = DESUtil.Decrypt(DataManager.mDataRalrilioIdSearch.response.ralrilio_id);
            }
            else if (key == Api.GetApiKey(Api.API.RALRILIO_ID_RELEASE))
            {
                dialogText = "Ponta会員IDを解除しました";
                RalrilioId = string.Empty;
            }

            // Rebuilding the ID panels and re-enabling the buttons waits until the player
            // dismisses the OK dialog.
            OkDialog.ShowDialog(transform.parent, dialogText, () =>
            {
                SetRalrilioId();
                Interactable(true);
            });
        }

        private void OnWebError(string key, WebConnect web)
        {
            // Builds a non-system error message and code for the failed request's key.
            var errorString = Reque.GetErrorString(key, systemError: false);
            var errorCode = Reque.GetErrorCode(false, false);

            // Registers a callback to re-enable the buttons when the error dialog finishes
            // closing; without it the buttons disabled before the request would stay locked.
            DialogError.instance.AddFinishClose(() => { Interactable(true); }, true);
            DialogError.Show(errorString, errorCode.ToString(), false);
        }

        /// <summary>
        /// Enables or disables the register, cancel, close and help buttons together, so no second
        /// action can start while a request or dialog is pending.
        /// </summary>
        private void Interactable(bool interactable)
        {
            BtnRegist.interactable = interactable;
            BtnCancel.interactable = interactable;
            BtnClose.interactable = interactable;
            BtnHelp.interactable = interactable;
        }
        #endregion
    }
}
