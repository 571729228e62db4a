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
}
