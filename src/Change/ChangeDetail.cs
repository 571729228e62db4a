/*
 * Fills the detail screen for one selected change in Awake, using Selected.ChangeData and
 * Selected.UserChangeData and finding each UI object by name in the scene. The illustration and
 * icon textures are loaded through DataManager.LoadImage into static fields. Static fields outlive
 * scene loads, so each visit destroys the textures left by the previous visit before loading new
 * ones. Turn, level and skill level come from the first entry in
 * DataManager.mDataUserChange.response whose change_id matches. Start then writes the PlayerPrefs
 * flag, keyed by the change id, that ChangeItem reads to decide whether to show the new badge.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using UnityEngine.SceneManagement;

namespace Change
{
	/// <summary>
	/// キセキ詳細.
	/// </summary>
    [System.Obsolete]
	public class ChangeDetail : MonoBehaviour
	{
		/// <summary>
		/// Rich-text template for each rate label: the value is shown in green after ×, with three
		/// decimals when the value is numeric.
		/// </summary>
		private const string FORMAT_STATUS = "(<color=green>×{0:0.000}</color>)";

		public SelectedChangeData Selected;
        public static Texture2D TextureChange;
		public Home.RankSprites SprRanks;
		public Home.ElementSprites SprElements;

		public ChangeStarSprites SprStar;

		private static Texture2D TextureIcon;

		void Awake()
		{
			DataChange_Response data = Selected.ChangeData;
			DataUserchange_Response userChange = Selected.UserChangeData;

			// ボタンオブジェクト
			GameObject.Find("ButtonBack").GetComponent<Button>().onClick.AddListener(() => {
				SoundManager.PlaySE(SE.UI_TAP);
				SceneManager.LoadScene("Change");
			});

			// 画像読み込み
			if (TextureChange != null) {
                        Destroy(TextureChange);
            }
            TextureChange = DataManager.LoadImage(ComUtil.filename(data.illust_path));
			// スプライト作成
            Sprite illustSprite = Sprite.Create(TextureChange, new Rect(0, 0, TextureChange.width, TextureChange.height), new Vector2(0.5f, 0.5f));
			GameObject.Find("SprRalrilio").GetComponent<SpriteRenderer>().sprite = illustSprite;

			// テキスト情報セット
			GameObject.Find("TextChangeNo").GetComponent<Text>().text = "No." + data.no;
			GameObject.Find("TextChangeName").GetComponent<Text>().text = data.name;
			GameObject.Find("TextSkillDescript").GetComponent<Text>().text = data.skill.text;
			// ターン数取得
			var ct = from p in DataManager.mDataUserChange.response
				where p.change_id == data.id
				select new {
				turn = p.skill_turn,
				lv = p.change_lv,
				slv = p.change_skill_lv
			};
			GameObject.Find("TextTurn").GetComponent<Text>().text = ct.ElementAt(0).turn + "ターン";

			// レア度設定
			for (int i=1; i<=6; ++i) {
				Image star = GameObject.Find("ImageStar"+i).GetComponent<Image>();
				if (data.rarity >= i) {
					star.sprite = SprStar.StarOn;
				} else {
					star.sprite = SprStar.StarOff;
				}
			}

			// アイコンセット
			if(TextureIcon != null)
			{
			    Destroy(TextureIcon);
				TextureIcon = null;
			}
			TextureIcon = DataManager.LoadImage(ComUtil.filename(data.thumbnail_path));
			illustSprite = Sprite.Create(TextureIcon, new Rect(0,0,TextureIcon.width,TextureIcon.height), new Vector2 (0.5f, 0.5f));
			GameObject.Find("ImageChangeIcon").GetComponent<Image>().sprite = illustSprite;
			illustSprite = null;

			// 属性アトリビュート画像
			Sprite spr = null;
			// An element_id outside the five listed values leaves spr null, which clears the frame
			// image.
			switch (data.element_id)
			{
			case ((int)RalrilioAttr.FIRE):		spr = SprElements.fire; break;
			case ((int)RalrilioAttr.AQUA):		spr = SprElements.aqua; break;
			case ((int)RalrilioAttr.NATURAL):	spr = SprElements.natural; break;
			case ((int)RalrilioAttr.HOLY):		spr = SprElements.holy; break;
			case ((int)RalrilioAttr.DARK):		spr = SprElements.dark; break;
			}
			GameObject.Find("ImageChangeFrame").GetComponent<Image>().sprite = spr;

			// レベルとスキルレベル取得
			GameObject.Find("TextChangeLv").GetComponent<Text>().text = ct.ElementAt(0).lv;
			// タイプ
			Text textType = GameObject.Find("TextChangeType").GetComponent<Text>();
			// The label's own scene text is the format string, so main_type fills its {0}
			// placeholder.
			textType.text = string.Format(textType.text, data.main_type);

			
			GameObject.Find("TextSkillLv").GetComponent<Text>().text = ct.ElementAt(0).slv;

			// ランク
			Transform goInfo;
			goInfo = GameObject.Find("PanelStatusInfoRank").transform;
			goInfo.transform.Find("TextLabelAttack").GetComponent<Text>().text =
					string.Format(FORMAT_STATUS, userChange.rate_attack);
			goInfo.transform.Find("TextLabelDefence").GetComponent<Text>().text =
					string.Format(FORMAT_STATUS, userChange.rate_defense);
			goInfo.transform.Find("TextLabelHp").GetComponent<Text>().text =
					string.Format(FORMAT_STATUS, userChange.rate_hp);
			goInfo.transform.Find("TextLabelRecover").GetComponent<Text>().text =
					string.Format(FORMAT_STATUS, userChange.rate_recovery);

			goInfo = GameObject.Find("PanelStatusInfoValue").transform;
			// Maps rank letters to sprites. A rank string that is not one of these seven keys
			// reads back null from the Hashtable and clears that image.
			Hashtable hashRankImage = new Hashtable();
			hashRankImage.Add("SS", SprRanks.ss);
			hashRankImage.Add("S", SprRanks.s);
			hashRankImage.Add("A", SprRanks.a);
			hashRankImage.Add("B", SprRanks.b);
			hashRankImage.Add("C", SprRanks.c);
			hashRankImage.Add("D", SprRanks.d);
			hashRankImage.Add("E", SprRanks.e);
			string key = "E";
			key = userChange.status_rank_attack;
			goInfo.transform.Find("ImageAtk").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = userChange.status_rank_defense;
			goInfo.transform.Find("ImageDef").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = userChange.status_rank_hp;
			goInfo.transform.Find("ImageHp").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;
			key = userChange.status_rank_recovery;
			goInfo.transform.Find("ImageRec").GetComponent<Image>().sprite = hashRankImage[key] as Sprite;

		}

		void Start()
		{
			Tutorial.Play();

			// Storing 1 under the change id marks this change as seen. ChangeItem treats a missing
			// key, which defaults to 0, as new.
			PlayerPrefs.SetInt(Selected.ChangeData.id.ToString(), 1);
			Navigation.UpdateAlertChange();
		}
    }
}
