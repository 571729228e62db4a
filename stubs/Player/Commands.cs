// The Player's commands, one a line: tap NAME, hold NAME SECONDS, type NAME TEXT, slide NAME VALUE,
// drag NAME X1 Y1 X2 Y2, wait SECONDS, show, quit. Each command is followed by one second of frames.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
	public static class Commands
	{
		/// <summary>Runs one command line; returns what it prints, or null.</summary>
		public static string Run(string line)
		{
			var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			string output = null;
			try
			{
				switch (parts[0])
				{
					case "tap": output = Tap(parts[1]); break;
					case "hold": output = Hold(parts[1], Number(parts[2])); break;
					case "type": output = Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
					case "slide": output = Slide(parts[1], Number(parts[2])); break;
					case "drag":
						var xy = parts[2].Split(' ').Select(Number).ToArray();
						output = Drag(parts[1], new Vector2(xy[0], xy[1]), new Vector2(xy[2], xy[3]));
						break;
					case "wait": Host.Seconds(Number(parts[1])); return null;
					case "show": return Show();
					default: return "unknown command " + parts[0];
				}
			}
			catch (IndexOutOfRangeException) { return "usage: " + parts[0] + " needs more arguments"; }
			Host.Seconds(1f);
			return output;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static GameObject Find(string name, out string error)
		{
			var go = Host.FindActive(name);
			error = go == null ? "no active object " + name : null;
			return go;
		}

		/// <summary>Clicks the active object: its Button when interactable, else its pointer handlers.</summary>
		public static string Tap(string name)
		{
			var go = Find(name, out var error);
			if (go == null) return error;
			var data = Pointer(go);
			var button = go.GetComponents<Button>().FirstOrDefault();
			if (button != null && button.IsInteractable())
			{
				button.onClick.Invoke();
				return null;
			}
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			if (button == null) Send<IPointerClickHandler>(go, data, (h, d) => h.OnPointerClick(d));
			return null;
		}

		/// <summary>A long press: pointer down, frames for the given seconds, pointer up.</summary>
		public static string Hold(string name, float seconds)
		{
			var go = Find(name, out var error);
			if (go == null) return error;
			var data = Pointer(go);
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			Host.Seconds(seconds);
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			return null;
		}

		/// <summary>Types into an InputField: the text changes, then the edit ends.</summary>
		public static string Type(string name, string text)
		{
			var go = Find(name, out var error);
			if (go == null) return error;
			var field = go.GetComponent<InputField>();
			field.text = text;
			field.onEndEdit.Invoke(field.text);
			return null;
		}

		public static string Slide(string name, float value)
		{
			var go = Find(name, out var error);
			if (go == null) return error;
			go.GetComponent<Slider>().value = value;
			return null;
		}

		/// <summary>Pointer down, begin drag, a drag step each frame to the end point, end drag, pointer up.</summary>
		public static string Drag(string name, Vector2 from, Vector2 to, int steps = 5)
		{
			var go = Find(name, out var error);
			if (go == null) return error;
			go = Under(go, from);
			var data = Pointer(go);
			data.position = data.pressPosition = from;
			data.pointerDrag = go;
			Send<IPointerDownHandler>(go, data, (h, d) => h.OnPointerDown(d));
			Send<IBeginDragHandler>(go, data, (h, d) => h.OnBeginDrag(d));
			for (int i = 1; i <= steps; i++)
			{
				var next = Vector2.Lerp(from, to, (float)i / steps);
				data.delta = next - data.position;
				data.position = next;
				data.dragging = true;
				Send<IDragHandler>(go, data, (h, d) => h.OnDrag(d));
				Host.Frame();
			}
			Send<IEndDragHandler>(go, data, (h, d) => h.OnEndDrag(d));
			Send<IPointerUpHandler>(go, data, (h, d) => h.OnPointerUp(d));
			return null;
		}

		static PointerEventData Pointer(GameObject go)
		{
			return new PointerEventData(EventSystem.current) { pointerPress = go, pointerCurrentRaycast = new RaycastResult { gameObject = go } };
		}

		/// <summary>Sends a pointer event to the nearest object up the hierarchy that handles it.</summary>
		static void Send<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> call) where T : IEventSystemHandler
		{
			ExecuteEvents.ExecuteHierarchy<T>(go, data, (h, d) => call(h, (PointerEventData)d));
		}

		/// <summary>A touch area with no pointer handlers of its own: the press lands on the enabled handler under the point, as a raycast would.</summary>
		static GameObject Under(GameObject area, Vector2 screen)
		{
			if (ExecuteEvents.GetEventHandler<IPointerDownHandler>(area) != null || ExecuteEvents.GetEventHandler<IBeginDragHandler>(area) != null) return area;
			var hit = area.GetComponentsInChildren<IPointerDownHandler>().OfType<Behaviour>().Where(b => b.isActiveAndEnabled)
				.OrderBy(b => Vector2.Distance(Camera.main.WorldToScreenPoint(b.transform.position), screen)).FirstOrDefault();
			return hit != null ? hit.gameObject : area;
		}

		/// <summary>The scene's name, then each active Text and Button.</summary>
		public static string Show()
		{
			var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name);
			foreach (var go in Host.ActiveObjects())
			{
				foreach (var t in go.GetComponents<Text>())
					if (t.enabled && t.text.Length > 0) sb.Append("\ntext ").Append(go.name).Append(": ").Append(t.text.Replace("\n", "\\n"));
				foreach (var b in go.GetComponents<Button>())
					sb.Append("\nbutton ").Append(go.name).Append(b.IsInteractable() ? "" : " (disabled)");
			}
			return sb.ToString();
		}
	}
}
