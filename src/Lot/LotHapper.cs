/*
 * Shows the Gold or Normal sprite on this object's Image, reapplied every frame from IsGold.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lot
{
    public class LotHapper : MonoBehaviour
    {
        public Sprite Normal;
        public Sprite Gold;

        public bool IsGold { get; set; }

        private Image Happer;

        private void Awake()
        {
            Happer = GetComponent<Image>();
        }

        private void Update()
        {
            Happer.sprite = IsGold ? Gold : Normal;
        }
    }
}
