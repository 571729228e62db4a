/*
 * Persistent audio player with one looping BGM source and sixteen SE sources, reached through
 * static methods that each go through Instance. Instance finds a copy in the scene or instantiates
 * a prefab from Resources. A copy whose Awake finds only itself with the SoundManager tag survives
 * scene loads and loads the saved volumes; a copy that finds another destroys itself. Update
 * copies Volume's mute flag and levels onto every source each frame, and OnApplicationQuit saves
 * them.
 */
using UnityEngine;

/// <summary>
/// SoundManager(シングルトンパターン)
/// </summary>
public sealed class SoundManager : MonoBehaviour
{
    /// <summary>シングルトン作成用</summary>
	private static SoundManager instance;

    /// <summary>音量情報保持用</summary>
    public SoundVolume Volume;

    /// <summary>BGMのソース</summary>
    private AudioSource BGMsource;

    /// <summary>SEのソース(SE同時再生のため、配列)</summary>
	private AudioSource[] SEsources = new AudioSource[16];

    /// <summary>BGMのクリップ</summary>
    public AudioClip[] BgmClip = new AudioClip[(int)BGM.NUN];

    /// <summary>SEのクリップ</summary>
    public AudioClip[] SeClip = new AudioClip[(int)SE.NUN];

    /// <summary>シーン内に同じタグのが複数生成されていたら、消去する</summary>
    private void Awake()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");
        // The count includes this object, so more than one means another manager already exists;
        // the object must carry the tag for this check to work.
        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
        }
        else
        {
            DontDestroyOnLoad(this.gameObject);
            // コンポーネントの追加
            this.BGMsource = this.gameObject.AddComponent<AudioSource>();
            this.BGMsource.loop = true;
            // Sixteen sources allow up to sixteen SEs to overlap.
            for (int i = 0; i < this.SEsources.Length; i++)
            {
                this.SEsources[i] = this.gameObject.AddComponent<AudioSource>();
            }
            // Volume is read here, so it must be assigned on the component before Awake runs.
            this.Volume.Load();
        }
    }

    void Update ()
    {
        // Values are pushed every frame, so changes made through SetVolume or Mute take effect on
        // the next frame.
        this.BGMsource.mute = Volume.mute;
        foreach (AudioSource source in this.SEsources)
        {
            source.mute = Volume.mute;
        }

        this.BGMsource.volume = Volume.bgmVolume;
        foreach (AudioSource source in this.SEsources)
        {
            source.volume = Volume.seVolume;
        }
    }

    public static SoundManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (SoundManager)FindObjectOfType(typeof(SoundManager));

                if (instance == null)
                {
                    GameObject go = (GameObject)Instantiate(Resources.Load("Common/Sounds/SoundManager"));
                    // Renames the clone after its tag, which drops the (Clone) suffix.
                    go.name = go.tag;
                    instance = go.GetComponent<SoundManager>();
                }
            }
            return instance;
        }
    }

    void OnApplicationQuit()
    {
        instance = null;
        this.Volume.Save();
    }

	private static void SetVolume(float bgm=1.0f, float se=1.0f, bool mute=false)
	{
		SoundManager sm = Instance;
        // Volume is a shared ScriptableObject reference, so writing through srcVol changes what
        // Update applies.
        SoundVolume srcVol = sm.Volume;
        srcVol.bgmVolume = bgm;
        srcVol.seVolume = se;
        srcVol.mute = mute;
    }

	/// <summary>BGM再生</summary>
	/// <param name='soundIndex'>登録ID</param>
	/// <param name='loop'>true:ループ / false:一度のみ再生</param>
	public static void PlayBGM(BGM soundIndex, bool loop = true)
	{
		var sm = Instance;
		AudioClip[] clipArray = sm.BgmClip;
        int index = (int)soundIndex;
        AudioSource src = sm.BGMsource;

		// Indices outside the clip array are ignored without a message.
		if (index < 0 || clipArray.Length <= index) { return; }
		// Asking for the clip already playing does nothing, so it keeps playing from where it is and
		// loop is left unchanged.
		if (src.clip == clipArray[index] && src.isPlaying) { return; }

		src.Stop();
		src.clip = clipArray[index];
		src.loop = loop;
		src.Play();
	}

	/// <summary>BGM停止</summary>
	public static void StopBGM()
	{
		SoundManager sm = Instance;

        AudioSource src = sm.BGMsource;
		src.Stop ();
		src.clip = null;
	}
    
	/// <summary>ミュートを制御</summary>
    public static void Mute(bool mute)
    {
		SoundManager sm = Instance;
		sm.Volume.mute = mute;
    }

	/// <summary>SE再生</summary>
	/// <param name='soundIndex'>登録ID</param>
	public static void PlaySE(SE soundIndex)
	{
		SoundManager sm = Instance;
		AudioClip[] clipArray = sm.SeClip;
		int index = (int)soundIndex;
        AudioSource[] srcArray = sm.SEsources;
		
		if (index < 0 || clipArray.Length <= index) { return; }

		// The first idle source plays the clip; if all sixteen are busy the SE is dropped.
		foreach (AudioSource src in srcArray)
		{
			if (!src.isPlaying)
			{
				src.clip = clipArray[index];
				src.Play();
				break;
			}
		}
	}

	/// <summary>SE停止</summary>
	public static void StopSE()
	{
		SoundManager sm = Instance;
        AudioSource[] srcArray = sm.SEsources;
		foreach (AudioSource src in srcArray)
		{
			src.Stop();
			src.clip = null;
		}
	}
}
