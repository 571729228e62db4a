using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Each test starts from a clean game: no objects, the game's statics as at start, an empty
	/// persistentDataPath, and the server stand-in answering the shipped responses unless the test
	/// writes its own (Respond).
	/// </summary>
	public abstract class GameTest : IDisposable
	{
		static readonly string overrides = Path.Combine(Path.GetTempPath(), "game-tests-responses-" + Environment.ProcessId);
		static readonly Server.GameServer server;
		static readonly List<KeyValuePair<FieldInfo, object>> initial = new List<KeyValuePair<FieldInfo, object>>();
		static readonly Dictionary<object, object[]> initialItems = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);
		int firstRequest;
		protected readonly string DataPath;

		static GameTest()
		{
			Directory.CreateDirectory(overrides);
			server = new Server.GameServer(overrides);
			Player.Program.Setup();
			var assemblies = new[] { typeof(DataManager).Assembly, typeof(SfmtRand).Assembly };
			var types = assemblies.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters).ToList();
			var closed = types.SelectMany(t => Bases(t)).Where(b => b.IsConstructedGenericType && assemblies.Contains(b.Assembly));
			foreach (var t in types.Concat(closed).Distinct())
			{
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					var v = f.GetValue(null);
					initial.Add(new KeyValuePair<FieldInfo, object>(f, v));
					if (v is IList list && !(v is Array)) initialItems[v] = list.Cast<object>().ToArray();
				}
			}
		}
		static IEnumerable<Type> Bases(Type t) { for (var b = t.BaseType; b != null; b = b.BaseType) yield return b; }

		protected GameTest()
		{
			DataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", DataPath);
			foreach (var f in Directory.GetFiles(overrides, "*", SearchOption.AllDirectories)) File.Delete(f);
			Host.Reset();
			ResetStatics();
			Application.requests.Clear();
			Api.API_SERVER = server.Url;
			Api.IMG_SERVER = server.Url;
			firstRequest = server.Requests.Count;
		}

		/// <summary>Puts the game's static fields back as they were when the program started (list contents and event listeners too).</summary>
		static void ResetStatics()
		{
			foreach (var p in initial)
			{
				if (!p.Key.IsInitOnly) p.Key.SetValue(null, p.Value);
				if (p.Value is IList list && initialItems.TryGetValue(p.Value, out var items))
				{
					list.Clear();
					foreach (var i in items) list.Add(i);
				}
				if (p.Value is UnityEngine.Events.UnityEventBase e) e.RemoveAllListeners();
			}
		}

		public void Dispose()
		{
			Host.Reset();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}

		/// <summary>The server stand-in answers this API with the given body during this test.</summary>
		protected static void Respond(Api.API api, string json)
		{
			var file = Path.Combine(overrides, Api.GetApiName(api).Split('/')[0] + ".json");
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllText(file, json);
		}

		/// <summary>The requests that reached the server stand-in during this test.</summary>
		protected IReadOnlyList<Server.Request> Requests { get { return server.Requests.Skip(firstRequest).ToList(); } }
		protected IEnumerable<string> Paths { get { return Requests.Select(r => r.Path); } }

		/// <summary>Loads a scene through the Player's scene table and runs its first frames.</summary>
		protected static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			Host.Frames(2);
		}
		protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

		protected static void Tap(string name) { Assert.Null(Player.Commands.Tap(name)); Host.Seconds(0.5f); }
		protected static void Type(string name, string text) { Assert.Null(Player.Commands.Type(name, text)); Host.Frame(); }
		protected static GameObject Active(string name) { return Host.FindActive(name); }
		/// <summary>The text of the active object with this name.</summary>
		protected static string TextOf(string name)
		{
			var go = Host.FindActive(name);
			Assert.True(go != null, "no active object " + name);
			return go.GetComponent<Text>().text;
		}
		/// <summary>Runs the action with the device's culture set to the one named, then puts it back.</summary>
		protected static void InCulture(string name, Action action)
		{
			var culture = CultureInfo.CurrentCulture;
			CultureInfo.CurrentCulture = new CultureInfo(name);
			try { action(); }
			finally { CultureInfo.CurrentCulture = culture; }
		}
		protected static bool Until(Func<bool> condition, float seconds = 30f)
		{
			return Host.Until(condition, Mathf.CeilToInt(seconds / Time.deltaTime));
		}
	}
}
