/*
 * Shows an enemy's hit points through an EnemyHpGauge and pops up a damage number above it. SetUp
 * must run before Damage, because it picks the digit sprite sheet for the enemy's element that
 * CreateValueImage indexes by digit. Damage builds one Image per digit under NumberArea and lays
 * them out around x = 12. It then tweens the area upward with iTween and clears it, while the
 * gauge counts down. Heal only moves the gauge, and IsDead reads the gauge's current value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
    public class EnemyHp : MonoBehaviour
    {
        private EnemyHpGauge gauge;
        private Sprite[] SpriteNum;
        private Sprite[] SpriteMinus;
        private RalrilioAttr Attr;
        private Transform NumberArea;

        public bool IsDead
        {
            get
            {
                return this.gauge.Now == 0;
            }
        }

        void Awake()
        {
            // The minus sprite is later picked from this sheet by the numeric value of Attr.
            this.SpriteMinus = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_number_minus");
            this.gauge = base.GetComponent<EnemyHpGauge>();
            this.NumberArea = base.transform.FindChild("NumberArea");
        }

        public void SetUp(EnemyStatusData data)
        {
            this.Attr = data.attr;

            // An element outside these five leaves SpriteNum as it was, which is null on the first
            // SetUp.
            switch (data.attr)
            {
                case RalrilioAttr.FIRE:
                    this.SpriteNum = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_fire_number");
                    break;
                case RalrilioAttr.AQUA:
                    this.SpriteNum = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_water_number");
                    break;
                case RalrilioAttr.NATURAL:
                    this.SpriteNum = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_leaf_number");
                    break;
                case RalrilioAttr.HOLY:
                    this.SpriteNum = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_light_number");
                    break;
                case RalrilioAttr.DARK:
                    this.SpriteNum = Resources.LoadAll<Sprite>("Puzzle/Tps/attr_dark_number");
                    break;
            }
            this.gauge.SetUp(data);
        }

        public void Heal(int value)
        {
            this.gauge.CountUp(value);
        }

        public void Damage(int value)
        {
            CreateValueImage(value);
            ValueImageAnimation();
            this.gauge.CountDown(value);
        }

        /// <summary>
        /// Raises NumberArea by 15 local units over one second. On completion it destroys every
        /// digit object and puts the area back at local (0, 5, 0), which resets x and z as well.
        /// Destroy is deferred to the end of the frame, so counting through childCount while
        /// destroying still reaches every child.
        /// </summary>
        private void ValueImageAnimation()
        {
            Hashtable hashtable = new Hashtable();
            hashtable.Add("y", this.NumberArea.localPosition.y + 15f);
            hashtable.Add("time", 1f);
            hashtable.Add("islocal", true);
            hashtable.Add("oncompleteparams", this.NumberArea);
            hashtable.Add("oncomplete", new System.Action<object>((object obj) =>
            {
                var t = obj as Transform;
                for (var i = 0; i < t.childCount; i++)
                {
                    Object.Destroy(t.GetChild(i).gameObject);
                }
                t.localPosition = Vector3.up * 5;
            }));
            iTween.MoveTo(this.NumberArea.gameObject, hashtable);
        }

        /// <summary>
        /// Digits are created from the last character, so the list starts with the ones digit,
        /// named Num_(length-1). For 305 the list is 5, 0, 3, named Num_2, Num_1, Num_0. Each
        /// character selects the SpriteNum entry at its digit value, and a value of 0 yields one
        /// digit.
        /// </summary>
        private void CreateValueImage(int value)
        {
            bool isMinus = (value < 0);
            string valueStr = value.ToString().Replace("-", string.Empty);
            int length = valueStr.Length;

            List<GameObject> numberImageArray = new List<GameObject>();
            for (int i = 0; i < length; i++)
            {
                var obj = new GameObject("Num_" + (length - (1 + i)));
                obj.transform.SetParent(this.NumberArea);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                UnityEngine.UI.Image img = obj.AddComponent<UnityEngine.UI.Image>();
                int index = int.Parse(valueStr[valueStr.Length - 1 - i].ToString());
                img.sprite = SpriteNum[index];
                // SetNativeSize sets sizeDelta, which SetValueImagePos and the minus placement
                // read as widths.
                img.SetNativeSize();
                numberImageArray.Add(obj);
            }
            SetValueImagePos(numberImageArray);

            if (isMinus)
            {
                var obj = new GameObject("Minus");
                obj.transform.SetParent(this.NumberArea);
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                UnityEngine.UI.Image img = obj.AddComponent<UnityEngine.UI.Image>();
                img.sprite = SpriteMinus[(int)Attr];
                img.SetNativeSize();
                // The minus goes directly left of the last list entry, the most significant digit,
                // spaced by half of each width.
                var target = numberImageArray[numberImageArray.Count - 1].GetComponent<RectTransform>();
                var posX = target.anchoredPosition.x - (target.sizeDelta.x / 2 + img.rectTransform.sizeDelta.x / 2);
                img.rectTransform.anchoredPosition = new Vector2(posX, 0);
            }
        }

        /// <summary>
        /// Centres the digits on x = 12, with lower list indices to the right, and each step moves
        /// pos to the far edge of the digit just placed. For an even count the seam between the two
        /// middle entries sits at 12. With 1234 the list is 4, 3, 2, 1, so 3 then 4 go rightward
        /// from 12 and 2 then 1 go leftward. For an odd count the middle entry is centred on 12 and
        /// the rest fan out from its edges.
        /// </summary>
        private void SetValueImagePos(List<GameObject> goArray)
        {
            bool isEven = goArray.Count % 2 == 0;
            int middle = Mathf.CeilToInt(goArray.Count / 2f);
            middle = middle < 1 ? 1 : middle;
            if (isEven)
            {
                //偶数
                var pos = 12f;
                for (int i = middle - 1; i >= 0; i--)
                {
                    var image = goArray[i].GetComponent<UnityEngine.UI.Image>();
                    image.rectTransform.anchoredPosition = new Vector2(pos + image.rectTransform.sizeDelta.x / 2, 0);
                    pos = image.rectTransform.anchoredPosition.x + (image.rectTransform.sizeDelta.x / 2);
                }

                pos = 12f;
                for (int i = middle; i < goArray.Count; i++)
                {
                    var image = goArray[i].GetComponent<UnityEngine.UI.Image>();
                    image.rectTransform.anchoredPosition = new Vector2(pos - image.rectTransform.sizeDelta.x / 2, 0);
                    pos = image.rectTransform.anchoredPosition.x - (image.rectTransform.sizeDelta.x / 2);
                }
            }
            else
            {
                //奇数
                var image = goArray[middle - 1].GetComponent<UnityEngine.UI.Image>();
                image.rectTransform.anchoredPosition = new Vector2(12f, 0);
                var pos = image.rectTransform.anchoredPosition.x + (image.rectTransform.sizeDelta.x / 2);
                for (int i = middle - 2; i >= 0; i--)
                {
                    var numImage = goArray[i].GetComponent<UnityEngine.UI.Image>();
                    numImage.rectTransform.anchoredPosition = new Vector2(pos + numImage.rectTransform.sizeDelta.x / 2, 0);
                    pos = numImage.rectTransform.anchoredPosition.x + (numImage.rectTransform.sizeDelta.x / 2);
                }
                pos = image.rectTransform.anchoredPosition.x - (image.rectTransform.sizeDelta.x / 2);
                // The left side is laid out mirrored, so the centre digit's left edge is negated.
                pos = -1f * pos;
                for (int i = middle; i < goArray.Count; i++)
                {
                    var numImage = goArray[i].GetComponent<UnityEngine.UI.Image>();
                    numImage.rectTransform.anchoredPosition = new Vector2((-1f) * (pos + numImage.rectTransform.sizeDelta.x / 2), 0);
                    pos = (-1f) * numImage.rectTransform.anchoredPosition.x + (numImage.rectTransform.sizeDelta.x / 2);
                }
            }
        }

        /// <summary>
        /// Both fades run as coroutines started on this component, so they stop if its GameObject
        /// is deactivated or destroyed.
        /// </summary>
        public void FadeOut()
        {
            StartCoroutine(this.gauge.FadeOut());
        }

        public void FadeIn()
        {
            StartCoroutine(this.gauge.FadeIn());
        }
    }
}
