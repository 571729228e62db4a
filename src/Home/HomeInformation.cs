/*
 * Asset holding the flag that enables the home screen's daily information dialog.
 */
using UnityEngine;

namespace Home
{
    public class HomeInformation : ScriptableObject
    {
        public bool open;
    }
}
