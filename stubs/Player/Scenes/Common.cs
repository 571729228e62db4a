// Stand-in for the Unity scenes' contents: the scene-table entries for what every screen scene shares (system panels, navigation and status bar) and the sound prefab.
using UnityEngine;

namespace Player
{
	static partial class PrefabTable
	{
		/// <summary>The sound manager prefab holds one blank clip per BGM and SE, named after it.</summary>
		static readonly bool sounds = Register("Common/Sounds/SoundManager", asset =>
		{
			var sm = ((GameObject)asset).GetComponent<SoundManager>();
			for (int i = 0; i < sm.BgmClip.Length; i++) sm.BgmClip[i] = Resources.Load<AudioClip>("Sounds/" + (BGM)i);
			for (int i = 0; i < sm.SeClip.Length; i++) sm.SeClip[i] = Resources.Load<AudioClip>("Sounds/" + (SE)i);
		});
	}

	static partial class SceneTable
	{
		/// <summary>The system panels under CanvasBaseFront (each hides itself in Awake): DialogRequest, DialogError, DialogNewApp, DialogMaint, DialogNewDownload, DialogDownloading, DialogNewDate.</summary>
		static void SystemObjects()
		{
			Add<DialogRequest>("CanvasBaseFront/DialogRequest");
			Add<DialogError>("CanvasBaseFront/DialogError");
			Add<DialogNewApp>("CanvasBaseFront/DialogNewApp");
			Add<DialogMaint>("CanvasBaseFront/DialogMaint");
			Add<DialogNewDownload>("CanvasBaseFront/DialogNewDownload");
			Add<DialogDownloading>("CanvasBaseFront/DialogDownloading");
			Add<DialogNewDate>("CanvasBaseFront/DialogNewDate");
		}

		/// <summary>The navigation bar (root "Navigation": Navigation and InitNavigationAndStatus) and the status bar (root "StatusInfo"); needs SystemObjects.</summary>
		static void NavigationAndStatus()
		{
			Add<Navigation>();
			Add<InitNavigationAndStatus>("Navigation");
			Add<StatusInfo>();
		}
	}
}
