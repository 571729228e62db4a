/*
 * Shows a confirmation dialog after presents are received. Awake stores the instance, and Show1 or
 * ShowAll clears the title, writes a fixed message for one or all presents, and activates the
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace Home
{
    public class PresentDialogReceive : MenuBase
    {
        /// <summary>
        /// Set in Awake, so it is null until an instance has awoken; a later instance replaces it.
        /// </summary>
        public static PresentDialogReceive instance;
        public PresentDialogReceive()
        {
        }

        void Awake()
        {
            base.Awake ();
            instance = this;
        }

        // Use this for initialization
        void Start () {
        
        }
        
        // Update is called once per frame
        void Update () {
        
        }

        public void Show1 ()
        {
            transform.FindChild ("TextTitle").GetComponent<Text>().text = string.Empty;
            transform.FindChild ("TextDescript").GetComponent<Text>().text = "うけとりしました";
            this.gameObject.SetActive (true);
        }

        public void ShowAll ()
        {
            transform.FindChild ("TextTitle").GetComponent<Text>().text = string.Empty;
            transform.FindChild ("TextDescript").GetComponent<Text>().text = "まとめてうけとりしました";
            this.gameObject.SetActive (true);
        }
    }
}
