/*
 * Displays a friend's profile panel: name, level, star and henshin counts, the equipped henshin's
 * icon, frame, name and levels, and the comment. Update polls until Data is set and then fills
 * every field once, using HenshinMaster for the henshin's name, thumbnail and element. If no
 * master entry exists, the icon and frame are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Friend
{
    public class FriendStatus : UIBehaviour
    {
        [SerializeField]
        private Text PlayerName;
        [SerializeField]
        private Text PlayerLv;
        [SerializeField]
        private Text StarCount;
        [SerializeField]
        private Text ChangeCount;
        [SerializeField]
        private Image Icon;
        [SerializeField]
        private Image Frame;
        [SerializeField]
        private Text ChangeName;
        [SerializeField]
        private Text ChangeLv;
        [SerializeField]
        private Text SkillLv;
        [SerializeField]
        private Text Comment;
        /// <summary>
        /// Indexed by the henshin's element_id to choose the frame sprite.
        /// </summary>
        [SerializeField]
        private Sprite[] Frames = new Sprite[5];

        /// <summary>
        /// Set after the first fill. Assigning Data again later does not refresh the panel.
        /// </summary>
        private bool init = false;

        public FriendItemData Data
        {
            get; set;
        }

        private void Update()
        {
            if (!init && Data != null)
            {
                // Each text's current content is its format template. For example, "Lv.{0}" with
                // playerLv 12 gives "Lv.12".
                PlayerName.text = string.Format(PlayerName.text, Data.playerName);
                PlayerLv.text = string.Format(PlayerLv.text, Data.playerLv);
                StarCount.text = string.Format(StarCount.text, Data.starCount);
                ChangeCount.text = string.Format(ChangeCount.text, Data.henshinCount);

                var data = GetHenshin(Data.henshinId);
                Sprite icon = GetHenshinIcon(Data.henshinId);
                if(icon != null)
                {
                    Icon.sprite = icon;
                }
                else
                {
                    Icon.sprite = null;
                    // With no thumbnail the image is made transparent, so no empty white box
                    // shows.
                    Icon.color = Color.clear;
                }
                
                int attr = GetAttr(Data.henshinId);
                if (attr >= 0)
                {
                    // element_id is used as an index, so it must fall within Frames. -1 from
                    // GetAttr means there is no master entry.
                    Frame.sprite = Frames[attr];
                }
                else
                {
                    Frame.sprite = null;
                    Frame.color = Color.clear;
                }

                // Empty when no henshin master data exists for the id.
                ChangeName.text = data != null ? data.name : string.Empty;
                ChangeLv.text = Data.equipHenshinLv;
                SkillLv.text = Data.equipHenshinSkillLv;
                Comment.text = Data.comment;

                this.init = true;
            }
        }

        private DataChange_Response GetHenshin(int id)
        {
            return HenshinMaster.GetChangeData(id);
        }

        private Sprite GetHenshinIcon(int id)
        {
            Sprite spr = null;
            var henshin = GetHenshin(id);
            if(henshin != null)
            {
                // The thumbnail is requested at 110 by 110. It stays null when the id has no
                // master entry.
                spr = DLImage.GetSprite(henshin.thumbnail_path,110,110);
            }
            return spr;
        }

        private int GetAttr(int id)
        {
            // -1 stands for "no henshin found" and is what makes Update hide the frame.
            int attr = -1;
            var henshin = GetHenshin(id);
            if(henshin != null)
            {
                attr = henshin.element_id;
            }
            return attr;
        }
    }
}
