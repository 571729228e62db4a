/*
 * Shows the level-up phase of the result screen. SetData builds a ResultLvUpData only when the
 * finish response carries new_status, with before-values taken from the old user snapshot and
 * after-values from the response. It also writes the new rank, stamina and related values into the
 * core user data and saves it. Act fills the before and after texts, plays the LvUp animation,
 * then plays the sound and starts the star particles.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
    public class ResultLvUp : CommonResult<ResultLvUpData>
    {
        [SerializeField] Text TxtName;

        [SerializeField] Text TxtLvBefore;
        [SerializeField] Text TxtHpBefore;
        [SerializeField] Text TxtAtkBefore;
        [SerializeField] Text TxtDefBefore;
        [SerializeField] Text TxtHealBefore;
        [SerializeField] Text TxtStaminaBefore;

        [SerializeField] Text TxtLvAfter;
        [SerializeField] Text TxtHpAfter;
        [SerializeField] Text TxtAtkAfter;
        [SerializeField] Text TxtDefAfter;
        [SerializeField] Text TxtHealAfter;
        [SerializeField] Text TxtStaminaAfter;

        [SerializeField] Image ImgLvUp;
        [SerializeField] ParticleSystem StarEffect;

        /// <summary>
        /// The level-up image and the star particles start hidden, and only Act turns them on.
        /// </summary>
        void Awake()
        {
            base.Awake();
            ImgLvUp.gameObject.SetActive(false);
            StarEffect.gameObject.SetActive(false);
        }

        /// <summary>
        /// レベルアップが起こった場合はサーバーから戻ってきたData.response.new_statusが存在しているらしい
        /// 戻ってこない場合もあるから、ステータスは生の値を入れる
        /// </summary>
        protected override void SetData(PuzzleResultProgressionData data)
        {
            // Data is left unset when new_status is absent. In that case, this phase gets no
            // level-up data from here.
            var newStatus = DataManager.mDataGameFinish.response.new_status;
            if (newStatus != null)
            {
                // 経験値内部データ移し替え
                var user = data.OldUser.User;
                data.LvUpData = new ResultLvUpData();
                Data = data.LvUpData;

                // 名前
                Data.userName = DataManager.mDataCore.name;
                // Lv
                Data.lvBefore = user.rank;
                Data.hpBefore = user.hp;
                Data.atkBefore = user.attack;
                Data.defBefore = user.defense;
                Data.healBefore = user.recovery;
                Data.staminaBefore = data.OldUser.OldStamina;

                Data.lvAfter = DataManager.mDataGameFinish.response.rank;
                // Any stat missing from new_status keeps its old value. For example, if only "hp"
                // is present, attack, defense and recovery show unchanged before and after.
                Data.hpAfter = newStatus.ContainsKey("hp") ? newStatus["hp"] : user.hp;
                Data.atkAfter = newStatus.ContainsKey("attack") ? newStatus["attack"] : user.attack;
                Data.defAfter = newStatus.ContainsKey("defense") ? newStatus["defense"] : user.defense;
                Data.healAfter = newStatus.ContainsKey("recovery") ? newStatus["recovery"] : user.recovery;
                Data.staminaAfter = DataManager.mDataGameFinish.response.stamina_max;

                // ゲームのステータスデータにも保存
                DataManager.mDataCore.rank = DataManager.mDataGameFinish.response.rank;
                DataManager.mDataCore.happer = DataManager.mDataGameFinish.happer;
                DataManager.mDataCore.stamina_max = DataManager.mDataGameFinish.response.stamina_max;
                DataManager.mDataCore.stamina = DataManager.mDataGameFinish.response.stamina;
                DataManager.mDataCore.recovery_finish_time = DataManager.mDataGameFinish.response.recovery_finish_time;
                DataManager.mDataCore.UpdateUserChangeStatus();
                DataManager.mDataCore.Save();
            }
        }

        protected override IEnumerator Act()
        {
            TxtName.text = Data.userName;

            TxtLvBefore.text = "Lv." + Data.lvBefore;
            TxtHpBefore.text = Data.hpBefore.ToString();
            TxtAtkBefore.text = Data.atkBefore.ToString();
            TxtDefBefore.text = Data.defBefore.ToString();
            TxtHealBefore.text = Data.healBefore.ToString();
            TxtStaminaBefore.text = Data.staminaBefore.ToString();

            // Unlike the before level, the after level is shown without the "Lv." prefix.
            TxtLvAfter.text = Data.lvAfter.ToString();
            TxtHpAfter.text = Data.hpAfter.ToString();
            TxtAtkAfter.text = Data.atkAfter.ToString();
            TxtDefAfter.text = Data.defAfter.ToString();
            TxtHealAfter.text = Data.healAfter.ToString();
            TxtStaminaAfter.text = Data.staminaAfter.ToString();

            ImgLvUp.gameObject.SetActive(true);
            yield return StartCoroutine(StartAnimation("LvUp"));

            SoundManager.PlaySE(SE.UI_LEVELUP_RALRILIO);
            StarEffect.gameObject.SetActive(true);
        }
    }
}
