using UnityEngine;

namespace Menu
{
    /// <summary>
    /// <remarks> メニュー系はScene構成.
    /// ストーリーコントローラ.
    /// </remarks>
    /// </summary>
    public class MenuStory : MenuBase
    {
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
