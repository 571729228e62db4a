/*
 * Builds the overall ranking list and scrolls it to the player's row. Create wires the information
 * button and collects players into RankingItemData rows. When the player is not found, it adds the
 * player's own row at the end. It then feeds the scroll controller and sets the scroll position a
 * frame later. OnClick opens the ranking information dialog over a dark backdrop and blur.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using Menu;

namespace Ranking
{
    public class RankingAll : RankingList
    {
        private const int infoId = 1000000001;

        [SerializeField]
        Transform DialogParent;
		[SerializeField]
        Button BtnConfirm;

        [SerializeField]
        RankingScrollController ScrollCtrl;

        [SerializeField]
        ScrollRect Scroll;

        protected override IEnumerator Create()
        {
            BtnConfirm.onClick.AddListener(OnClick);

			// ExistInfo decides whether the information dialog can be opened.
			BtnConfirm.interactable = ExistInfo;

            bool existMyRank;
            int rankPos;
            var dataList = GetDataList(out existMyRank, out rankPos);

            yield return null;

            float position = 1f;
            if (existMyRank)
            {
                // Normalized 1 is the top. With 10 rows and the player at position 2, offset is
                // 0.1 and position is 1 - 0.2 + 0.1 = 0.9; position 0 stays at the top.
                float offset = 1f / dataList.Count;
                position = rankPos > 0 ?
                     1f - ((float)rankPos / dataList.Count) + offset : 1f;
            }
            else
            {
                var player = CreateSelf();
                if (player != null)
                {
                    dataList.AddLast(RankingItemData.Create(player, true));
                    // The self row is the last one, so the view jumps to the bottom; when
                    // CreateSelf returns null, the view stays at the top.
                    position = 0f;
                }
            }

            yield return null;

            ScrollCtrl.UpdateDataList(dataList.ToList());
            ScrollCtrl.Init();

            //　1フレーム遅らせないと描画が追いつかない
            yield return null;

            // Forces layout so the content size is final before the normalized position is
            // applied.
            Canvas.ForceUpdateCanvases();
            Scroll.verticalNormalizedPosition = position;
        }

        private LinkedList<RankingItemData> GetDataList(out bool isMine, out int rankPos)
        {
            isMine = false;
            rankPos = -1;

            var result = new LinkedList<RankingItemData>();
            // rankPos is the player's row number in result. Players whose change_id
            // HenshinMaster lacks are skipped and take no row.
            foreach (var model in Data.ranking.Select((player, index) => new { player, index }))
            {
                var player = model.player;
                var mine = IsMyRank(Data, player);

                if (HenshinMaster.Exists(model.player.change_id))
                {
                    result.AddLast(RankingItemData.Create(player, mine));
                    if (mine)
                    {
                        isMine = true;
                        // A second matching row would overwrite these values with its own
                        // position.
                        rankPos = result.Count - 1;
                    }
                }
            }

            return result;
        }

        private void OnClick()
        {
            SoundManager.PlaySE(SE.UI_TAP);
            // The tap sound plays even when a tap is refused.
            if (TapTimer.CanTap == false) { return; }

            var datas = Data.information;
            var bg = DialogParent.FindChild("PanelBackBlack");

            var model = new InfoDetailDialogModel();
            model.title = datas.title;
            model.startDate = string.Empty;
            model.data.imgUrl = datas.image_path;
            model.data.description = datas.message;
            // The detail link is passed only when link_flag is above 0.
            model.data.detailUrl = datas.link_flag > 0 ? datas.url : string.Empty;
            // Closing undoes the backdrop and blur set below before dismissing the dialog.
            model.negativeClick.AddListener(() =>
            {
                bg.gameObject.SetActive(false);
                ComUtil.SetBlur(false);
                DialogCreator.DialogController.Instance.Dismiss();
            });

            bg.gameObject.SetActive(true);
            ComUtil.SetBlur(true);
            DialogCreator.DialogController.Instance.ShowModal<InfoDetailDialogModel>((int)DialogType.CloseIcon, DialogParent, model);
        }
    }
}
