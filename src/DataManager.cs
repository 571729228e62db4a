/*
 * Parses JSON replies from the game server into typed response objects held in static fields, and
 * copies shared account values into the one DataCore instance. LoadJsonToData picks a branch from
 * the API enum and parses the text with LitJson. It reads the status, and in most branches passes
 * version, happer/gem and gift values into mDataCore. After a success status the reply text is
 * AES-encrypted and stored in PlayerPrefs under the enum's name, and Reload later decrypts that
 * entry to rebuild the same field without a server call. Init must run before any branch that
 * touches mDataCore, and a separate helper reads image files from the persistent data folder into
 * textures.
 */
using UnityEngine;
using LitJson;
using System;
using UnityEngine.SceneManagement;
using System.IO;

/// <summary>
/// Every member is static, so each parsed reply is shared by the whole app and a new reply for the
/// same API replaces the previous one.
/// </summary>
public class DataManager
{
    //>>>>グローバル
    private const string STATUS_SUCCESS = "success";
    /// <summary>
    /// An "error" status forces a false result, and the reply is then parsed into mDataError. Any
    /// status other than the three constants, including a null status from a reply that lacks the
    /// field, also gives false.
    /// </summary>
    private const string STATUS_ERROR = "error";
    /// <summary>
    /// Besides returning false, this status sets mDataCore.maint_on to true; nothing in this class
    /// sets it back to false.
    /// </summary>
    private const string STATUS_CLOSED = "closed";
    /// <summary>
    /// Unused; error text is read from mDataError instead.
    /// </summary>
    private const string ERROR_MESSAGE = "";

    //エラーデータ
    public static DataError mDataError;

    /// <summary>
    /// Shared account state that most handlers below update in place. Init creates it, and if it is
    /// still null the first handler that touches it throws a NullReferenceException that
    /// LoadJsonToData catches, returning false.
    /// </summary>
    public static DataCore mDataCore;

    /// <summary>
    /// From here down, each field holds the latest parsed reply for one or more APIs.
    /// LoadJsonToData assigns the field before it checks the status, so the field can hold an error
    /// reply, and Reload can refill it from PlayerPrefs.
    /// </summary>
    public static DataLogin mDataLogin;
    public static DataInfo mDataInfo;
    public static DataInfoDetail mDataInfoDetail;

    /// <summary>
    /// Both USER_NEW and USER_CODE_USE write this field, so it holds whichever of those two replies
    /// arrived last.
    /// </summary>
    public static DataUserNew mDataUserNew;
    public static DataUser mDataUser;

    /// <summary>
    /// Filled by USER_QUEST, while mDataQuest below comes from QUEST_GET_LIST; the two are stored
    /// under separate keys.
    /// </summary>
    public static DataUserQuest mDataUserQuest;
    public static DataQuest mDataQuest;

    public static DataEnemy mDataEnemy;

    /// <summary>
    /// CHANGE_GET_LIST replaces this field just before HenshinMaster.Update runs; Reload replaces
    /// it without that call.
    /// </summary>
    public static DataChange mDataChange;
    public static DataGameStart mDataGameStart;
    /// <summary>
    /// The two ranking finish APIs also write this field, and their replies are stored under the
    /// GAME_FINISH key.
    /// </summary>
    public static DataGameFinish mDataGameFinish;

    /// <summary>
    /// Each lottery API has its own field and its own PlayerPrefs key, so a one-draw reply and a
    /// ten-draw reply never overwrite each other.
    /// </summary>
    public static DataLot mDataLot;
    public static DataLotNormal1 mDataLotNormal1;
    public static DataLotNormal10 mDataLotNormal10;
    public static DataLotSpecial1 mDataLotSpecial1;
    public static DataLotSpecial10 mDataLotSpecial10;

    /// <summary>
    /// Filled by CHANGE_HAVE_LIST. HenshinMaster.Update and Navigation.UpdateAlertChange both run
    /// after this field is set.
    /// </summary>
    public static DataUserChange mDataUserChange;
    public static DataHome mDataHome;

    public static DataGift mDataGift;
    /// <summary>
    /// Filled by GIFT_CHECK_ALL, whereas mDataGiftGet below comes from GIFT_CHECK.
    /// </summary>
    public static DataGiftAll mDataGiftAll;

    /// <summary>
    /// RALRILIO_ID_SET and RALRILIO_ID_RELEASE both write this field.
    /// </summary>
    public static DataUserRalrilioId mDataRalrilioId;  // せかんどおーぷんせっと
    /// <summary>
    /// Filled by the RALRILIO_LOG reply.
    /// </summary>
    public static DataUserPointLogApply mDataRalrilioLog;
    public static DataGiftGet mDataGiftGet;

    public static DataShop mDataShop;

    /// <summary>
    /// Filled by CHANGE_TRAINING; Reload has no case for it, so it is only set from a live reply.
    /// </summary>
    public static DataChangeTraining mDataChangeTraining;

    /// <summary>
    /// Filled by CHANGE_EQUIP.
    /// </summary>
    public static DataUserChangeUser mDataUserChangeUser;

    #region フレンド管理
    /// <summary>
    /// LoadJsonToData fills the friend fields, but Reload restores none of them.
    /// </summary>
    public static DataFriend mDataFriend;
    public static DataFriendSearch mDataFriendSearch;
    public static DataFriendReccomend mDataFriendReccomend;
    /// <summary>
    /// FRIEND_GIFT_LIST fills this field and FRIEND_GIFT_GET fills the next one; the get-all and
    /// send branches keep nothing.
    /// </summary>
    public static DataFriendGift mDataFriendGift;
    public static DataFriendGiftGet mDataFriendGiftGet;
    #endregion

    public static DataComment mDataComment;

    public static DataRalrilioIdSearch mDataRalrilioIdSearch;

    #region フレンド申請中一覧
    /// <summary>
    /// Filled by FRIEND_REQUEST.
    /// </summary>
    public static DataFriendRequest mDataFriendRequest;
    #endregion

    #region ランキング管理
    /// <summary>
    /// Holds only the RANKING reply; the ranking finish replies go to mDataGameFinish instead.
    /// </summary>
    public static DataRankingList mDataRankingAll;
    #endregion

    #region ハッパー交換数
    /// <summary>
    /// Filled by GEM_HAPPER_COUNT.
    /// </summary>
    public static DataGetHapperCount mDataGetHapperCount;
    #endregion

    #region たいじランキング
    public static DataMission mDataMission;
    /// <summary>
    /// Filled by MISSION_REWARD_ALL, while MISSION, MISSION_CLEAR and MISSION_REWARD each fill
    /// their own field.
    /// </summary>
    public static DataMissionAll mDataMissionAll;
    public static DataMissionClear mDataMissionClear;
    public static DataMissionReward mDataMissionReward;
    #endregion

    //>>>>初期化
    public static void Init()
    {
        // The instance is created only when missing, so calling Init again keeps the existing
        // object and its values.
        if (mDataCore == null)
        {
            mDataCore = new DataCore();
        }
    }

    //>>>>JSONをパースしてDataクラスに格納
    public static bool LoadJsonToData(Api.API api, string json)
    {
        // Starts false, so any path that does not end on a success status, including every caught
        // exception, returns false.
        bool result = false;
        // Stays empty when the API has no case below. An empty status is then treated as a
        // failure, which triggers the error parse.
        string status = string.Empty;

        try
        {

            switch (api)
            {
                // Each branch parses first, copies the status, and then pushes version, happer/gem
                // and gift values into mDataCore. These updates run whatever the status is, so the
                // values carried in an error reply are applied too.
                case Api.API.LOGIN://アプリログイン
                    mDataLogin = JsonMapper.ToObject<DataLogin>(json);
                    status = mDataLogin.status;
                    mDataCore.UpdateVersionCheck(mDataLogin);

                    mDataCore.UpdateHapperGem(mDataLogin.happer, mDataLogin.gem);

                    mDataCore.UpdateGift(mDataLogin.gift, mDataLogin.friend_gift);

                    break;

                // The information list and detail branches only fill their fields and leave
                // mDataCore untouched.
                case Api.API.INFOM_GET_LIST:
                    mDataInfo = JsonMapper.ToObject<DataInfo>(json);
                    status = mDataInfo.status;
                    break;
                case Api.API.INFOM_GET_DETAIL:
                    mDataInfoDetail = JsonMapper.ToObject<DataInfoDetail>(json);
                    status = mDataInfoDetail.status;
                    break;
                // Besides the common updates, this branch copies the four stamina values into
                // mDataCore without checking the status. If the reply has no response object, it
                // throws NullReferenceException and the call returns false.
                case Api.API.HOME:
                    mDataHome = JsonMapper.ToObject<DataHome>(json);
                    status = mDataHome.status;
                    mDataCore.UpdateVersionCheck(mDataHome);
                    mDataCore.UpdateHapperGem(mDataHome.happer, mDataHome.gem);
                    mDataCore.UpdateGift(mDataHome.gift, mDataHome.friend_gift);

                    mDataCore.stamina = mDataHome.response.stamina;
                    mDataCore.stamina_max = mDataHome.response.stamina_max;
                    mDataCore.recovery_finish_time = mDataHome.response.recovery_finish_time;
                    mDataCore.recovery_time = mDataHome.response.recovery_time;

                    break;
                case Api.API.USER_NEW:
                    mDataUserNew = JsonMapper.ToObject<DataUserNew>(json);
                    status = mDataUserNew.status;
                    mDataCore.UpdateVersionCheck(mDataUserNew);
                    mDataCore.UpdateHapperGem(mDataUserNew.happer, mDataUserNew.gem);
                    mDataCore.UpdateGift(mDataUserNew.gift, mDataUserNew.friend_gift);
                    break;
                // The reply object is not kept. The name is written to mDataCore and saved only on
                // success, while the version, currency and gift updates run either way.
                case Api.API.USER_NAME:
                    DataUserName rUserName = JsonMapper.ToObject<DataUserName>(json);
                    status = rUserName.status;
                    if (status == STATUS_SUCCESS)
                    {
                        mDataCore.name = rUserName.response.name;
                        mDataCore.Save();
                    }
                    mDataCore.UpdateVersionCheck(rUserName);
                    mDataCore.UpdateHapperGem(rUserName.happer, rUserName.gem);
                    mDataCore.UpdateGift(rUserName.gift, rUserName.friend_gift);
                    break;
                // Parsed untyped so the response object can be written back to JSON exactly as
                // received and handed to SaveTakeover. A reply whose status cannot be read throws,
                // and the catch blocks below return false.
                case Api.API.USER_CODE:
                    JsonData rUserCode = JsonMapper.ToObject(json);
                    status = rUserCode["status"].ToString();
                    // On success the reply text is replaced after SaveTakeover, so the issued code
                    // is not what the PlayerPrefs write below encrypts and stores.
                    if (status == STATUS_SUCCESS)
                    {
                        //発行コードの保存
                        mDataCore.SaveTakeover(JsonMapper.ToJson(rUserCode["response"]));
                        //保存後=クリアする
                        json = string.Empty;
                    }
                    break;
                // On success the app id and name from the reply replace the local ones and are
                // saved. The version data is then saved with three false flags and loaded again.
                // This branch makes no UpdateVersionCheck call.
                case Api.API.USER_CODE_USE:
                    mDataUserNew = JsonMapper.ToObject<DataUserNew>(json);
                    status = mDataUserNew.status;
                    if (status == STATUS_SUCCESS)
                    {
                        mDataCore.appid = mDataUserNew.response.app_id;//アプリID取得
                        mDataCore.name = mDataUserNew.response.name;//名前取得
                        mDataCore.version_app_check = false;

                        mDataCore.Save();//保存
                        mDataCore.SaveVersion(false, false, false);

                        //逐次保存のデータを再読み込みする。
                        mDataCore.LoadVersion();
                    }

                    // These calls also run on failure, using the values inside the error reply now
                    // held in mDataUserNew.
                    mDataCore.UpdateHapperGem(mDataUserNew.happer, mDataUserNew.gem);
                    mDataCore.UpdateGift(mDataUserNew.gift, mDataUserNew.friend_gift);
                    break;
                case Api.API.USER_QUEST:
                    mDataUserQuest = JsonMapper.ToObject<DataUserQuest>(json);
                    status = mDataUserQuest.status;
                    mDataCore.UpdateVersionCheck(mDataUserQuest);
                    mDataCore.UpdateHapperGem(mDataUserQuest.happer, mDataUserQuest.gem);
                    mDataCore.UpdateGift(mDataUserQuest.gift, mDataUserQuest.friend_gift);
                    break;
                // Only the rank is copied from the response, and only on success; the common
                // updates run for any status.
                case Api.API.USER_GET:
                    mDataUser = JsonMapper.ToObject<DataUser>(json);
                    status = mDataUser.status;
                    if (status == STATUS_SUCCESS)
                    {
                        mDataCore.rank = mDataUser.response.rank;
                    }
                    mDataCore.UpdateVersionCheck(mDataUser);
                    mDataCore.UpdateHapperGem(mDataUser.happer, mDataUser.gem);
                    mDataCore.UpdateGift(mDataUser.gift, mDataUser.friend_gift);
                    break;
                case Api.API.QUEST_GET_LIST:
                    mDataQuest = JsonMapper.ToObject<DataQuest>(json);
                    status = mDataQuest.status;
                    break;
                // HenshinMaster.Update runs after the field is replaced and before the status is
                // read, so it runs for error replies as well.
                case Api.API.CHANGE_GET_LIST:
                    mDataChange = JsonMapper.ToObject<DataChange>(json);
                    HenshinMaster.Update();
                    status = mDataChange.status;
                    break;
                case Api.API.ENEMY_GET_LIST:
                    mDataEnemy = JsonMapper.ToObject<DataEnemy>(json);
                    status = mDataEnemy.status;
                    break;
                // The game start and finish branches make no UpdateVersionCheck call, unlike the
                // ranking finish branch further down.
                case Api.API.GAME_START:
                    mDataGameStart = JsonMapper.ToObject<DataGameStart>(json);
                    status = mDataGameStart.status;
                    mDataCore.UpdateHapperGem(mDataGameStart.happer, mDataGameStart.gem);
                    mDataCore.UpdateGift(mDataGameStart.gift, mDataGameStart.friend_gift);
                    break;
                case Api.API.GAME_FINISH:
                    mDataGameFinish = JsonMapper.ToObject<DataGameFinish>(json);
                    status = mDataGameFinish.status;
                    mDataCore.UpdateHapperGem(mDataGameFinish.happer, mDataGameFinish.gem);
                    mDataCore.UpdateGift(mDataGameFinish.gift, mDataGameFinish.friend_gift);
                    break;
                // Only the status is read and no field keeps the reply, but a success still stores
                // the text in PlayerPrefs under GAME_CONTINUE. OPTION_SET below works the same
                // way.
                case Api.API.GAME_CONTINUE:
                    JsonData rGameContinue = JsonMapper.ToObject(json);
                    status = rGameContinue["status"].ToString();
                    break;
                // The lottery branches differ only in reply type and target field; each passes the
                // same three sets of values into mDataCore.
                case Api.API.LOT:
                    mDataLot = JsonMapper.ToObject<DataLot>(json);
                    status = mDataLot.status;
                    mDataCore.UpdateVersionCheck(mDataLot);
                    mDataCore.UpdateHapperGem(mDataLot.happer, mDataLot.gem);
                    mDataCore.UpdateGift(mDataLot.gift, mDataLot.friend_gift);
                    break;
                case Api.API.LOT_NM_1:
                    mDataLotNormal1 = JsonMapper.ToObject<DataLotNormal1>(json);
                    status = mDataLotNormal1.status;
                    mDataCore.UpdateVersionCheck(mDataLotNormal1);
                    mDataCore.UpdateHapperGem(mDataLotNormal1.happer, mDataLotNormal1.gem);
                    mDataCore.UpdateGift(mDataLotNormal1.gift, mDataLotNormal1.friend_gift);

                    break;
                case Api.API.LOT_NM_10:
                    mDataLotNormal10 = JsonMapper.ToObject<DataLotNormal10>(json);
                    status = mDataLotNormal10.status;
                    mDataCore.UpdateVersionCheck(mDataLotNormal10);
                    mDataCore.UpdateHapperGem(mDataLotNormal10.happer, mDataLotNormal10.gem);
                    mDataCore.UpdateGift(mDataLotNormal10.gift, mDataLotNormal10.friend_gift);

                    break;
                case Api.API.LOT_SP_1:
                    mDataLotSpecial1 = JsonMapper.ToObject<DataLotSpecial1>(json);
                    status = mDataLotSpecial1.status;
                    mDataCore.UpdateVersionCheck(mDataLotSpecial1);
                    mDataCore.UpdateHapperGem(mDataLotSpecial1.happer, mDataLotSpecial1.gem);
                    mDataCore.UpdateGift(mDataLotSpecial1.gift, mDataLotSpecial1.friend_gift);

                    break;
                case Api.API.LOT_SP_10:
                    mDataLotSpecial10 = JsonMapper.ToObject<DataLotSpecial10>(json);
                    status = mDataLotSpecial10.status;
                    mDataCore.UpdateVersionCheck(mDataLotSpecial10);
                    mDataCore.UpdateHapperGem(mDataLotSpecial10.happer, mDataLotSpecial10.gem);
                    mDataCore.UpdateGift(mDataLotSpecial10.gift, mDataLotSpecial10.friend_gift);

                    break;
                // The steps run in this order: field, HenshinMaster.Update, common updates, then
                // Navigation.UpdateAlertChange. Navigation.UpdateAlertChange therefore runs after
                // the gift values have been refreshed.
                case Api.API.CHANGE_HAVE_LIST:
                    mDataUserChange = JsonMapper.ToObject<DataUserChange>(json);
                    HenshinMaster.Update();
                    status = mDataUserChange.status;//success error
                    mDataCore.UpdateVersionCheck(mDataUserChange);
                    mDataCore.UpdateHapperGem(mDataUserChange.happer, mDataUserChange.gem);
                    mDataCore.UpdateGift(mDataUserChange.gift, mDataUserChange.friend_gift);
					Navigation.UpdateAlertChange ();
                    break;
                case Api.API.GIFT_GET_LIST:
                    mDataGift = JsonMapper.ToObject<DataGift>(json);
                    status = mDataGift.status;
                    mDataCore.UpdateVersionCheck(mDataGift);
                    mDataCore.UpdateHapperGem(mDataGift.happer, mDataGift.gem);
                    mDataCore.UpdateGift(mDataGift.gift, mDataGift.friend_gift);

                    break;
                case Api.API.GIFT_CHECK_ALL:
                    mDataGiftAll = JsonMapper.ToObject<DataGiftAll>(json);
                    status = mDataGiftAll.status;
                    mDataCore.UpdateVersionCheck(mDataGiftAll);
                    mDataCore.UpdateHapperGem(mDataGiftAll.happer, mDataGiftAll.gem);
                    mDataCore.UpdateGift(mDataGiftAll.gift, mDataGiftAll.friend_gift);
                    break;
                case Api.API.GIFT_CHECK:
                    mDataGiftGet = JsonMapper.ToObject<DataGiftGet>(json);
                    status = mDataGiftGet.status;
                    mDataCore.UpdateVersionCheck(mDataGiftGet);
                    mDataCore.UpdateHapperGem(mDataGiftGet.happer, mDataGiftGet.gem);
                    mDataCore.UpdateGift(mDataGiftGet.gift, mDataGiftGet.friend_gift);
                    break;
                case Api.API.RALRILIO_LOG:
                    mDataRalrilioLog = JsonMapper.ToObject<DataUserPointLogApply>(json);
                    status = mDataRalrilioLog.status;
                    mDataCore.UpdateVersionCheck(mDataRalrilioLog);
                    mDataCore.UpdateHapperGem(mDataRalrilioLog.happer, mDataRalrilioLog.gem);
                    mDataCore.UpdateGift(mDataRalrilioLog.gift, mDataRalrilioLog.friend_gift);
                    break;
                // Set and release share one branch and one field. The api value is unchanged, so
                // each success is stored under its own key.
                case Api.API.RALRILIO_ID_SET:
                case Api.API.RALRILIO_ID_RELEASE:
                    mDataRalrilioId = JsonMapper.ToObject<DataUserRalrilioId>(json);
                    status = mDataRalrilioId.status;
                    // Clearing json happens before the PlayerPrefs write. The common updates below
                    // read the parsed object, not json, so the clear does not affect them.
                    if (status == STATUS_SUCCESS)
                    {
                        //保存後=クリアする
                        json = string.Empty;
                    }
                    mDataCore.UpdateVersionCheck(mDataRalrilioId);
                    mDataCore.UpdateHapperGem(mDataRalrilioId.happer, mDataRalrilioId.gem);
                    mDataCore.UpdateGift(mDataRalrilioId.gift, mDataRalrilioId.friend_gift);
                    break;
                // Status-only branch: the reply is checked and, on success, stored, but no field
                // or mDataCore value changes.
                case Api.API.OPTION_SET:
                    JsonData rOptionSet = JsonMapper.ToObject(json);
                    status = rOptionSet["status"].ToString();
                    break;
                case Api.API.SHOP_GET_ITEMS:
                    mDataShop = JsonMapper.ToObject<DataShop>(json);
                    status = mDataShop.status;
                    mDataCore.UpdateVersionCheck(mDataShop);
                    mDataCore.UpdateHapperGem(mDataShop.happer, mDataShop.gem);
                    mDataCore.UpdateGift(mDataShop.gift, mDataShop.friend_gift);
                    break;
                case Api.API.SHOP_BUY_ITEM:
                    // The purchase reply is not kept in a field; only the shared values it carries
                    // reach mDataCore.
                    DataShopBuy shopbuy = JsonMapper.ToObject<DataShopBuy>(json);
                    status = shopbuy.status;
                    mDataCore.UpdateVersionCheck(shopbuy);
                    mDataCore.UpdateHapperGem(shopbuy.happer, shopbuy.gem);
                    mDataCore.UpdateGift(shopbuy.gift, shopbuy.friend_gift);
                    break;
                case Api.API.CHANGE_EQUIP:
                    mDataUserChangeUser = JsonMapper.ToObject<DataUserChangeUser>(json);
                    status = mDataUserChangeUser.status;
                    mDataCore.UpdateVersionCheck(mDataUserChangeUser);
                    mDataCore.UpdateHapperGem(mDataUserChangeUser.happer, mDataUserChangeUser.gem);
                    mDataCore.UpdateGift(mDataUserChangeUser.gift, mDataUserChangeUser.friend_gift);
                    break;
                // On success the stamina values and the gem count are copied and saved.
                // UpdateHapperGem then receives the same gem value a second time, along with the
                // reply's happer.
                case Api.API.GEM_RECOVER:
                    DataGemRecovery gemRec = JsonMapper.ToObject<DataGemRecovery>(json);
                    status = gemRec.status;
                    if (status == STATUS_SUCCESS)
                    {
                        mDataCore.stamina = gemRec.response.stamina;
                        mDataCore.stamina_max = gemRec.response.stamina_max;
                        mDataCore.recovery_finish_time = gemRec.response.recovery_finish_time;
                        mDataCore.recovery_time = gemRec.response.recovery_time;
                        mDataCore.gem = gemRec.gem;

                        mDataCore.Save();
                    }
                    mDataCore.UpdateVersionCheck(gemRec);
                    mDataCore.UpdateHapperGem(gemRec.happer, gemRec.gem);
                    mDataCore.UpdateGift(gemRec.gift, gemRec.friend_gift);
                    break;
                // On success happer and gem are set and saved directly, and then passed to
                // UpdateHapperGem again with identical values.
                case Api.API.GEM_HAPPER_EXCHANGE:
                    DataGemHapper happer = JsonMapper.ToObject<DataGemHapper>(json);
                    status = happer.status;
                    if (status == STATUS_SUCCESS)
                    {
                        mDataCore.happer = happer.happer;
                        mDataCore.gem = happer.gem;
                        mDataCore.Save();
                    }
                    mDataCore.UpdateVersionCheck(happer);
                    mDataCore.UpdateHapperGem(happer.happer, happer.gem);
                    mDataCore.UpdateGift(happer.gift, happer.friend_gift);
                    break;
                case Api.API.CHANGE_TRAINING:
                    mDataChangeTraining = JsonMapper.ToObject<DataChangeTraining>(json);
                    status = mDataChangeTraining.status;
                    mDataCore.UpdateVersionCheck(mDataChangeTraining);
                    mDataCore.UpdateHapperGem(mDataChangeTraining.happer, mDataChangeTraining.gem);
                    mDataCore.UpdateGift(mDataChangeTraining.gift, mDataChangeTraining.friend_gift);
                    break;
                #region フレンド
                case Api.API.FRIEND_LIST:
                    mDataFriend = JsonMapper.ToObject<DataFriend>(json);
                    status = mDataFriend.status;
                    mDataCore.UpdateVersionCheck(mDataFriend);
                    mDataCore.UpdateHapperGem(mDataFriend.happer, mDataFriend.gem);
                    mDataCore.UpdateGift(mDataFriend.gift, mDataFriend.friend_gift);
                    break;
                case Api.API.FRIEND_SEARCH:  //ユーザIDで検索
                    mDataFriendSearch = JsonMapper.ToObject<DataFriendSearch>(json);
                    status = mDataFriendSearch.status;
                    mDataCore.UpdateVersionCheck(mDataFriendSearch);
                    mDataCore.UpdateHapperGem(mDataFriendSearch.happer, mDataFriendSearch.gem);
                    mDataCore.UpdateGift(mDataFriendSearch.gift, mDataFriendSearch.friend_gift);
                    break;
                // Delete, apply, accept, dismiss and the friend-gift get-all and send branches
                // parse into DataCommon and keep no field, so only the status and the shared
                // values are read.
                case Api.API.FRIEND_DELETE:
                    DataCommon delete = JsonMapper.ToObject<DataCommon>(json);
                    status = delete.status;
                    mDataCore.UpdateVersionCheck(delete);
                    mDataCore.UpdateHapperGem(delete.happer, delete.gem);
                    mDataCore.UpdateGift(delete.gift, delete.friend_gift);
                    break;
                case Api.API.FRIEND_RECCOMEND_LIST:  //おすすめリスト取得
                    mDataFriendReccomend = JsonMapper.ToObject<DataFriendReccomend>(json);
                    status = mDataFriendReccomend.status;
                    mDataCore.UpdateVersionCheck(mDataFriendReccomend);
                    mDataCore.UpdateHapperGem(mDataFriendReccomend.happer, mDataFriendReccomend.gem);
                    mDataCore.UpdateGift(mDataFriendReccomend.gift, mDataFriendReccomend.friend_gift);
                    break;
                case Api.API.FRIEND_APPLY:            //フレンド申請
                    DataCommon apply = JsonMapper.ToObject<DataCommon>(json);
                    status = apply.status;
                    mDataCore.UpdateVersionCheck(apply);
                    mDataCore.UpdateHapperGem(apply.happer, apply.gem);
                    mDataCore.UpdateGift(apply.gift, apply.friend_gift);
                    break;
                case Api.API.FRIEND_ACCEPT:           //フレンド承認
                    DataCommon accept = JsonMapper.ToObject<DataCommon>(json);
                    status = accept.status;
                    mDataCore.UpdateVersionCheck(accept);
                    mDataCore.UpdateHapperGem(accept.happer, accept.gem);
                    mDataCore.UpdateGift(accept.gift, accept.friend_gift);
                    break;
                case Api.API.FRIEND_DISSMISS:         //フレンド拒否
                    DataCommon dissmiss = JsonMapper.ToObject<DataCommon>(json);
                    status = dissmiss.status;
                    mDataCore.UpdateVersionCheck(dissmiss);
                    mDataCore.UpdateHapperGem(dissmiss.happer, dissmiss.gem);
                    mDataCore.UpdateGift(dissmiss.gift, dissmiss.friend_gift);
                    break;
                #region フレンド申請中一覧
                // Nested region: the branches from here through FRIEND_GIFT_SEND_ALL all follow
                // the common update pattern.
                case Api.API.FRIEND_REQUEST:
                    mDataFriendRequest = JsonMapper.ToObject<DataFriendRequest>(json);
                    status = mDataFriendRequest.status;
                    mDataCore.UpdateVersionCheck(mDataFriendRequest);
                    mDataCore.UpdateHapperGem(mDataFriendRequest.happer, mDataFriendRequest.gem);
                    mDataCore.UpdateGift(mDataFriendRequest.gift, mDataFriendRequest.friend_gift);
                    break;
			case Api.API.FRIEND_GIFT_LIST:
                    mDataFriendGift = JsonMapper.ToObject<DataFriendGift>(json);
                    status = mDataFriendGift.status;
                    mDataCore.UpdateVersionCheck(mDataFriendGift);
                    mDataCore.UpdateHapperGem(mDataFriendGift.happer, mDataFriendGift.gem);
                    mDataCore.UpdateGift(mDataFriendGift.gift, mDataFriendGift.friend_gift);
                    break;
                case Api.API.FRIEND_GIFT_GET:
                    mDataFriendGiftGet = JsonMapper.ToObject<DataFriendGiftGet>(json);
                    status = mDataFriendGiftGet.status;
                    mDataCore.UpdateVersionCheck(mDataFriendGiftGet);
                    mDataCore.UpdateHapperGem(mDataFriendGiftGet.happer, mDataFriendGiftGet.gem);
                    mDataCore.UpdateGift(mDataFriendGiftGet.gift, mDataFriendGiftGet.friend_gift);
                    break;
                case Api.API.FRIEND_GIFT_GET_ALL:
                    DataCommon friendget = JsonMapper.ToObject<DataCommon>(json);
                    status = friendget.status;
                    mDataCore.UpdateVersionCheck(friendget);
                    mDataCore.UpdateHapperGem(friendget.happer, friendget.gem);
                    mDataCore.UpdateGift(friendget.gift, friendget.friend_gift);
                    break;
                case Api.API.FRIEND_GIFT_SEND:
                    DataCommon friendsend = JsonMapper.ToObject<DataCommon>(json);
                    status = friendsend.status;
                    mDataCore.UpdateVersionCheck(friendsend);
                    mDataCore.UpdateHapperGem(friendsend.happer, friendsend.gem);
                    mDataCore.UpdateGift(friendsend.gift, friendsend.friend_gift);
                    break;
                case Api.API.FRIEND_GIFT_SEND_ALL:
                    DataCommon friendsendall = JsonMapper.ToObject<DataCommon>(json);
                    status = friendsendall.status;
                    mDataCore.UpdateVersionCheck(friendsendall);
                    mDataCore.UpdateHapperGem(friendsendall.happer, friendsendall.gem);
                    mDataCore.UpdateGift(friendsendall.gift, friendsendall.friend_gift);
                    break;
                #endregion
                #endregion フレンド

                case Api.API.USER_COMMENT:
                    mDataComment = JsonMapper.ToObject<DataComment>(json);
                    status = mDataComment.status;
                    mDataCore.UpdateVersionCheck(mDataComment);
                    mDataCore.UpdateHapperGem(mDataComment.happer, mDataComment.gem);
                    mDataCore.UpdateGift(mDataComment.gift, mDataComment.friend_gift);
                    break;
                // Here the text is cleared after the common updates. The order does not matter,
                // because those updates read the parsed object rather than json.
                case Api.API.RALRILIO_ID_SEARCH:
                    mDataRalrilioIdSearch = JsonMapper.ToObject<DataRalrilioIdSearch>(json);
                    status = mDataRalrilioIdSearch.status;
                    mDataCore.UpdateVersionCheck(mDataRalrilioIdSearch);
                    mDataCore.UpdateHapperGem(mDataRalrilioIdSearch.happer, mDataRalrilioIdSearch.gem);
                    mDataCore.UpdateGift(mDataRalrilioIdSearch.gift, mDataRalrilioIdSearch.friend_gift);
                    if (status == STATUS_SUCCESS)
                    {
                        //保存後=クリアする
                        json = string.Empty;
                    }
                    break;
                #region ランキング管理
                case Api.API.RANKING:
                    mDataRankingAll = JsonMapper.ToObject<DataRankingList>(json);
                    status = mDataRankingAll.status;
                    mDataCore.UpdateVersionCheck(mDataRankingAll);
                    mDataCore.UpdateHapperGem(mDataRankingAll.happer, mDataRankingAll.gem);
                    mDataCore.UpdateGift(mDataRankingAll.gift, mDataRankingAll.friend_gift);
                    break;
                // Reassigning api makes the PlayerPrefs key below GAME_FINISH, so
                // Reload(GAME_FINISH) returns this reply. api is an enum parameter, so the
                // caller's own value does not change.
                case Api.API.RANKING_GAME_FINISH_CLEAR:
                case Api.API.RANKING_GAME_FINISH_FAILD:
                    api = Api.API.GAME_FINISH;
                    mDataGameFinish = JsonMapper.ToObject<DataGameFinish>(json);
                    status = mDataGameFinish.status;
                    mDataCore.UpdateVersionCheck(mDataGameFinish);
                    mDataCore.UpdateHapperGem(mDataGameFinish.happer, mDataGameFinish.gem);
                    mDataCore.UpdateGift(mDataGameFinish.gift, mDataGameFinish.friend_gift);
                    break;
                #endregion

                #region ランキング管理
                // Filled into mDataGetHapperCount using the common update pattern.
                case Api.API.GEM_HAPPER_COUNT:
                    mDataGetHapperCount = JsonMapper.ToObject<DataGetHapperCount>(json);
                    status = mDataGetHapperCount.status;
                    mDataCore.UpdateVersionCheck(mDataGetHapperCount);
                    mDataCore.UpdateHapperGem(mDataGetHapperCount.happer, mDataGetHapperCount.gem);
                    mDataCore.UpdateGift(mDataGetHapperCount.gift, mDataGetHapperCount.friend_gift);
                    break;
                #endregion

                #region たいじランキング
                // The four mission branches each parse into their own type and apply the common
                // updates.
                case Api.API.MISSION:
                    mDataMission = JsonMapper.ToObject<DataMission>(json);
                    status = mDataMission.status;
                    mDataCore.UpdateVersionCheck(mDataMission);
                    mDataCore.UpdateHapperGem(mDataMission.happer, mDataMission.gem);
                    mDataCore.UpdateGift(mDataMission.gift, mDataMission.friend_gift);
                    break;
                case Api.API.MISSION_REWARD:
                    mDataMissionReward = JsonMapper.ToObject<DataMissionReward>(json);
                    status = mDataMissionReward.status;
                    mDataCore.UpdateVersionCheck(mDataMissionReward);
                    mDataCore.UpdateHapperGem(mDataMissionReward.happer, mDataMissionReward.gem);
                    mDataCore.UpdateGift(mDataMissionReward.gift, mDataMissionReward.friend_gift);
                    break;
                case Api.API.MISSION_CLEAR:
                    mDataMissionClear = JsonMapper.ToObject<DataMissionClear>(json);
                    status = mDataMissionClear.status;
                    mDataCore.UpdateVersionCheck(mDataMissionClear);
                    mDataCore.UpdateHapperGem(mDataMissionClear.happer, mDataMissionClear.gem);
                    mDataCore.UpdateGift(mDataMissionClear.gift, mDataMissionClear.friend_gift);
                    break;
                case Api.API.MISSION_REWARD_ALL:
                    mDataMissionAll = JsonMapper.ToObject<DataMissionAll>(json);
                    status = mDataMissionAll.status;
                    mDataCore.UpdateVersionCheck(mDataMissionAll);
                    mDataCore.UpdateHapperGem(mDataMissionAll.happer, mDataMissionAll.gem);
                    mDataCore.UpdateGift(mDataMissionAll.gift, mDataMissionAll.friend_gift);
                    break;
                #endregion


                // An API with no case leaves the status empty, so it is treated as a failure and
                // only the mDataError parse is attempted.
                default:
                    break;
            }

            //成功ならPlayerPrefsに保存
            if (status == STATUS_SUCCESS)
            {
                // Stores the encrypted reply under the enum's name. For example, a successful HOME
                // reply is kept under the key "HOME", which is the key Reload(Api.API.HOME) reads.
                string data = AESUtil.Encryipt(json);
                PlayerPrefs.SetString(api.ToString(), data);
                // PlayerPrefs.Save writes the preferences to disk now instead of waiting until the
                // app quits.
                PlayerPrefs.Save();

                result = true;
            }

            //変な形でエラーステータス帰ってきたらfalse
            if (status == STATUS_ERROR)
            {
                result = false;
            }

            //CLOSEDステータスならメンテナンスのスイッチON
            if (status == STATUS_CLOSED)
            {
                // Any handler updates made before this point stay in mDataCore even though the
                // call returns false.
                mDataCore.maint_on = true;
                result = false;
            }
        }
        //JSONをパースできない
        catch (JsonException ex)
        {
            // Text that cannot be mapped ends here. If the same text also fails to map to
            // DataError, mDataError keeps its old value.
            result = false;
        }
        //データベースから取得したUserID=nullとかで終了orErrorテーブル取得できないとこういう状況
        catch (NullReferenceException ex)
        {
            // A reply missing a nested object, or a still-null mDataCore, ends here.
            Debug.Log(ex.Message);
            result = false;
        }
        //ここまで来ているのに、何かエラーが出ている。
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
            result = false;
        }

        //エラーメッセージ格納
        if (!result)
        {
            // Every exception is swallowed here. After a false result whose text cannot be parsed
            // as DataError, mDataError may still hold an error from an earlier call.
            try
            {
                // Uses json as it is now. Branches clear it only on success, so the error reply
                // text is still present here.
                mDataError = JsonMapper.ToObject<DataError>(json);
            }
            catch (JsonException ex)
            {
            }
            catch (NullReferenceException ex)
            {
            }
            catch (Exception ex)
            {
            }
        }

        return result;
    }

    #region 画像読込
    /// <summary>
    /// Starts from a 512 by 512 texture before loading the file.
    /// </summary>
    public static Texture2D LoadImage(string name)
    {
        return LoadImage(name, 512, 512);
    }

    /// <summary>
    /// Reads the file at persistentDataPath plus "/" plus name. Texture2D.LoadImage resizes the
    /// texture to the decoded image, so width and height only set the starting size. A missing file
    /// makes File.ReadAllBytes throw, and that exception is not caught here.
    /// </summary>
    public static Texture2D LoadImage(string name, int width, int height)
    {
        //画像サイズ
        Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);

        //画像読込
        texture.LoadImage(File.ReadAllBytes(Application.persistentDataPath + "/" + name));

        return texture;
    }
    #endregion

    #region jsonから復元する
    /// <summary>
    /// Rebuilds a response field from the copy LoadJsonToData stored after the last success for
    /// that API. APIs without a case here, such as INFOM_GET_LIST or the friend APIs, are decrypted
    /// but nothing is assigned.
    /// </summary>
    public static void Reload(Api.API api)
    {
        // Any exception, whether from decrypting or from mapping, is swallowed and leaves every
        // field as it was.
        try
        {
            //Preferneceキー取得
            string cryptString = PlayerPrefs.GetString(api.ToString(), string.Empty);

            //復号化
            string plainString = AESUtil.Decrypt(cryptString);

            //リロードデータ無かったらスルー
            if (plainString.Length == 0)
            {
                // An empty decrypted text means there is nothing to restore, so the current field
                // values stay.
                return;
            }

            // Reload only assigns the field. The side effects of LoadJsonToData, such as the
            // mDataCore updates, HenshinMaster.Update and Navigation.UpdateAlertChange, are not
            // repeated.
            switch (api)
            {
                case Api.API.LOGIN:
                    mDataLogin = JsonMapper.ToObject<DataLogin>(plainString);
                    break;
                case Api.API.INFOM_GET_DETAIL:
                    mDataInfoDetail = JsonMapper.ToObject<DataInfoDetail>(plainString);
                    break;
                case Api.API.HOME:
                    mDataHome = JsonMapper.ToObject<DataHome>(plainString);
                    break;
                case Api.API.USER_NEW:
                    mDataUserNew = JsonMapper.ToObject<DataUserNew>(plainString);
                    break;
                case Api.API.USER_GET:
                    mDataUser = JsonMapper.ToObject<DataUser>(plainString);
                    break;
                case Api.API.QUEST_GET_LIST:
                    mDataQuest = JsonMapper.ToObject<DataQuest>(plainString);
                    break;
                case Api.API.CHANGE_GET_LIST:
                    mDataChange = JsonMapper.ToObject<DataChange>(plainString);
                    break;
                case Api.API.ENEMY_GET_LIST:
                    mDataEnemy = JsonMapper.ToObject<DataEnemy>(plainString);
                    break;
                case Api.API.GAME_START:
                    mDataGameStart = JsonMapper.ToObject<DataGameStart>(plainString);
                    break;
                // Also restores replies from the ranking finish APIs, because those were stored
                // under this key.
                case Api.API.GAME_FINISH:
                    mDataGameFinish = JsonMapper.ToObject<DataGameFinish>(plainString);
                    break;
                case Api.API.LOT:
                    mDataLot = JsonMapper.ToObject<DataLot>(plainString);
                    break;
                case Api.API.LOT_NM_1:
                    mDataLotNormal1 = JsonMapper.ToObject<DataLotNormal1>(plainString);
                    break;
                case Api.API.LOT_NM_10:
                    mDataLotNormal10 = JsonMapper.ToObject<DataLotNormal10>(plainString);
                    break;
                case Api.API.LOT_SP_1:
                    mDataLotSpecial1 = JsonMapper.ToObject<DataLotSpecial1>(plainString);
                    break;
                case Api.API.LOT_SP_10:
                    mDataLotSpecial10 = JsonMapper.ToObject<DataLotSpecial10>(plainString);
                    break;
                // Unlike the live branch, restoring this field calls neither HenshinMaster.Update
                // nor Navigation.UpdateAlertChange.
                case Api.API.CHANGE_HAVE_LIST:
                    mDataUserChange = JsonMapper.ToObject<DataUserChange>(plainString);
                    break;
                case Api.API.GIFT_GET_LIST:
                    mDataGift = JsonMapper.ToObject<DataGift>(plainString);
                    break;

                // Restores the RALRILIO_LOG reply. The RALRILIO_ID replies were cleared on success
                // and have no case here.
                case Api.API.RALRILIO_LOG:
                    mDataRalrilioLog = JsonMapper.ToObject<DataUserPointLogApply>(plainString);
                    break;
                case Api.API.USER_QUEST:
                    mDataUserQuest = JsonMapper.ToObject<DataUserQuest>(plainString);
                    break;
                case Api.API.GIFT_CHECK:
                    mDataGiftGet = JsonMapper.ToObject<DataGiftGet>(plainString);
                    break;
                case Api.API.SHOP_GET_ITEMS:
                    mDataShop = JsonMapper.ToObject<DataShop>(plainString);
                    break;
                case Api.API.CHANGE_EQUIP:
                    mDataUserChangeUser = JsonMapper.ToObject<DataUserChangeUser>(plainString);
                    break;
                case Api.API.USER_COMMENT:
                    mDataComment = JsonMapper.ToObject<DataComment>(plainString);
                    break;
            }
        }
        //JSONをパースできない
        catch (JsonException ex)
        {
            return;
        }
        //ここまで来ているのに、何かエラーが出ている。
        catch (Exception ex)
        {
            return;
        }
    }
    #endregion
}
