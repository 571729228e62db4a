/*
 * Runs the ranking screen with three tabs, overall, class and friends, shown as pages of a
 * horizontal snap scroller. Start reads the ranking data already held by DataManager. When no
 * event is running or the overall or class list is empty, it shows a closing message instead.
 * Otherwise it prints the remaining time and hands each list to its RankingList. Tab clicks move
 * the scroller one page at a time toward the chosen tab.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;
using System.Collections;

namespace Ranking
{
    public class Ranking : MonoBehaviour
    {
		private enum RankingType
		{
			ALL,
			CLASS,
			FRIEND,
			NUN
		}
		private RankingType RType;
		[SerializeField]
		private HorizontalScrollSnap Snap;
		private bool IsNone { get; set; }

        [SerializeField]
        private Text TextTime;
        [SerializeField]
        private Text TextUpTime;
        [SerializeField]
        private Transform DialogParent;
        [SerializeField]
		private Button Back;
        /// <summary>
        /// Indexed by the RankingType values ALL, CLASS and FRIEND, so the element order must match
        /// them.
        /// </summary>
        [SerializeField]
        private RankingList[] RankingList = new RankingList[3];

        void Awake()
        {
            Back.onClick.AddListener(() =>
            {
                SceneManager.LoadScene("Event");
            });

        }
		void Start()
        {
            DataRankingList data = DataManager.mDataRankingAll;
            // The friend list is not checked, so an empty one still lets the screen open.
            var isNone = data.response.remaind == 0 || IsNullOrEmpty(data.response.ralrilio_class.ranking) || IsNullOrEmpty(data.response.all.ranking);
            if ( isNone ) 
            {
                TextTime.text = string.Empty;
                TextUpTime.text = "終了";
                string message = "次のランキングじゅぎょうが開催されるまでお待ち下さい";
                ComUtil.SetBlur(true);
                Transform bg = DialogParent.FindChild("PanelBackBlack");
                bg.gameObject.SetActive(true);
                OkDialog.ShowDialog(DialogParent, message, () =>
                    {
                        ComUtil.SetBlur(false);
                        bg.gameObject.SetActive(false);
                    });
                return;
            }

			// For example, 90061 seconds remaining shows 1日 01:01; the seconds are dropped.
			DateTime remaind = DateTime.Now.AddSeconds( data.response.remaind );
			TimeSpan span = remaind - DateTime.Now;
			TextTime.text = span.Days + "日 "
				+ span.Hours.ToString("D2")  + ":"
					+ span.Minutes.ToString("D2");
			            
            RankingList[(int)RankingType.ALL].SetUp(data.response.all);
            RankingList[(int)RankingType.CLASS].SetUp(data.response.ralrilio_class);
            RankingList[(int)RankingType.FRIEND].SetUp(data.response.friend);
		}

		/// <summary>
		/// タブがクリックされた
		/// </summary>
		public void OnTabClick(int tab)
		{
			RankingType clickType = (RankingType)tab;

			//既に押されている場合は無視
			if (RType == clickType) {
				return;
			}
			// RType starts at ALL. Moving from ALL (0) to FRIEND (2) gives 2 and calls NextScreen
			// twice. Equal tabs return above, so move is never 0.
			int move = tab - (int)RType;
			RType = clickType;


			if (move > 0) {
				StartCoroutine(Next(move));
			} else {
				StartCoroutine(Prev(move));
			}

		}

		private IEnumerator Next(int move)
		{
			//次へ
			if (move > 0) {

				for (int i = 0; i < move; i++) {
					int current = Snap.CurrentScreen ();
					var next = current + 1;
					//次へ
					Snap.NextScreen ();

					// Waits for the snap to reach each page before stepping again.
					yield return new WaitWhile (() => next != Snap.CurrentScreen ());
				}
			}
		}


		private IEnumerator Prev(int move)
		{
			//前へ
			if (move < 0) {
				move = move * -1;//マイナスをとる
				for (int i = 0; i < move; i++) {
					int current = Snap.CurrentScreen ();
					var prev = current - 1;
					//前へ
					Snap.PreviousScreen ();

					yield return new WaitWhile (() => prev != Snap.CurrentScreen ());

				}
			}
		}

        private static bool IsNullOrEmpty(ICollection<DataRankingList_Response_Ranking_Player> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
