/*
 * Shows a login-bonus panel for one of four reward kinds, chosen by the type passed to the static
 * Show method. Show reaches the panel through the static instance, which Awake sets. It hides
 * every reward child, then fills and turns on only those for the chosen type, using DataManager
 * data for an illustration and NumSprites via GetNumSprite for digits.
 */
using UnityEngine;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace Home
{
    public class HomeLoginBonus : MenuBase
    {
        /// <summary>
        /// Digit images 0 to 9, assigned in the inspector and read by GetNumSprite for type 4.
        /// </summary>
        public NumSprites NumSpr;
        /// <summary>
        /// Illustration texture for type 3, kept static so the next type 3 call destroys it before
        /// loading another, keeping at most one loaded.
        /// </summary>
        static Texture2D TextureChange;
        /// <summary>
        /// Set in Awake; Show must not run before the component has awoken.
        /// </summary>
        public static HomeLoginBonus instance;
        [System.Serializable]
        public class NumSprites
        {
            public Sprite Num0;
            public Sprite Num1;
            public Sprite Num2;
            public Sprite Num3;
            public Sprite Num4;
            public Sprite Num5;
            public Sprite Num6;
            public Sprite Num7;
            public Sprite Num8;
            public Sprite Num9;
        }

        // Use this for initialization
        void Awake()
        {
            base.Awake();
            instance = this;
        }

        void Start()
        {

        }
        void Update()
        {

        }

        /// <summary>
        /// Type 1 and type 2 show count beside an icon, type 3 shows the illustration whose record
        /// matches id, and type 4 draws count as digit images. Any other type opens the panel with
        /// every reward child hidden.
        /// </summary>
        public static void Show(int type, int count = 0, int id = 0)
        {
            // Hide everything first so children left on by an earlier call do not appear beside
            // the new reward.
            instance.transform.FindChild("ImageGem").gameObject.SetActive(false);
            instance.transform.FindChild("ImageHapper").gameObject.SetActive(false);
            instance.transform.FindChild("Image10").gameObject.SetActive(false);
            instance.transform.FindChild("Image01").gameObject.SetActive(false);
            instance.transform.FindChild("ImagePt").gameObject.SetActive(false);
            instance.transform.FindChild("TextPointGet").gameObject.SetActive(false);
            instance.transform.FindChild("ImageChange").gameObject.SetActive(false);
            switch (type)
            {
                case 1:
                    instance.transform.FindChild("ImageHapper").gameObject.SetActive(true);
                    // The #,0 format groups thousands, so 12345 prints with a separator; type 2
                    // appends the number without grouping.
                    instance.transform.FindChild("TextPointGet").GetComponent<Text>().text = string.Format("<color=#009944>ハッパー {0:#,0}枚</color><color=#331100> ゲット!</color>", count);
                    instance.transform.FindChild("TextPointGet").gameObject.SetActive(true);
                    break;
                case 2:
                    instance.transform.FindChild("ImageGem").gameObject.SetActive(true);
                    instance.transform.FindChild("TextPointGet").GetComponent<Text>().text = "<color=#0099FF>ほうせき " + count + "個</color> <color=#331100> ゲット!</color>";
                    instance.transform.FindChild("TextPointGet").gameObject.SetActive(true);
                    break;
                case 3:
                    // The query runs lazily at ElementAt below, which throws if no record has this
                    // id; only the first match is used.
                    var illustPaths = from p in DataManager.mDataChange.response where p.id == id select p.illust_path;
                    if (TextureChange != null)
                    {
                        Destroy(TextureChange);
                    }
                    TextureChange = DataManager.LoadImage(ComUtil.filename(illustPaths.ElementAt(0)));
                    // The sprite covers the whole texture, with its pivot at the centre.
                    Sprite spr = Sprite.Create(TextureChange, new Rect(0, 0, TextureChange.width, TextureChange.height), new Vector2(0.5f, 0.5f));
                    instance.transform.FindChild("ImageChange").GetComponent<Image>().sprite = spr;
                    instance.transform.FindChild("ImageChange").GetComponent<Image>().SetNativeSize();
                    instance.transform.FindChild("ImageChange").gameObject.SetActive(true);
                    break;
                case 4:
                    // Splits count into tens and ones, so 37 gives 3 and 7. For 5, the tens digit
                    // is 0 and its image stays hidden. Counts of 100 or more, or below 0, yield a
                    // digit outside 0 to 9, for which GetNumSprite returns null.
                    int num10 = count / 10;
                    int num01 = count % 10;
                    instance.transform.FindChild("Image10").GetComponent<Image>().sprite = instance.GetNumSprite(num10);
                    instance.transform.FindChild("Image01").GetComponent<Image>().sprite = instance.GetNumSprite(num01);
                    if(num10 > 0)
                    {
                        instance.transform.FindChild("Image10").gameObject.SetActive(true);
                        instance.transform.FindChild("Image10").GetComponent<Image>().SetNativeSize();
                    }
                    instance.transform.FindChild("Image01").gameObject.SetActive(true);
                    instance.transform.FindChild("Image01").GetComponent<Image>().SetNativeSize();
                    instance.transform.FindChild("ImagePt").gameObject.SetActive(true);
                    instance.transform.FindChild("TextPointGet").GetComponent<Text>().text = "Pontaポイント<color=#331100> ゲット!</color>";
                    instance.transform.FindChild("TextPointGet").gameObject.SetActive(true);
                    break;
                default:
                    break;
            }
            // The panel is activated after its children are set, even for unknown types.
            instance.gameObject.SetActive(true);
        }

        /// <summary>
        /// Any value other than 0 to 9 falls through the switch and returns null.
        /// </summary>
        Sprite GetNumSprite(int num)
        {
            Sprite spr = null;
            switch (num)
            {
                case 0:
                    spr = NumSpr.Num0;
                    break;
                case 1:
                    spr = NumSpr.Num1;
                    break;
                case 2:
                    spr = NumSpr.Num2;
                    break;
                case 3:
                    spr = NumSpr.Num3;
                    break;
                case 4:
                    spr = NumSpr.Num4;
                    break;
                case 5:
                    spr = NumSpr.Num5;
                    break;
                case 6:
                    spr = NumSpr.Num6;
                    break;
                case 7:
                    spr = NumSpr.Num7;
                    break;
                case 8:
                    spr = NumSpr.Num8;
                    break;
                case 9:
                    spr = NumSpr.Num9;
                    break;
            }
            return spr;
        }
    }
}
