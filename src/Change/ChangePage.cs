/*
 * Fills one page of the equipment list. UpdatePage stores the page's records and rebuilds its
 * slots. The old ChangeItem slots are destroyed, and the hidden ItemBase template is cloned once
 * per record under Content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using System.Linq;

namespace Change
{
    /// <summary>
    /// 装備一覧
    /// 入手済みの装備レコード情報を持つ
    /// </summary>
    public class ChangePage : MonoBehaviour, ISlidePage
    {
        [SerializeField]
        private Transform ItemBase = null;

        [SerializeField]
        private Transform Content = null;

        /// <summary>
        /// Slot count setting shared by all pages. ChangePager.Start sets it to 15 or 20 from the
        /// screen height, and it is 0 until then.
        /// </summary>
        public static int MAX_COLUMN = 0;

        private LinkedList<ChangeItem> Items = new LinkedList<ChangeItem>();
        private List<ChangeRecord> Records { get; set; }

        private void Awake()
        {
            // The template stays inactive so it never appears as a slot; each clone is activated
            // on its own.
            ItemBase.gameObject.SetActive(false);
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        /// <param name="records"></param>
        /// <returns></returns>
        public IEnumerator UpdatePage(List<ChangeRecord> records)
        {
            Records = records;
            yield return StartCoroutine(SetItems());
        }

        /// <summary>
        /// ページ内にアイテム追加
        /// </summary>
        /// <returns></returns>
        private IEnumerator SetItems()
        {
            var list = Items.ToList();
            // DestroyImmediate removes the old slots at once rather than at the end of the frame.
            // The coroutine then waits for the end of the frame before adding the new ones.
            list.ForEach(item => DestroyImmediate(item.gameObject));
            Items.Clear();

            yield return new WaitForEndOfFrame();

            var count = 0;
            Records.ForEach(record =>
                {
                    var slotObject = GameObject.Instantiate(ItemBase);
                    // Slots are named by position with two digits, so the third record becomes
                    // Slot02; from the 101st record on, names have three digits.
                    slotObject.name = "Slot" + count.ToString("D2");
                    slotObject.SetParent(Content, false);
                    slotObject.gameObject.SetActive(true);
                    var slot = slotObject.GetComponent<ChangeItem>();
                    slot.SetUp(record);
                    Items.AddLast(slot);
                    count++;
                });
        }

        /// <summary>
        /// 枠を表示しているかどうか
        /// 現ページのみtrue、他のページはfalse
        /// </summary>
        /// <returns></returns>
        public bool IsVisible() => gameObject.activeInHierarchy;
    }
}
