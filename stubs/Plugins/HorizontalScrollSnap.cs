// Stand-in for the Unity UI Extensions asset's HorizontalScrollSnap: pages are the children of its
// ScrollRect's content; the current page moves at once, by call or by a swipe.
namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(ScrollRect))]
	public class HorizontalScrollSnap : MonoBehaviour, EventSystems.IEndDragHandler
	{
		int current;

		int Pages { get { return Mathf.Max(1, GetComponent<ScrollRect>().content.childCount); } }

		public int CurrentScreen() { return current; }
		public void NextScreen() { GoToScreen(current + 1); }
		public void PreviousScreen() { GoToScreen(current - 1); }
		/// <summary>A swipe to the left shows the next page, to the right the previous one.</summary>
		public void OnEndDrag(EventSystems.PointerEventData data) { GoToScreen(current + (data.position.x < data.pressPosition.x ? 1 : -1)); }

		void GoToScreen(int page)
		{
			current = Mathf.Clamp(page, 0, Pages - 1);
			GetComponent<ScrollRect>().horizontalNormalizedPosition = Pages > 1 ? (float)current / (Pages - 1) : 0f;
		}
	}
}
