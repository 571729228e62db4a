using UnityEngine;
using UnityEngine.UI;

namespace Menu
{
    /// <summary>
    /// <remarks>メニュー系はScene構成.
    /// チュートリアルコントローラ.
    /// </remarks>
    /// </summary>
    public class MenuTutorial : MenuBase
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
