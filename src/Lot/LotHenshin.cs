/*
 * Drives one result slot after a lot. SetUp fills it from a LotResultData (icon, rarity
 * background, element frame, skill level and happer value) and makes it transparent.
 * StartAnimation plays "Open", and StopAnimation or ShowIcon then ends the animation. ShowIcon
 * greys the slot and then shows a New, SkillUp or Exchange badge. StopAnimation removes the Wait
 * image and invokes callback. SetUp must run first, because that is where anim is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace Lot
{
#pragma warning disable 414

    public class LotHenshin : MonoBehaviour
    {

#pragma warning restore 414

        private Animator anim;

        [SerializeField]
        private Image Slot;
        /// <summary>
        /// Static, so it is loaded by the first SetUp and shared by every instance afterwards.
        /// </summary>
        private static Sprite[] SpriteStarArray = null;

        [SerializeField]
        private Image Icon;

        [SerializeField]
        private Image Frame;
        private static Sprite[] SpriteFrameArray;

        [SerializeField]
        private Image Wait;

        [SerializeField]
        private Image SkillUp;

        [SerializeField]
        private Image New;

        [SerializeField]
        private Image Exchange;

        [SerializeField]
        private ChangeDetailScreen Detail;

        public DataChange_Response HenshinData { get; set; }

        public bool IsNewCharacter { get; set; }

        public string NextLv { get; set; }

        [System.Serializable]
        public class Callback : UnityEvent { };
        public Callback callback = new Callback();

        /// <summary>
        /// Copied from drop.happer. Any value above zero makes ShowIcon show Exchange instead of
        /// New or SkillUp.
        /// </summary>
        public int Happer { get; set; }

        public bool CanLongPress { get; set; }

        /// <summary>
        /// Starts "Open" from time 0 at normal speed.
        /// </summary>
        public void StartAnimation()
        {
            anim.speed = 0f;
            anim.enabled = true;
            anim.speed = 1;
            anim.Play("Open", 0, 0);
        }

        public void StopAnimation()
        {
            // Destroys the Wait object rather than only hiding it.
            Destroy(Wait.gameObject);
            anim.speed = 0;
            anim.enabled = false;
            callback.Invoke();
        }

        //アニメーションを強制終了させた時の処理
        public void ShowIcon()
        {
            // Unity compares a destroyed Wait as null, so after StopAnimation this block is passed
            // over.
            if (Wait != null && Wait.enabled)
            {
                Wait.enabled = false;
            }

            if (anim.enabled)
            {
                anim.Stop();
                anim.enabled = false;
            }

            // Each of the three images is set grey and then tweened in brightness from 0.7 to 0.5
            // over 1 s.
            Slot.color = Color.gray;
            Icon.color = Color.gray;
            Frame.color = Color.gray;
            iTween.ValueTo(Slot.gameObject, iTween.Hash(
                    "from", 0.7f,
                    "to", 0.5f,
                    "time", 1f,
                    "onupdate", (System.Action<System.Object>)((obj) =>
                    {
                        var value = float.Parse(obj.ToString());
                        Slot.color = new Color(value, value, value, 1);
                    })
                      ));

            iTween.ValueTo(Icon.gameObject, iTween.Hash(
                    "from", 0.7f,
                    "to", 0.5f,
                    "time", 1f,
                    "onupdate", (System.Action<System.Object>)((obj) =>
                    {
                        var value = float.Parse(obj.ToString());
                        Icon.color = new Color(value, value, value, 1);
                    })
                      ));

            // Only this Frame tween has an oncomplete handler, so the badges are set once, when
            // the dimming ends.
            iTween.ValueTo(Frame.gameObject, iTween.Hash(
                    "from", 0.7f,
                    "to", 0.5f,
                    "time", 1f,
                    "onupdate", (System.Action<System.Object>)((obj) =>
                    {
                        var value = float.Parse(obj.ToString());
                        Frame.color = new Color(value, value, value, 1);
                    }),
                    "oncomplete", (System.Action<System.Object>)((obj) =>
                    {
                        if (IsNewCharacter)
                        {
                            New.enabled = true;
                        }
                        else
                        {
                            SkillUp.enabled = true;
                        }

                        // Exchange replaces both the New and SkillUp badges.
                        if (Happer > 0)
                        {
                            New.enabled = false;
                            SkillUp.enabled = false;
                            Exchange.enabled = true;
                        }
                    })
              ));
        }

        /// <summary>
        /// All images start transparent and all badges hidden, so nothing shows before the
        /// animation. The long-press listener is added on each call.
        /// </summary>
        public void SetUp(LotResultData drop, bool isNew)
        {
            anim = GetComponent<Animator>();
            anim.speed = 0;
			Slot.color = Color.clear;
            Icon.color = Color.clear;
            Frame.color = Color.clear;
            SkillUp.enabled = false;
            New.enabled = false;
            Exchange.enabled = false;

            var longPress = Icon.GetComponent<LongPress>();
            longPress.onLongPress.AddListener(OnLongClick);

            if (SpriteStarArray == null)
            {
                SpriteStarArray = Resources.LoadAll<Sprite>("Puzzle/Tps/result_list_bg");
            }

            if (SpriteFrameArray == null)
            {
                SpriteFrameArray = Resources.LoadAll<Sprite>("Puzzle/Tps/icon_frames");
            }

            HenshinData = HenshinMaster.GetChangeData(drop.change_id);
            IsNewCharacter = isNew;
            Icon.sprite = DLImage.GetSprite(HenshinData.thumbnail_path, 512, 512);
            // Rarity 3 gives background index 2. Rarity 9 is capped at index 5. The frame sprite
            // is indexed directly by element_id.
            var starIndex = Mathf.Min(5, HenshinData.rarity - 1);
            Slot.sprite = SpriteStarArray[starIndex];
            Frame.sprite = SpriteFrameArray[HenshinData.element_id];
            NextLv = drop.skill_lv;
            Happer = drop.happer;
        }

        private void OnLongClick()
        {
            // Detail opens only when CanLongPress has been set.
            if (CanLongPress)
            {
                Detail.Show(HenshinData.id, null, null);
            }
        }
    }
}
