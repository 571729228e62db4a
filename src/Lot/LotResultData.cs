/*
 * Converts draw responses into lists of LotResultData copies, one per drawn result. Each method
 * loads the resource asset, instantiates a copy for each response and copies change_id,
 * user_change_id, skill_lv and happer, so single draws yield a one-element list. LotResultListData
 * bundles such a list with a gem flag and a list of DataUserchange_Response entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lot
{
	public class LotResultData : ScriptableObject
	{
		public int change_id;
		public int user_change_id;
		public string skill_lv;
		public int happer;

		public static List<LotResultData> ComvertN1 (DataLotnormal1_Response data)
		{
			var list = new List<LotResultData> ();

			// The asset itself is never changed; only the instantiated copy is filled.
			var res = Resources.Load ("Lot/Data/LotResultData") as LotResultData;
			var d = Instantiate (res);
			d.change_id = data.change_id;
			d.user_change_id = data.user_change_id;
			d.skill_lv = data.skill_lv;
			d.happer = data.happer;

			list.Add (d);

			return list;
		}

		public static List<LotResultData> ComvertN10 (List<DataLotnormal10_Response> dataList)
		{
			var list = new List<LotResultData> ();

			// The asset is loaded once and copied for every response in the list.
			var res = Resources.Load ("Lot/Data/LotResultData") as LotResultData;

			// Order follows the response list, and an empty list yields an empty result.
			dataList.ForEach (data => {

				var d = Instantiate (res);
				d.change_id = data.change_id;
				d.user_change_id = data.user_change_id;
				d.skill_lv = data.skill_lv;
				d.happer = data.happer;

				list.Add (d);
			});

			return list;
		}

		public static List<LotResultData> ComvertS1 (DataLotspecial1_Response data)
		{
			var list = new List<LotResultData> ();

			var res = Resources.Load ("Lot/Data/LotResultData") as LotResultData;
			var d = Instantiate (res);
			d.change_id = data.change_id;
			d.user_change_id = data.user_change_id;
			d.skill_lv = data.skill_lv;
			d.happer = data.happer;

			list.Add (d);

			return list;
		}

		public static List<LotResultData> ComvertS10 (List<DataLotspecial10_Response> dataList)
		{
			var list = new List<LotResultData> ();

			var res = Resources.Load ("Lot/Data/LotResultData") as LotResultData;

			dataList.ForEach (data => {

				var d = Instantiate (res);
				d.change_id = data.change_id;
				d.user_change_id = data.user_change_id;
				d.skill_lv = data.skill_lv;
				d.happer = data.happer;

				list.Add (d);
			});

			return list;
		}
			
	}

	/// <summary>
	/// isGem marks whether the results came from a gem draw; the two lists are stored as given.
	/// </summary>
	public class LotResultListData : ScriptableObject
	{
		public bool isGem;
		public List<LotResultData> dataList;
		public List<DataUserchange_Response> oldList;
	}

}
