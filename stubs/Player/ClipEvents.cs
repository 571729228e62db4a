// The events the missing animation clips would fire, as data: each line of ClipEvents/*.txt is
// "State Method..." or "ComponentType.State Method...", the methods in the order the clip calls
// them (see UnityEngine.Animator.clipEvents).
using System;
using System.IO;
using UnityEngine;

namespace Player
{
	public static class ClipEvents
	{
		public static void Load()
		{
			Animator.clipEvents.Clear();
			foreach (var file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "ClipEvents"), "*.txt"))
				foreach (var raw in File.ReadAllLines(file))
				{
					var line = raw.Trim();
					if (line.Length == 0 || line.StartsWith("#")) continue;
					var parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					Animator.clipEvents[parts[0]] = string.Join(" ", parts, 1, parts.Length - 1);
				}
		}
	}
}
