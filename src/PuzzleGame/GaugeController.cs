using UnityEngine;

namespace PuzzleGame
{
    /// <summary>
    /// ゲージのアニメーションを制御する
    /// </summary>
    [RequireComponent(typeof(UnityEngine.UI.Image))]
    abstract public class GaugeController : MonoBehaviour
    {
        /// <summary>
        /// ギミック用 AP管理オブジェクト
        /// </summary>
        protected GaugeImageAnim anim;

        /// <summary>
        /// ゲージの最大数を取得
        /// </summary>
        public int Max { get { return anim.Max; } }

        /// <summary>
        /// ギミックAP現在値を取得
        /// </summary>
        public int Now { get { return anim.Now; } }

        /// <summary>
        /// The Bar child must carry a GaugeImageAnim. Init runs after anim is set, so subclasses
        /// can use it there.
        /// </summary>
        void Awake()
        {
            this.anim = transform.FindChild("Bar").GetComponent<GaugeImageAnim>();
            this.Init();
        }

        protected virtual void Init() { }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="max"></param>
        /// <param name="value"></param>
        public void SetUp(int max, int value)
        {
            // SetUp must be called before CountUp or CountDown, because it sets Max.
            anim.SetUp(max, value);
        }

        /// <summary>
        /// 値を増やしてゲージを増加させる
        /// </summary>
        /// <param name="value">増えるAPの量</param>
        public virtual void CountUp(int value)
        {
            anim.UpdateGauge(value);
        }

        /// <summary>
        /// 値を減らしてゲージを減少させる
        /// </summary>
        /// <param name="value">減少するAPの量</param>
        public virtual void CountDown(int value)
        {
            // The amount is negated so both directions go through UpdateGauge and its clamp to
            // 0..Max. For example, with Now 3, CountDown(5) ends at 0.
            anim.UpdateGauge(-1 * value);
        }
    }
}
