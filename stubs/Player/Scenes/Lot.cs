// Stand-in for the Unity scenes' contents: the scene-table entries for the Lot screens (Lot, LotPlay, LotResult).
using Lot;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	static partial class SceneTable
	{
		/// <summary>The lottery list (its row template is blank) and the confirmation dialog (0), whose held-count texts hold their format.</summary>
		static void Lot()
		{
			SystemObjects();
			NavigationAndStatus();
			Add<global::Lot.Lot>().Result = LotResults();
			var dialog = Dialogs(typeof(LotDialog)).Dialogs[0].transform;
			foreach (var count in new[] { "HaveCountHapper", "HaveCountGem" }) dialog.Find(count).GetComponent<Text>().text = "{0}：{1}{2}";
		}

		static void LotPlay()
		{
			var play = Add<global::Lot.LotPlay>();
			play.effect = GachaEffectPrefab();
			play.Result = LotResults();
		}

		/// <summary>The results: the slot template opens the scene's detail screen.</summary>
		static void LotResult()
		{
			var result = Add<global::Lot.LotResult>();
			result.Result = LotResults();
			result.GachaEffect = GachaEffectPrefab();
			Link(Add<LotHenshin>("LotResult/Slot"), "Detail", Add<ChangeDetailScreen>());
		}

		/// <summary>The asset the three scenes share: what Lot draws, LotPlay and LotResult show.</summary>
		static LotResultListData LotResults() { return Resources.Load<LotResultListData>("Lot/Data/LotResultListData"); }

		static GameObject GachaEffectPrefab()
		{
			var prefab = Prefab<GachaEffect>();
			prefab.GetComponent<GachaButtons>();
			return prefab;
		}
	}

	/// <summary>The effect prefab's buttons call GachaEffect (tree: OnTap, skip: Skip, end: GachaFinished); Instantiate here copies no listeners, so each copy wires its own.</summary>
	class GachaButtons : MonoBehaviour
	{
		void Awake()
		{
			var gacha = GetComponent<GachaEffect>();
			transform.Find("Canvas/Tree/TapTree").GetComponent<Button>().onClick.AddListener(gacha.OnTap);
			transform.Find("Canvas/BtnSkip").GetComponent<Button>().onClick.AddListener(gacha.Skip);
			transform.Find("Canvas/BtnGachaEnd").GetComponent<Button>().onClick.AddListener(gacha.GachaFinished);
		}
	}
}
