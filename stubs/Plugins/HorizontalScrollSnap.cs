// Stand-in for the Unity UI Extensions asset's HorizontalScrollSnap: pages are the children of its
// ScrollRect's content; the current page moves at once.
namespace UnityEngine.UI.Extensions
{
	[RequireComponent(typeof(ScrollRect))]
	public class HorizontalScrollSnap : MonoBehaviour
	{
		int current;

		int Pages { get { return Mathf.Max(1, GetComponent<ScrollRect>().content.childCount); } }

		public int CurrentScreen() { return current; }
		public void NextScreen() { GoToScreen(current + 1); }
		public void PreviousScreen() { GoToScreen(current - 1); }

		void GoToScreen(int page)
		{
			current = Mathf.Clamp(page, 0, Pages - 1);
			GetComponent<ScrollRect>().horizontalNormalizedPosition = Pages > 1 ? (float)current / (Pages - 1) : 0f;
		}
	}
}
