/*
 * Turns a ScrollRect into a horizontal pager over its visible ISlidePage children. Init runs
 * SetUp, which forces clamped horizontal scrolling, records the content's anchored position for
 * each page and jumps to StartingPage. Update then eases the content toward LerpTarget, which
 * NextPage, PrevPage and the end of a drag set to a recorded page position, and shows the 1-based
 * page number in the Page label.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions{

	[RequireComponent(typeof(ScrollRect))]
	public class HorizontalSlide : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {
		#region ===== val =====

		[Range(1,500)]
		public int StartingPage = 1;
		[SerializeField] private UnityEngine.UI.Button Next, Prev;
		[SerializeField] private UnityEngine.UI.Text Page;

		private ScrollRect Scroll;
		private RectTransform Content;
		private int PageCount = 1;

		private bool init = false;
		public bool Inited { get { return init; } }
		private List<Vector2> PagePozList = new List<Vector2>();
		
		/// <summary>
		/// Set in SetUp as offsetMax.x minus anchoredPosition.x at the start page; CurrentPage
		/// treats it as the full scroll width.
		/// </summary>
		private float ContentSize;

		private bool IsLerp = false;
		private Vector2 LerpTarget;

		// ページが切り替わったかを判断するために使う変数
		private int tmpCurrent = 0;

		// スワイプ回数＆スワイプ判定
		private int swipeCounter = 0;
		private bool swipeTimer = false;
		private bool startDrag = false;
		#endregion


		#region ===== Method =====

		public int CurrentPage {
			get {
				// With 4 pages and ContentSize 1200, an offset of 300 gives 300/1200×4 = 1, so the
				// result is 4 − 1 = 3.
				float disx = Mathf.Abs(Content.offsetMax.x);
				disx = Mathf.Clamp(disx, 1.0f, ContentSize - 1f);
				float page = (disx/ContentSize) * PageCount;
				return PageCount - Mathf.RoundToInt(page);
			}
		}
		
		// Update is called once per frame
		void Update () {
			if (IsLerp) {
				// A factor of 7.5×deltaTime closes about a quarter of the remaining gap per frame
				// at 30 fps, so movement slows near the target.
				Content.anchoredPosition = Vector2.Lerp(Content.anchoredPosition, LerpTarget, 7.5f*Time.deltaTime);
				// 位置の誤差が 0.005f より小さくなったら補間を終了する
				if (Vector2.Distance(Content.anchoredPosition, LerpTarget) < 0.005f) {
					IsLerp = false;
				}
			}

			if (Inited && Page) {
				Page.text = (CurrentPage + 1).ToString();
			}

			if (swipeTimer) {
				swipeCounter++;
			}
		}
	

		public void Init() {
			StartCoroutine(SetUp());
		}

		IEnumerator SetUp () {
			Scroll = GetComponent<ScrollRect>();
			Scroll.horizontal = true;
			Scroll.vertical = false;
			Scroll.movementType = ScrollRect.MovementType.Clamped;
			Scroll.inertia = false;
			Content = Scroll.content;

			// Inactive children are skipped, and only those whose IsVisible is true count as
			// pages.
			var children = Scroll.content.GetComponentsInChildren<ISlidePage>(false);
			PageCount = children.Count(child => child.IsVisible());

			if (PageCount > 0) {
				for (int i = 0; i < PageCount; i++) {
					// Samples each page by setting the normalized position to i/(PageCount−1),
					// e.g. 0, 0.5 and 1 for three pages, then reading back the anchored position.
					Scroll.horizontalNormalizedPosition = (float)i / (PageCount - 1);
					var poz = Content.anchoredPosition;
					// Rounds x to two leading digits: −1234 gives log 3, pow 100 and −1200; values
					// with magnitude under 10 are kept as is.
					var log = (int)Mathf.Log10(Mathf.Abs(poz.x));
					if (log > 0) {
						var pow = Mathf.Max(1f, Mathf.Pow(10f, log - 1));
						var val = Mathf.CeilToInt(Mathf.Round(poz.x/pow) * pow);
						poz = new Vector2(val, poz.y);
					}
					PagePozList.Add(poz);
				}
			}

			Canvas.ForceUpdateCanvases();
			yield return null;

			// StartingPage is 1-based and must not exceed the number of recorded pages.
			int startIndex = StartingPage - 1;

			Scroll.horizontalNormalizedPosition = (float)startIndex / (PageCount - 1);
			Content.anchoredPosition = PagePozList[startIndex];
			ContentSize = Content.offsetMax.x - Content.anchoredPosition.x;

			if(Next) {
				Next.onClick.AddListener(NextPage);
			}
			if(Prev) {
				Prev.onClick.AddListener(PrevPage);
			}

			init = true;
		}

		public void NextPage() {
			var currentPage = CurrentPage;
			// CurrentPage indexes PagePozList, so the target is the neighbouring recorded
			// position; nothing happens on the last page.
			if (currentPage < PageCount - 1) {
				IsLerp = true;
				LerpTarget = PagePozList[currentPage + 1];
			}
		}
		public void PrevPage() {
			var currentPage = CurrentPage;
			if (currentPage > 0) {
				IsLerp = true;
				LerpTarget = PagePozList[currentPage - 1];
			}
		}


		public void OnBeginDrag (PointerEventData eventData) {
			swipeCounter = 0; // スワイプ回数を 0 にセット
			swipeTimer = true; // スワイプ回数の測定判定をオンにする
			tmpCurrent = CurrentPage; // 現在ページを tmpCurrent に代入する
		}
	
		/// <summary>
		/// Any drag stops easing; after a drag ends, startDrag makes the next OnDrag rerun
		/// OnBeginDrag, resetting the counter and tmpCurrent.
		/// </summary>
		public void OnDrag (PointerEventData eventData) {
			IsLerp = false;

			if(startDrag) {
				OnBeginDrag(eventData);
				startDrag = false;
			}
		}

		public void OnEndDrag (PointerEventData eventData) {
			startDrag = true;

			if (Scroll.horizontal) {
				// 指を離したとき 指が離れたところから一番近いページにスナップさせる
				IsLerp = true;
				LerpTarget = FindClosestFrom(Content.anchoredPosition);
			}
		}

		private void NextPageCommand () {
			// ページが最大でないなら
			if (tmpCurrent < PageCount - 1) {
				// 入力を受け付けないようにする
				if (Next) {
					Next.interactable = false;
				}
				if (Prev) {
					Prev.interactable = false;
				}
				// ページを次へ移動させる
				IsLerp = true;
				LerpTarget = PagePozList[tmpCurrent + 1];
			}
		}

		private void PrevPageCommand () {
			// ページが最小でないなら
			if (tmpCurrent > 0) {
				// 入力を受け付けないようにする
				if (Next) {
					Next.interactable = false;
				}
				if (Prev) {
					Prev.interactable = false;
				}
				// ページを前へ移動させる
				IsLerp = true;
				LerpTarget = PagePozList[tmpCurrent - 1];
			}
		}

		/// <summary>
		/// Linear search over all recorded positions; ties keep the earlier page, and an empty list
		/// returns (0,0).
		/// </summary>
		Vector2 FindClosestFrom(Vector2 start) {
			Vector3 closest = Vector3.zero;
			float distance = Mathf.Infinity;

			foreach(Vector3 position in PagePozList) {
				if(Vector3.Distance(start, position) < distance) {
					distance = Vector3.Distance(start, position);
					closest = position;
				}
			}
			return closest;
		}
		#endregion
	}

}
