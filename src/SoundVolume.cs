/*
 * Holds the mute flag and the BGM and SE levels as a ScriptableObject and stores them in
 * PlayerPrefs; Load falls back to full volume and unmuted when nothing is saved.
 */
using UnityEngine;

[System.Serializable]
public class SoundVolume : ScriptableObject
{
    private const string PREF_BGM = "bgm";
    private const string PREF_SE = "se";
    private const string PREF_MUTE = "mute";

    public bool mute = false;
    public float bgmVolume = 1.0f;
    public float seVolume = 1.0f;

    public void Save()
    {
        PlayerPrefs.SetFloat(PREF_BGM, this.bgmVolume);
        PlayerPrefs.SetFloat(PREF_SE, this.seVolume);
        PlayerPrefs.SetInt(PREF_MUTE, mute ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void Load()
    {
        this.bgmVolume = PlayerPrefs.GetFloat(PREF_BGM, 1.0f);
        this.seVolume = PlayerPrefs.GetFloat(PREF_SE, 1.0f);
        // Mute is stored as 1 or 0; any positive stored value reads as muted.
        this.mute = PlayerPrefs.GetInt(PREF_MUTE, 0) > 0;
    }
}
