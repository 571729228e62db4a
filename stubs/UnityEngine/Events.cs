// Stand-in for UnityEngine.Events (UnityEvent family) and UnityEngine.EventSystems (pointer and
// drag handler interfaces, PointerEventData, UIBehaviour).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
	public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
		public void RemoveAllListeners() { listeners.Clear(); }
		/// <summary>
		/// Always 0: listeners set in the inspector don't exist here.
		/// </summary>
		public int GetPersistentEventCount() { return 0; }
		protected void Add(Delegate d) { if (d != null) listeners.Add(d); }
		protected void Remove(Delegate d) { listeners.Remove(d); }
		/// <summary>Calls each listener; one that throws is logged and the rest still run, as in Unity.</summary>
		protected void Each<T>(Action<T> call) where T : Delegate
		{
			foreach (var d in listeners.ToArray())
				try { call((T)d); } catch (Exception e) { Debug.LogException(e); }
		}
		public int ListenerCount { get { return listeners.Count; } }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { Each<UnityAction>(d => d()); }
	}
	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }
		public void RemoveListener(UnityAction<T0> call) { Remove(call); }
		public void Invoke(T0 a0) { Each<UnityAction<T0>>(d => d(a0)); }
	}
	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1) { Each<UnityAction<T0, T1>>(d => d(a0, a1)); }
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1, T2 a2) { Each<UnityAction<T0, T1, T2>>(d => d(a0, a1, a2)); }
	}
	[Serializable]
	public class UnityEvent<T0, T1, T2, T3> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2, T3> call) { Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2, T3> call) { Remove(call); }
		public void Invoke(T0 a0, T1 a1, T2 a2, T3 a3) { Each<UnityAction<T0, T1, T2, T3>>(d => d(a0, a1, a2, a3)); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		public bool used { get; private set; }
		public void Use() { used = true; }
		public GameObject selectedObject;
	}
	public struct RaycastResult
	{
		public GameObject gameObject;
		public Vector3 worldPosition;
		public Vector2 screenPosition;
		public bool isValid { get { return gameObject != null; } }
	}
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public PointerEventData(EventSystem eventSystem) { }
		public Vector2 position, pressPosition, delta;
		public int pointerId, clickCount = 1;
		public float clickTime;
		public bool dragging, eligibleForClick = true;
		public InputButton button;
		public GameObject pointerPress, pointerDrag, pointerEnter, rawPointerPress;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
	}

	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>
		/// Never set by the stub, whereas Unity's EventSystem makes itself current when enabled.
		/// </summary>
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject;
		public void SetSelectedGameObject(GameObject go) { currentSelectedGameObject = go; }
	}

	/// <summary>Sends pointer events as the event system would: to the nearest object up the hierarchy that handles them.</summary>
	public static class ExecuteEvents
	{
		public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
		{
			// A handler counts even when disabled, so it ends the climb and ExecuteHierarchy then
			// skips it; Unity passes over objects whose handlers are all disabled.
			for (var t = root != null ? root.transform : null; t != null; t = t.parent)
				if (t.gameObject.GetComponents<T>().Length > 0) return t.gameObject;
			return null;
		}
		public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
		{
			var target = GetEventHandler<T>(root);
			if (target == null) return null;
			foreach (var h in target.GetComponents<T>())
				if (!(h is Behaviour b) || b.isActiveAndEnabled)
					try { functor(h, data); } catch (Exception e) { Debug.LogException(e); }
			return target;
		}
	}
}
