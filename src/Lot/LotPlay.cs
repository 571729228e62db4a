/*
 * Spawns the gacha effect prefab and starts the common BGM looping on wake. Start then plays a
 * multi-pull or single-pull animation from Result, and loads the LotResult scene with a 0.5 second
 * fade once the effect's callback fires.
 */
using UnityEngine;
using static Api;

namespace Lot
{
	public class LotPlay : MonoBehaviour 
	{
	    public GameObject effect;
	    public LotResultListData Result;

	    private GachaEffect gacha;

	    private void Awake()
	    {
	        var obj = Instantiate(effect);
	        gacha = obj.GetComponent<GachaEffect>();
            SoundManager.PlayBGM(BGM.COMMON, true);
	    }

	    private void Start()
	    {
	        gacha.callback.AddListener(() => { FadeCamera.LoadLevel("LotResult", 0.50f); });

	        // More than one result passes id 0 with false; a single result passes its own
	        // change_id with true.
	        if (Result.dataList != null && Result.dataList.Count > 1)
	        {
                gacha.StartGacha(0, Result.isGem, false, false);
	        }
	        else
	        {
	            gacha.StartGacha(Result.dataList[0].change_id, Result.isGem, true, false);
	        }
	    }
	}
}
