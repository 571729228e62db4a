/*
 * Fills the detail panel for one henshin from its HenshinMaster record by looking up child objects
 * by path, then shows the panel. Show also marks the henshin as seen in PlayerPrefs and refreshes
 * the navigation alert. The close button hides the panel and runs the callback Show stored. Awake
 * hides the panel, so it stays hidden until Show is called.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// へんしん詳細画面. へんしん一覧、ガチャ結果、パズル結果から開く.
/// </summary>
public class ChangeDetailScreen : MonoBehaviour
{
	/// <summary>倍率は小数3桁の緑字. 例: 1.25 は "(×1.250)".</summary>
	private const string FORMAT_STATUS = "(<color=green>×{0:0.000}</color>)";

	[SerializeField] private Button BtnClose;

	public Home.RankSprites SprRanks;
	public Home.ElementSprites SprElements;
	public Change.ChangeStarSprites SprStar;

	private Action closeAction;

	private void Awake()
	{
		BtnClose.onClick.AddListener(OnClose);
		gameObject.SetActive(false);
	}

	/// <summary>指定のへんしんを表示する. 開いた時と閉じた時の処理はnullでもよい.</summary>
	public void Show(int changeId, Action onOpen, Action onClose)
	{
		HenshinMaster.HenshinRecord record = HenshinMaster.GetRecord(changeId);

		// テキスト情報セット
		Find<Text>("TextChangeNo").text = "No." + record.No;
		Find<Text>("TextChangeName").text = record.Name;
		Find<Text>("TextChangeType").text = record.ChangeType;
		Find<Text>("TextChangeLv").text = record.Lv;
		Find<Text>("TextSkillLv").text = record.SkillLv;
		Find<Text>("TextTurn").text = record.SkillTurn + "ターン";
		Find<Text>("TextSkillDescript").text = record.SkillDesc;

		// レア度設定
		for (int i = 1; i <= 6; ++i)
		{
			// Sets six star slots, ImageStar1 to ImageStar6. With Rarity 4, stars 1 to 4 are lit
			// and stars 5 and 6 are off.
			Find<Image>("ImageStar" + i).sprite = record.Rarity >= i ? SprStar.StarOn : SprStar.StarOff;
		}

		// アイコンと属性枠
		Find<Image>("ImageChangeIcon").sprite = DLImage.GetSprite(record.IconPath, 110, 110);
		// An Attr outside the five handled elements leaves frame null, so the frame image gets a
		// null sprite.
		Sprite frame = null;
		switch (record.Attr)
		{
		case ((int)RalrilioAttr.FIRE):		frame = SprElements.fire; break;
		case ((int)RalrilioAttr.AQUA):		frame = SprElements.aqua; break;
		case ((int)RalrilioAttr.NATURAL):	frame = SprElements.natural; break;
		case ((int)RalrilioAttr.HOLY):		frame = SprElements.holy; break;
		case ((int)RalrilioAttr.DARK):		frame = SprElements.dark; break;
		}
		Find<Image>("ImageChangeFrame").sprite = frame;

		// 倍率とランク
		Find<Text>("PanelStatusInfoRank/TextLabelAttack").text = string.Format(FORMAT_STATUS, float.Parse(record.AtkRate));
		Find<Text>("PanelStatusInfoRank/TextLabelDefence").text = string.Format(FORMAT_STATUS, float.Parse(record.DefRate));
		Find<Text>("PanelStatusInfoRank/TextLabelHp").text = string.Format(FORMAT_STATUS, float.Parse(record.HpRate));
		Find<Text>("PanelStatusInfoRank/TextLabelRecover").text = string.Format(FORMAT_STATUS, float.Parse(record.HealRate));

		// Maps rank letters to sprites. A rank other than SS to E makes the Hashtable indexer
		// return null, so that image gets a null sprite.
		Hashtable hashRankImage = new Hashtable();
		hashRankImage.Add("SS", SprRanks.ss);
		hashRankImage.Add("S", SprRanks.s);
		hashRankImage.Add("A", SprRanks.a);
		hashRankImage.Add("B", SprRanks.b);
		hashRankImage.Add("C", SprRanks.c);
		hashRankImage.Add("D", SprRanks.d);
		hashRankImage.Add("E", SprRanks.e);
		Find<Image>("PanelStatusInfoValue/ImageAtk").sprite = hashRankImage[record.AtkRank] as Sprite;
		Find<Image>("PanelStatusInfoValue/ImageDef").sprite = hashRankImage[record.DefRank] as Sprite;
		Find<Image>("PanelStatusInfoValue/ImageHp").sprite = hashRankImage[record.HpRank] as Sprite;
		Find<Image>("PanelStatusInfoValue/ImageRec").sprite = hashRankImage[record.HealRank] as Sprite;

		// 見たへんしんは new 表示を消す
		PlayerPrefs.SetInt(changeId.ToString(), 1);
		Navigation.UpdateAlertChange();

		// The close callback is kept until the next Show replaces it. onOpen runs only after the
		// panel is active.
		closeAction = onClose;
		gameObject.SetActive(true);
		if (onOpen != null) onOpen();
	}

	private T Find<T>(string path)
	{
		// Throws if the path is not found, because the Find result is dereferenced directly.
		return transform.Find(path).GetComponent<T>();
	}

	private void OnClose()
	{
		SoundManager.PlaySE(SE.UI_TAP);
		gameObject.SetActive(false);
		if (closeAction != null) closeAction();
	}
}
