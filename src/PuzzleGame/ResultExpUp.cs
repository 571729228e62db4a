/*
 * Builds and plays the experience phase of the result screen. SetData copies the user's name, old
 * rank, and the server's happer and exp into a ResultExpUpData. It also turns the character
 * rewards into drop items, with new characters first. SetUpOption creates one icon per drop and
 * queues it. Act counts the numbers up, then plays the drops one at a time: a new-character
 * effect, a happer dialog, or a skill-up panel, each waiting for the player before the next one
 * starts. The old user snapshot prepared by ResultProgress is used to tell new characters from
 * ones already owned.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Lot;
using DialogCreator;

namespace PuzzleGame
{
    public class ResultExpUp : CommonResult<ResultExpUpData>
    {
        [SerializeField] Transform DialogParent;
        [SerializeField] Transform ExpLayout;
        [SerializeField] Text UserName;
        [SerializeField] Text Lv;
        [SerializeField] Text Happer;
        [SerializeField] Text Exp;
        [SerializeField] Transform Content;
        [SerializeField] Transform BaseItem;
        [SerializeField] GameObject GachaEffect;
        [SerializeField] ResultSkillUp SkillUp;

        /// <summary>
        /// The queue is consumed by Act, while the list keeps every drop so all of them can enable
        /// long press once the queue is empty.
        /// </summary>
        Queue<PuzzleResultDropHenshin> HenshinQueue = new Queue<PuzzleResultDropHenshin>();
        List<PuzzleResultDropHenshin> HenshinList = new List<PuzzleResultDropHenshin>();
        OldUserData OldUser { get; set; }

        void Awake()
        {
            base.Awake();
            SkillUp.gameObject.SetActive(false);
            BaseItem.gameObject.SetActive(false);
        }

        protected override void SetData(PuzzleResultProgressionData data)
        {
            OldUser = data.OldUser;

            // The new data object is stored on the shared progression data as well as in Data, so
            // the same instance is reachable from both.
            data.ExpUpData = new ResultExpUpData();
            Data = data.ExpUpData;

            // 自身のデータをセット
            Data.userName = DataManager.mDataCore.name;
            Data.lv = data.OldUser.User.rank;
            Data.happer = DataManager.mDataGameFinish.response.happer;
            Data.exp = DataManager.mDataGameFinish.response.exp;
            // 得た報酬のキャラ達をセット
            Data.dropList = new List<DropItem>();

            var rewards = new List<DataGamefinish_Response_Reward>();
            rewards.AddRange(GetFirstReward());
            rewards.AddRange(GetBattleReward());
            AddReward(rewards, data.OldUser.UserChangeList);
        }

        /// <summary>
        /// Reads Data.dropList, so it relies on SetData having run first. Each drop becomes a copy
        /// of the hidden BaseItem template under Content, in dropList order.
        /// </summary>
        protected override void SetUpOption(PuzzleResultProgressionData data)
        {
            UserName.text = Data.userName;
            Lv.text = "Lv." + Data.lv;
            // Starts the counters at 0; Act then counts them up to the real values.
            Happer.text = 0.ToString("N0");
            Exp.text = 0.ToString("N0");
            Data.dropList.ForEach(dropItem =>
            {
                var trans = Instantiate(BaseItem);
                trans.SetParent(Content, false);
                trans.gameObject.SetActive(true);
                var henshin = trans.GetComponent<PuzzleResultDropHenshin>();
                henshin.SetUp(dropItem);

                HenshinQueue.Enqueue(henshin);
                HenshinList.Add(henshin);
            });
        }

        public override IEnumerator Close()
        {
            yield return StartCoroutine(StartAnimation("ExpClose"));
            ExpLayout.gameObject.SetActive(false);
            yield break;
        }

        /// <summary>
        /// Both counters count up from 0. The loop then takes one drop at a time and waits until
        /// its HenshinAction reports back, so the drops never overlap.
        /// </summary>
        protected override IEnumerator Act()
        {
            NumberTween(Happer.gameObject, 0, Data.happer, 0f, HapperUpdate, null);
            NumberTween(Exp.gameObject, 0, Data.exp, 0.5f, ExpUpdate, null);
            yield return new WaitForSeconds(1f);

            while (HenshinQueue.Count > 0)
            {
                var henshin = HenshinQueue.Dequeue();
                bool henshinFinished = false;
                // A listener is added per drop, just before its animation starts. When the drop's
                // own animation calls back, the matching follow-up coroutine runs.
                henshin.callback.AddListener(() =>
                {
                    StartCoroutine(HenshinAction(henshin, () => { henshinFinished = true; }));
                });
                henshin.StartAnimation();
                yield return new WaitWhile(() => !henshinFinished);
            }

            // 10体出た後は長押し出来るようにする
            // これを入れないと上記キューが終わっても次のフェーズに進まなくなる為
            HenshinList.ForEach(a => a.CanLongPress = true);
        }

        void HapperUpdate(object val)
        {
            // The tween reports a boxed float, so it is unboxed as float first and then truncated:
            // 1234.7f becomes 1234, shown with group separators, for example as 1,234.
            int value = (int)(float)val;
            Happer.text = value.ToString("N0");
        }

        void ExpUpdate(object val)
        {
            int value = (int)(float)val;
            Exp.text = value.ToString("N0");
        }

        /// <summary>
        /// Picks one follow-up per drop in priority order. A new character always gets the gacha
        /// effect, even if it carries happer. Otherwise, a positive happer gets the dialog, and
        /// everything else gets the skill-up panel. The callback fires only after the chosen
        /// coroutine ends.
        /// </summary>
        IEnumerator HenshinAction(PuzzleResultDropHenshin henshin, Action callback)
        {
            if (henshin.IsNewCharacter)
            {
                yield return StartCoroutine(ShowNewCharacter(henshin));
            }
            else if (henshin.Happer > 0)
            {
                yield return StartCoroutine(ShowHapperDialog(henshin));
            }
            else
            {
                yield return StartCoroutine(ShowSkillUp(henshin));
            }

            callback();
        }

        IEnumerator ShowNewCharacter(PuzzleResultDropHenshin henshin)
        {
            bool henshinAnimFinished = false;
            var go = Instantiate(GachaEffect);
            var gacha = go.GetComponent<GachaEffect>();
            gacha.StartNewCharacter(henshin.HenshinData.id, false, true);
            gacha.callback.AddListener(() => { henshinAnimFinished = true; Destroy(go); });
            // The effect object destroys itself in its own callback, and the icon is shown only
            // after that.
            yield return new WaitWhile(() => !henshinAnimFinished);

            henshin.ShowIcon();
        }

        IEnumerator ShowSkillUp(PuzzleResultDropHenshin henshin)
        {
            //なんでテーブルの持ち方が違うの・・・
            var model = new ResultSkillUp.SkillUpModel();
            model.fileName = henshin.HenshinData.thumbnail_path;
            model.ralrilioName = henshin.HenshinData.name;
            model.ralrilioRank = henshin.UserHenshinData.change_lv;
            model.ralrilioAttr = henshin.HenshinData.element_id;

            // If the user did not own this character before the battle, its skill level is shown
            // as starting from "1".
            string beforeLv = "1";

            if (OldUser.UserChangeList.Exists(data => data.id == henshin.UserHenshinData.id))
                beforeLv = OldUser.UserChangeList.First(data => data.id == henshin.UserHenshinData.id).change_skill_lv;

            model.skillLvBefore = beforeLv;
            model.skillLvAfter = henshin.NextLv;

            SkillUp.SetUp(model);
            SkillUp.gameObject.SetActive(true);

            henshin.ShowIcon();
            yield return StartCoroutine(StartAnimation("SkillUp"));

            SoundManager.PlaySE(SE.UI_LEVELUP_SKILL);

            bool henshinAnimFinished = false;
            // Waits for the player to press the panel's button before closing it.
            SkillUp.BtnActive(() => { henshinAnimFinished = true; });

            yield return new WaitWhile(() => !henshinAnimFinished);
            yield return StartCoroutine(StartAnimation("SkillUpClose"));
            SkillUp.gameObject.SetActive(false);
        }

        IEnumerator ShowHapperDialog(PuzzleResultDropHenshin henshin)
        {
            henshin.ShowIcon();
            // Turns on the screen blur, which the dialog's positive button turns off again along
            // with dismissing the dialog.
            MonoSingleton<ScreenBlur>.Instance.ON();
            bool henshinAnimFinished = false;
            var model = new RewardSkillHapperDialogModel();
            model.happer = henshin.Happer;
            model.positiveClick.AddListener(() =>
            {
                henshinAnimFinished = true;
                MonoSingleton<ScreenBlur>.Instance.OFF();
                DialogController.Instance.Dismiss();
            });
            DialogController.Instance.ShowModal<RewardSkillHapperDialogModel>(3, DialogParent, model);

            yield return new WaitWhile(() => !henshinAnimFinished);
        }

        List<DataGamefinish_Response_Reward> GetFirstReward()
        {
            var result = new List<DataGamefinish_Response_Reward>();

            // 初回クリア報酬
            if (DataManager.mDataGameFinish.response.first_clear_rewards != null)
            {
                // Keeps only character-type rewards from the first-clear list. A null list gives
                // an empty result.
                var result_first = DataManager.mDataGameFinish.response.first_clear_rewards.Where(rew => rew.type == (int)DropType.HENSHIN);
                if (result_first != null)
                {
                    result.AddRange(result_first.ToList());
                }
            }

            return result;
        }

        List<DataGamefinish_Response_Reward> GetBattleReward()
        {
            var result = new List<DataGamefinish_Response_Reward>();

            // 戦闘報酬
            if (DataManager.mDataGameFinish.response.battle_rewards != null)
            {
                // Same filter as GetFirstReward, applied to the battle rewards.
                var result_battle = DataManager.mDataGameFinish.response.battle_rewards.Where(rew => rew.type == (int)DropType.HENSHIN);
                if (result_battle != null)
                {
                    result.AddRange(result_battle.ToList());
                }
            }

            return result;
        }

        /// <summary>
        /// Sorts by user_change_id so that duplicates of one character sit together. Only the first
        /// item of each run can count as new. For example, with ids 5, 5, 7 where 5 was not owned,
        /// the first 5 is new, the second is not, and 7 is checked on its own. New and
        /// already-owned drops are shuffled separately, and the new ones are placed first.
        /// </summary>
        void AddReward(List<DataGamefinish_Response_Reward> dropList, List<DataUserchange_Response> oldChangeList)
        {
            if (dropList.Count > 0)
            {
                var orderByList = dropList.OrderBy(data => data.user_change_id);
                var newList = new List<DropItem>();
                var notNewList = new List<DropItem>();
                int pastId = 0;
                foreach (var item in orderByList)
                {
                    bool isNew = pastId != item.user_change_id && IsNew(item, oldChangeList);
                    DropItem dropItem = new DropItem(item.change_id, item.user_change_id, item.change_skill_lv, isNew, item.happer);
                    if (isNew)
                        newList.Add(dropItem);
                    else
                        notNewList.Add(dropItem);

                    pastId = item.user_change_id;
                }

                if (newList.Count > 0)
                    ShuffleList<DropItem>.Shuffle(newList);

                if (notNewList.Count > 0)
                    ShuffleList<DropItem>.Shuffle(notNewList);

                // 新たに獲得した者として反映
                Data.dropList.AddRange(newList);
                Data.dropList.AddRange(notNewList);
            }
        }

        /// <summary>
        /// A drop counts as new if its id is missing from the old snapshot. If it is present there,
        /// it still counts as new when the current owned list lacks it. The current list is
        /// reloaded first if it has not been loaded yet.
        /// </summary>
        bool IsNew(DataGamefinish_Response_Reward item, List<DataUserchange_Response> oldChangeList)
        {
            var isNew = !oldChangeList.Exists(data => data.id == item.user_change_id);
            if (!isNew)
            {
                // もし存在していないなら新しく取ってるとして扱う
                if (DataManager.mDataUserChange == null)
                    DataManager.Reload(Api.API.CHANGE_HAVE_LIST);

                isNew = !DataManager.mDataUserChange.response.Exists(data => data.id == item.user_change_id);
            }

            return isNew;
        }
    }

}
