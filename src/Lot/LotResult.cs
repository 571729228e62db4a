/*
 * Builds and plays the reveal of a lottery result. Awake wires the OK, skip and back buttons,
 * turns each result entry into a LotHenshin slot and splits the slots into new and already-owned
 * groups. It shuffles each group and queues the slots under PanelChanges, with any bonus slot
 * last. Start runs StartAnimation, which dequeues one slot at a time and waits for its reveal,
 * plus a new-character effect when needed, before taking the next. Skip shares the queue, isSkip
 * and henshinAnimFinished with it: it waits for the current reveal, then shows every remaining
 * icon at once.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static Api;
using DialogCreator;

namespace Lot
{
	public class LotResult : MonoBehaviour 
	{
	    public LotResultListData Result;
	    public GameObject Slot;
	    public GameObject GachaEffect;

        Transform SlotParent;
        Button BtnOk;
        Button BtnSkip;

        InitNavigationAndStatus Navi;

	    /// <summary>
	    /// Slots still to reveal, consumed by both StartAnimation and Skip. HenshinList keeps every
	    /// slot so long press can be enabled on all of them at the end.
	    /// </summary>
	    Queue<LotHenshin> HenshinQueue = new Queue<LotHenshin>();
        List<LotHenshin> HenshinList = new List<LotHenshin>();
	    /// <summary>
	    /// Stays 0 unless there are at least 11 results. A value of 0 means no bonus slot is moved
	    /// and no particles play.
	    /// </summary>
	    int bonusId;

	    bool henshinAnimFinished { get; set; }
        LotHenshin HenshinNow { get; set; }
        bool isSkip;

        void Awake()
		{
            
            Navi = GetComponent<InitNavigationAndStatus>();

            BtnOk = GameObject.Find("BtnOk").GetComponent<Button>();
            BtnOk.onClick.AddListener(() =>
			{
			    SoundManager.PlaySE(SE.UI_TAP);
			    if( TapTimer.CanTap )
                {
                    SceneManager.LoadScene("Lot");
                }
			});
		    BtnOk.gameObject.SetActive(false);

            BtnSkip = GameObject.Find("BtnSkip").GetComponent<Button>();
            BtnSkip.onClick.AddListener(() =>
            {
                if( TapTimer.CanTap )
                {
                    isSkip = true;
                    StartCoroutine(Skip());
                }
            });

            var btnBack = GameObject.Find("ButtonBack").GetComponent<Button>();
            btnBack.onClick.AddListener(() =>
            {
                SoundManager.PlaySE(SE.UI_TAP);
                if (TapTimer.CanTap)
                {
                    SceneManager.LoadScene("Lot");
                }
            });

            SlotParent = GameObject.Find("PanelChanges").transform;
            var list = new List<LotHenshin>();

            //BonusId
            if (Result.dataList.Count() >= 11)
            {
                // With 11 or more results, the last entry's change_id marks the bonus, and
                // AddToList moves the matching slot to the end of the reveal order.
                bonusId = Result.dataList.Last().change_id;
            }

            var sortedList =  Result.dataList.OrderBy(data => data.user_change_id);
            var lotNewList = new List<LotHenshin>();
            var lotAlreadyList = new List<LotHenshin>();

            var prevUserChangeID = 0;
		    
		    Slot.SetActive(false);
            
            //SLOTを生成してNewとAlreadyにリストを分ける
		    foreach (var item in sortedList)
		    {
                // Sorting by user_change_id puts duplicates side by side, so only the first of a
                // run can be new. For ids 3, 3, 5 the second 3 always goes to the already list.
                var isNew = (prevUserChangeID != item.user_change_id) && IsNew(item);

                var slotObject = Instantiate(Slot);
		        var lot = slotObject.GetComponent<LotHenshin>();

                lot.SetUp(item, isNew);

		        if (isNew)
		        {
		            lotNewList.Add(lot);
		        }
		        else
		        {
                    lotAlreadyList.Add(lot);
		        }

		        prevUserChangeID = item.user_change_id;
		    }

            ShuffleList<LotHenshin>.Shuffle(lotNewList);
            ShuffleList<LotHenshin>.Shuffle(lotAlreadyList);
		    // Shuffling runs before AddToList, so the bonus slot keeps its last place once it is
		    // appended.
		    AddToList(list, lotNewList, lotAlreadyList, bonusId);
            
            // Each slot is reparented under PanelChanges and reset to the parent's origin at unit
            // scale. It is then enqueued in this final order.
            list.ForEach(lot => {
                lot.gameObject.transform.SetParent(SlotParent);
                lot.gameObject.transform.localPosition = Vector3.zero;
                lot.gameObject.transform.localScale = Vector3.one;
                lot.gameObject.SetActive(true);

                HenshinQueue.Enqueue(lot);
                HenshinList.Add(lot);
            });

		}

	    void Start()
	    {
	        StartCoroutine(StartAnimation());
	    }

	    IEnumerator Skip()
	    {
            // Waits for the reveal in progress, so a skip never cuts a slot's animation or
            // new-character effect short.
            while (!henshinAnimFinished)
            {
                yield return null;
            }
            if (HenshinNow != null)
            {
                HenshinNow.ShowIcon();
            }
            // Passing a fresh enumerator here matches no running coroutine; what ends the loop in
            // StartAnimation is isSkip, after the current reveal.
            StopCoroutine(StartAnimation());
	        // Drains whatever StartAnimation has not dequeued yet and shows each icon immediately.
	        // The last one drained gets the bonus particles when a bonus exists.
	        while (HenshinQueue.Count > 0)
	        {
	            var henshin = HenshinQueue.Dequeue();
	            henshin.ShowIcon();
	            if (HenshinQueue.Count == 0 && bonusId != 0)
	            {
	                henshin.GetComponent<ParticleSystem>().Play();
	            }
	        }
            // The skip button is destroyed here, which is why StartAnimation checks BtnSkip for
            // null before destroying it.
            Destroy(BtnSkip.gameObject);
            BtnOk.gameObject.SetActive(true);
            Navi.Interactable(true);
	    }

		IEnumerator StartAnimation()
		{
		    // With two or more slots, each is revealed in turn. A single slot is shown straight
		    // away without animation.
		    if (HenshinQueue.Count > 1)
		    {
		        do
		        {
		            HenshinNow = HenshinQueue.Dequeue();
		            henshinAnimFinished = false;
                    // The listener reads HenshinNow when it fires, and that is still this slot
                    // because the next dequeue waits for henshinAnimFinished. For a new character,
                    // a GachaEffect is spawned, and only its callback marks the reveal finished
                    // and destroys it.
                    HenshinNow.callback.AddListener(() =>
                    {
                        if (HenshinNow.IsNewCharacter)
                        {
                            var go = Instantiate(GachaEffect);
                            var gachaEffect = go.GetComponent<GachaEffect>();
                            gachaEffect.StartNewCharacter(HenshinNow.HenshinData.id, Result.isGem, true);
                            gachaEffect.callback.AddListener(() =>
                            {
                                henshinAnimFinished = true;
                                Destroy(go);
                            });
                        }
                        else
                        {
                            henshinAnimFinished = true;
                        }
                    });
                    HenshinNow.StartAnimation();



		            while (!henshinAnimFinished)
		            {
		                yield return null;
		            }
		            HenshinNow.ShowIcon();
		            // The bonus particles play here only on the final slot and only when skip was
		            // not pressed.
		            if (!(isSkip) && HenshinQueue.Count == 0 && (bonusId != 0))
		            {
		                Debug.Log("======================> START");
		                HenshinNow.GetComponent<ParticleSystem>().Play();
		            }
		        } while (HenshinQueue.Count > 0 && !isSkip);
		    }
		    else
		    {
                HenshinNow = HenshinQueue.Dequeue();
		        HenshinNow.ShowIcon();
		    }
		    
            BtnOk.gameObject.SetActive(true);
		    if(BtnSkip != null)Destroy(BtnSkip.gameObject);

            Navi.Interactable(true);
		    // Long press is enabled on every slot only after the whole reveal is over.
		    HenshinList.ForEach(henshin =>
		    {
		        henshin.CanLongPress = true;
		    });
        }

        /// <summary>
        /// A result is new when its user_change_id is absent from Result.oldList. If it is present,
        /// DataManager's owned-change list is checked as well, loaded first if null, and the result
        /// counts as new when that list lacks it.
        /// </summary>
        bool IsNew(LotResultData item)
        {
            bool isNew =  !Result.oldList.Exists(data => data.id == item.user_change_id);


            if (!isNew)
            {
                  if( DataManager.mDataUserChange == null ) { DataManager.Reload( API.CHANGE_HAVE_LIST ); }
  
                  isNew = !DataManager.mDataUserChange.response.Exists(data => data.id == item.user_change_id);

            }

            return isNew;
        }

	    /// <summary>
	    /// Fills lotList with new slots, then already-owned ones. With a nonzero bonusId, the first
	    /// slot whose HenshinData.id matches is taken out and appended last; the already list is
	    /// searched before the new list.
	    /// </summary>
	    void AddToList(List<LotHenshin> lotList, List<LotHenshin> newList, List<LotHenshin> alreadyList, int bonusId)
	    {
            if (bonusId == 0)
            {
                lotList.AddRange(newList);
                lotList.AddRange(alreadyList);
                return;
            }

	        var stayBonus = alreadyList.FirstOrDefault(l => l.HenshinData.id == bonusId);
	        if (stayBonus != null)
	        {
                alreadyList.Remove(stayBonus);
                lotList.AddRange(newList);
                lotList.AddRange(alreadyList);
                lotList.Add(stayBonus);
	            return;
	        }

            var newBonus = newList.FirstOrDefault(l => l.HenshinData.id == bonusId);
            if (newBonus != null)
            {
                newList.Remove(newBonus);
                lotList.AddRange(newList);
                lotList.AddRange(alreadyList);
                lotList.Add(newBonus);
                return;
            }
	    }

	}
}
