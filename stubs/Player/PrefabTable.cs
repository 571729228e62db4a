// The prefab table: what the prefabs that src loads from Resources hold, since they are engine
// data that is not here. Each area's file in Scenes/ registers its paths; the engine stand-in
// calls Build with each blank asset when it first makes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
	public static partial class PrefabTable
	{
		static Dictionary<string, Action<UnityEngine.Object>> prefabs;

		static bool Register(string path, Action<UnityEngine.Object> fill)
		{
			(prefabs ?? (prefabs = new Dictionary<string, Action<UnityEngine.Object>>()))[path] = fill;
			return true;
		}

		public static void Build(string path, UnityEngine.Object asset)
		{
			if (prefabs != null && prefabs.TryGetValue(path, out var fill)) fill(asset);
		}
	}
}
