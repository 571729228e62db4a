/*
 * Drives an enemy's Animator, which stays disabled from Awake until StartAnimation plays the named
 * state from its start on layer 0. StopAnimation freezes and disables it, then raises callback,
 * and DropAnimation raises drop. Listeners come from outside through these serializable UnityEvent
 * subclasses.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PuzzleGame
{
    public class EnemyAction : MonoBehaviour
    {
        private Animator anim;
        public EnemyAction.Callback callback = new EnemyAction.Callback();
        public EnemyAction.DropCheck drop = new EnemyAction.DropCheck();

        void Awake()
        {
            //anim取得
            this.anim = base.GetComponent<Animator>();
            //AnimationをOFFにする
            this.anim.speed = 0;
            this.anim.enabled = false;
        }

        public void StartAnimation(string clipName)
        {
            //AnimationをONにする
            this.anim.enabled = true;
            this.anim.speed = 1;
            this.anim.Play(clipName, 0, 0);
        }

        public void StopAnimation()
        {
            this.anim.enabled = false;
            this.anim.speed = 0;
            // Invoking after the Animator is switched off means listeners see it already stopped.
            this.callback.Invoke();
        }

        public void DropAnimation()
        {
            this.drop.Invoke();
        }

        [System.Serializable]
        public class Callback : UnityEvent
        {
            public Callback()
            {
            }
        }

        [System.Serializable]
        public class DropCheck : UnityEvent
        {
            public DropCheck()
            {
            }
        }
    }
}
