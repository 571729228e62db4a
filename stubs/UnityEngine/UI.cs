// Stand-in for UnityEngine.UI: the components keep their values as plain fields and raise their
// events; nothing is drawn. Button clicks and pointer handlers are what the Player's `tap` reaches.
using System;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual void SetNativeSize() { }
		public void SetAllDirty() { }
		public void SetVerticesDirty() { }
		/// <summary>
		/// Sets the alpha of color at once, whereas Unity tweens the CanvasRenderer's colour over
		/// the duration and leaves the color field unchanged; CrossFadeColor below likewise assigns
		/// color where Unity tweens.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
		public void CrossFadeColor(Color target, float duration, bool ignoreTimeScale, bool useAlpha) { color = target; }
	}
	public abstract class MaskableGraphic : Graphic { public bool maskable = true; }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
		public int fontSize = 14;
		public TextAnchor alignment;
		public FontStyle fontStyle;
		public Font font;
		public bool supportRichText = true, resizeTextForBestFit;
		public float lineSpacing = 1;
		/// <summary>
		/// Width here is the character count times fontSize, and height is fontSize times the
		/// number of lines, whereas Unity measures the text with its font.
		/// </summary>
		public float preferredWidth { get { return value.Length * fontSize; } }
		public float preferredHeight { get { return fontSize * (1 + value.Split('\n').Length - 1); } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		/// <summary>
		/// Reads and writes sprite itself, whereas in Unity overrideSprite is a separate value that
		/// is shown instead of sprite when set, without changing sprite.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public Type type;
		public FillMethod fillMethod;
		public int fillOrigin;
		public float fillAmount = 1f;
		public bool fillClockwise = true, preserveAspect;
		public Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
	}

	public class Mask : UIBehaviour { public bool showMaskGraphic = true; }
	public class RectMask2D : UIBehaviour { }
	public class Shadow : UIBehaviour { public Color effectColor; public Vector2 effectDistance; }
	public class Outline : Shadow { }

	public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		bool interactableValue = true;
		public bool interactable { get { return interactableValue; } set { interactableValue = value; } }
		public Transition transition = Transition.ColorTint;
		Graphic target;
		public Graphic targetGraphic { get { return target ?? (target = GetComponent<Image>()); } set { target = value; } }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
		/// <summary>
		/// Returns only this object's own flag, whereas Unity also gives false when an enclosing
		/// CanvasGroup is not interactable.
		/// </summary>
		public virtual bool IsInteractable() { return interactableValue; }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
		public virtual void OnPointerDown(PointerEventData eventData) { }
		public virtual void OnPointerUp(PointerEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent clicked = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (IsActive() && IsInteractable()) clicked.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		bool on;
		/// <summary>
		/// No group is told of the change here, unlike Unity, where turning a toggle on makes its
		/// ToggleGroup switch the others off.
		/// </summary>
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
		public void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}
	public class ToggleGroup : UIBehaviour { public bool allowSwitchOff; }

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue = 0f, maxValue = 1f;
		public bool wholeNumbers;
		float current;
		public float value
		{
			get { return current; }
			set
			{
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (current == v) return;
				current = v;
				onValueChanged.Invoke(v);
			}
		}
		public float normalizedValue { get { return Mathf.InverseLerp(minValue, maxValue, value); } set { this.value = Mathf.Lerp(minValue, maxValue, value); } }
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		public float size = 0.2f;
		public int numberOfSteps;
		float current;
		public float value { get { return current; } set { float v = Mathf.Clamp01(value); if (current == v) return; current = v; onValueChanged.Invoke(v); } }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum LineType { SingleLine, MultiLineSubmit, MultiLineNewline }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public int characterLimit;
		public ContentType contentType;
		public LineType lineType;
		public Text textComponent;
		public Graphic placeholder;
		public bool isFocused;
		string value = "";
		/// <summary>Setting the text raises onValueChanged, as typing does; the limit cuts it as the field would.</summary>
		public string text
		{
			get { return value; }
			set
			{
				var v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (this.value == v) return;
				this.value = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		public void ActivateInputField() { isFocused = true; }
		public void DeactivateInputField() { isFocused = false; }
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }
		public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
		[Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
		RectTransform contentValue, viewportValue;
		/// <summary>
		/// When unset, content and viewport are looked up by the child paths Viewport/Content and
		/// Viewport. Unity does no such lookup, and without a viewport it uses the ScrollRect's own
		/// rect.
		/// </summary>
		public RectTransform content { get { return contentValue ?? (contentValue = (RectTransform)transform.Find("Viewport/Content")); } set { contentValue = value; } }
		public RectTransform viewport { get { return viewportValue ?? (viewportValue = (RectTransform)transform.Find("Viewport")); } set { viewportValue = value; } }
		public bool horizontal = true, vertical = true, inertia = true;
		public MovementType movementType = MovementType.Elastic;
		public float elasticity = 0.1f, decelerationRate = 0.135f, scrollSensitivity = 1f;
		public Vector2 velocity;
		public Scrollbar horizontalScrollbar, verticalScrollbar;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 position = new Vector2(0, 1);
		public Vector2 normalizedPosition { get { return position; } set { if (position == value) return; position = value; onValueChanged.Invoke(value); } }
		/// <summary>Also moves the content as Unity does: its left edge to -value × (content width - viewport width).</summary>
		public float horizontalNormalizedPosition
		{
			get { return position.x; }
			set
			{
				normalizedPosition = new Vector2(value, position.y);
				float x = content.sizeDelta.x * content.pivot.x - value * (content.sizeDelta.x - viewport.sizeDelta.x);
				if (Mathf.Abs(content.anchoredPosition.x - x) > 0.01f) content.anchoredPosition = new Vector2(x, content.anchoredPosition.y);
			}
		}
		/// <summary>
		/// Only stores the value and raises onValueChanged, whereas Unity also moves the content
		/// vertically.
		/// </summary>
		public float verticalNormalizedPosition { get { return position.y; } set { normalizedPosition = new Vector2(position.x, value); } }
		public void StopMovement() { velocity = Vector2.zero; }
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
	}

	public abstract class LayoutGroup : UIBehaviour { public RectOffset padding = new RectOffset(); public TextAnchor childAlignment; }
	public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup { public float spacing; }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class GridLayoutGroup : LayoutGroup { public Vector2 cellSize = new Vector2(100, 100), spacing; }
	public class LayoutElement : UIBehaviour { public float minWidth, minHeight, preferredWidth, preferredHeight; }
	public class ContentSizeFitter : UIBehaviour { }
	/// <summary>
	/// Does nothing, whereas Unity lays out the given tree at once.
	/// </summary>
	public static class LayoutRebuilder { public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { } }
	public class CanvasScaler : UIBehaviour { }
	public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
	public class RectOffset { public int left, right, top, bottom; }
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public sealed class Canvas : Behaviour
	{
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool overrideSorting;
		public RenderMode renderMode;
		public Camera worldCamera;
		public float scaleFactor = 1f;
		/// <summary>The one layout src waits for: a ContentSizeFitter beside a HorizontalLayoutGroup takes its active children's width.</summary>
		public static void ForceUpdateCanvases()
		{
			foreach (UI.ContentSizeFitter fitter in FindObjectsOfType(typeof(UI.ContentSizeFitter)))
			{
				var group = fitter.GetComponents<UI.HorizontalLayoutGroup>().FirstOrDefault();
				if (group == null) continue;
				var rt = (RectTransform)fitter.transform;
				var kids = rt.children.Where(c => c.gameObject.activeSelf).Cast<RectTransform>().ToList();
				float width = group.padding.left + group.padding.right + kids.Sum(c => c.sizeDelta.x) + group.spacing * Mathf.Max(0, kids.Count - 1);
				rt.sizeDelta = new Vector2(width, rt.sizeDelta.y);
			}
		}
	}
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
	public class Font : Object { }
}
