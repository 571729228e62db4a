/*
 * Shows battle progress as a row of child images, one per battle. Awake caches each child's Image
 * and starts every slot covered by its Overlay with its Check hidden. SetUp or Reset then uncovers
 * the first battleCount slots, and each BattleFinish ticks the next one until FinishCount reaches
 * BattleCount. Every child needs an Image plus Check and Overlay children with Images, and
 * battleCount must not exceed the child count.
 */
using UnityEngine;

namespace PuzzleGame
{
    public class BattleCounter : MonoBehaviour
    {
        private UnityEngine.UI.Image[] BattleCountArray;

        public bool IsBattleEnd
        {
            get;
            set;
        }

        public int BattleCount
        {
            get;
            set;
        }

        public int FinishCount
        {
            get;
            set;
        }

        void Awake()
        {
            var cnt = this.transform.childCount;
            this.BattleCountArray = new UnityEngine.UI.Image[cnt];
            for (int i=0; i<cnt; i++){
                this.BattleCountArray[i] = this.transform.GetChild(i).GetComponent<UnityEngine.UI.Image>();
                var check = this.BattleCountArray[i].transform.FindChild("Check").GetComponent<UnityEngine.UI.Image>();
                check.enabled = false;
                var overlay = this.BattleCountArray[i].transform.FindChild("Overlay").GetComponent<UnityEngine.UI.Image>();
                overlay.enabled = true;               
            }
        }

        public void SetUp(int battleCount)
        {
            this.BattleCount = battleCount;
            this.FinishCount = 0;
            for (var index = 0; index < battleCount; index++)
            {
                // Slots past battleCount keep their Overlay, so unused slots stay covered.
                this.BattleCountArray[index].color = Color.gray;
                var overlay = this.BattleCountArray[index].transform.FindChild("Overlay").GetComponent<UnityEngine.UI.Image>();
                overlay.enabled = false;
            }
            this.IsBattleEnd = false;
        }

        /// <summary>
        /// Restores the view from saved progress. For example, Reset(3, 1) uncovers three slots,
        /// checks the first, leaves two grey and sets IsBattleEnd false.
        /// </summary>
        public void Reset(int battleCount, int finishCount)
        {
            this.BattleCount = battleCount;
            this.FinishCount = finishCount;

            for (var index = 0; index < battleCount; index++)
            {
                var overlay = this.BattleCountArray[index].transform.FindChild("Overlay").GetComponent<UnityEngine.UI.Image>();
                overlay.enabled = false;
                if (index < this.FinishCount)
                {
                    var image = this.BattleCountArray[index];
                    // Finished slots use a slightly lighter grey (0.56) than the 0.5 of Color.gray
                    // used for pending ones.
                    image.color = new Color(0.56f, 0.56f, 0.56f, 1f);
                    var check = image.transform.FindChild("Check").GetComponent<UnityEngine.UI.Image>();
                    check.enabled = true;
                }
                else
                {
                    this.BattleCountArray[index].color = Color.gray;
                }
            }
            this.IsBattleEnd = (this.FinishCount == this.BattleCount);
        }

        public void BattleFinish()
        {
            // The guard keeps FinishCount from passing BattleCount. Extra calls after the last
            // battle neither index beyond the used slots nor change any state.
            if (!this.IsBattleEnd)
            {
                var image = this.BattleCountArray[this.FinishCount];
                image.color = new Color(0.56f, 0.56f, 0.56f, 1f);
                var check = image.transform.FindChild("Check").GetComponent<UnityEngine.UI.Image>();
                check.enabled = true;
                this.FinishCount++;
                this.IsBattleEnd = (this.FinishCount == this.BattleCount);
            }
        }
    }
}
