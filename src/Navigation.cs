/*
 * Controls the alert badges on the navigation bar. Awake recomputes the shared alertChange flag
 * and hides the Home, Lot, Shop, Menu and Friend badges. Update then shows the Change badge from
 * alertChange, and the Friend badge while the friend-request list is non-empty. UpdateAlertChange
 * is static, so other code can refresh the flag for every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using static Api;
using System.Linq;

public class Navigation : MonoBehaviour
{
    private GameObject FriendAlert;

    void Awake()
    {
        UpdateAlertChange();

        transform.FindChild("ButtonHome").FindChild("ImageHomeAlert").gameObject.SetActive(false);

        transform.FindChild("ButtonLot").FindChild("ImageLotAlert").gameObject.SetActive(false);

        transform.FindChild("ButtonShop").FindChild("ImageShopAlert").gameObject.SetActive(false);

        transform.FindChild("ButtonMenu").FindChild("ImageMenuAlert").gameObject.SetActive(false);

        FriendAlert = transform.FindChild("ButtonFriend").FindChild("ImageFriendAlert").gameObject;
        FriendAlert.SetActive(false);
    }

    void Start()
    {

    }


    /// <summary>
    /// Static, so every Navigation and every caller of UpdateAlertChange share one value; Update
    /// reads it each frame, so a refresh shows on the next frame.
    /// </summary>
    static bool alertChange = false;

    void Update()
    {
        transform.FindChild("ButtonChange").FindChild("ImageChangeAlert").gameObject.SetActive(alertChange);

        // Each level is null-checked, so missing request data simply hides the badge.
        bool alertFriend = DataManager.mDataFriendRequest != null
            && DataManager.mDataFriendRequest.response != null
            && DataManager.mDataFriendRequest.response.Count > 0;
        FriendAlert.SetActive(alertFriend);
    }

    /// <summary>
    /// マスタのへんしんキャラ一覧をあつめる
    /// </summary>
    public static void UpdateAlertChange()
    {
        alertChange = false;

        // Leaves the badge off when either list is missing. Otherwise the join keeps only master
        // entries the user owns (mc.id matching uc.change_id) and uses each id's string form as a
        // PlayerPrefs key.
        if (DataManager.mDataUserChange == null || DataManager.mDataChange == null)
        {
            return;
        }

        // ユーザが獲得している全て
        var query = DataManager.mDataChange.response
            .Join(DataManager.mDataUserChange.response, mc => mc.id, uc => uc.change_id, (mc, uc) => new IdHolder<string>(mc.id.ToString()));

        // 未確認数
        foreach (var change in query)
        {
            // A stored count of 0, or no key at all, for change.ID marks an unseen entry. The first
            // one found turns the badge on and ends the scan.
            int cnt = PlayerPrefs.GetInt(change.ID, 0);
            if (cnt == 0)
            {
                alertChange = true;
                break;
            }
        }
    }
}
