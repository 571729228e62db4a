// The scene table: what each scene that src loads holds, since the scenes themselves are engine
// data that is not here. Each scene is a method of this class named like the scene (one file per
// area in Scenes/). Objects are made and given their components first, then switched on in order
// (Host.Build), so every object of the scene exists before the first Awake, as when Unity loads a
// scene.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Player
{
	public static partial class SceneTable
	{
		static readonly List<GameObject> building = new List<GameObject>();

		/// <summary>Builds the named scene (the hook SceneManager calls); an unknown name prints and builds nothing.</summary>
		public static void Build(string scene)
		{
			var method = typeof(SceneTable).GetMethod(scene, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
			if (method == null) { Console.WriteLine("no scene " + scene); return; }
			building.Clear();
			Host.Build(() => method.Invoke(null, null));
			building.Clear();
		}

		/// <summary>The object at a path ("Canvas/Panel/Button"), made while the scene builds.</summary>
		static GameObject Obj(string path)
		{
			var parts = path.Split(new[] { '/' }, 2);
			var root = building.FirstOrDefault(g => g.name == parts[0]);
			if (root == null)
			{
				root = new GameObject(parts[0]);
				building.Add(root);
			}
			return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
		}

		/// <summary>Adds a T on the object at path (default: the type's name).</summary>
		static T Add<T>(string path = null) where T : Component
		{
			return Obj(path ?? typeof(T).Name).AddComponent<T>();
		}

		/// <summary>An object that the scene holds switched off.</summary>
		static GameObject Hidden(string path)
		{
			var go = Obj(path);
			go.SetActive(false);
			return go;
		}

		/// <summary>A blank prefab asset holding T (what a scene's serialized prefab reference holds).</summary>
		static GameObject Prefab<T>(string name = null) where T : Component
		{
			var prefab = Resources.Load<GameObject>("Player/Prefabs/" + (name ?? typeof(T).Name));
			prefab.GetComponent<T>();
			return prefab;
		}
		static GameObject Prefab(Type type)
		{
			var prefab = Resources.Load<GameObject>("Player/Prefabs/" + type.Name);
			prefab.GetComponent(type);
			return prefab;
		}

		/// <summary>The scene's DialogController with its dialog prefabs by index (a null type leaves that index empty).</summary>
		static DialogCreator.DialogController Dialogs(params Type[] dialogs)
		{
			var controller = Add<DialogCreator.DialogController>();
			controller.Dialogs = dialogs.Select(t => t == null ? null : Prefab(t)).ToArray();
			return controller;
		}
	}
}
