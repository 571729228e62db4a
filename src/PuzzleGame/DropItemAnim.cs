/*
 * Keeps the Animator disabled at speed 0 from Awake. StartAnimation then enables it and plays the
 * Drop state on layer 0 from its first frame.
 */
using UnityEngine;

namespace PuzzleGame
{
    public class DropItemAnim : MonoBehaviour
    {
        private Animator anim;

        void Awake()
        {
            //anim取得
            this.anim = base.GetComponent<Animator>();
            //AnimationをOFFにする
            this.anim.speed = 0;
            this.anim.enabled = false;
        }

        public void StartAnimation()
        {
            //AnimationをONにする
            this.anim.enabled = true;
            this.anim.speed = 1;
            this.anim.Play("Drop", 0, 0);
        }
    }
}
