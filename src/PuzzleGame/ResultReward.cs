/*
 * Shows the battle and first-clear rewards of a finished game as a run of modal dialogs. SetData
 * splits the reward lists in the response by drop type into ResultRewardData, and drops that data
 * again when it reports nothing to show. Act turns the lists into a queue of dialog models, battle
 * rewards first and first-clear rewards after, and shows them one at a time, waiting for each
 * positive click before the next. When the queue is done it dismisses all dialogs, clears the blur
 * and drops Data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Ranking;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace PuzzleGame
{
	/// <summary>
	/// Reward.
	/// </summary>
	public class ResultReward : CommonResult<ResultRewardData>
	{
		private void Awake()
		{
			base.Awake();
		}

		/// <summary>
		/// セットデータ
		/// </summary>
		/// <param name="data">Data.</param>
		protected override void SetData(PuzzleResultProgressionData data)
		{
            //報酬があれば
		    if (DataManager.mDataGameFinish.response.battle_rewards != null || DataManager.mDataGameFinish.response.first_clear_rewards != null)
		    {
                //リザルトデータを変える
                data.Reward = new ResultRewardData();
                // Only reached when at least one reward list exists; otherwise Data is not set
                // here. The new object also replaces data.Reward, so the progression data sees the
                // same instance.
                Data = data.Reward;

                //戦場の報酬
                if (DataManager.mDataGameFinish.response.battle_rewards != null)
                {
			        //戦場のキャラ報酬
			        Data.battleHapperList = DataManager.mDataGameFinish.response.battle_rewards.Where(rew => rew.type == (int)DropType.HAPPER).ToList();
			        //戦場の石報酬
			        Data.battleGemList = DataManager.mDataGameFinish.response.battle_rewards.Where(rew => rew.type == (int)DropType.GEM).ToList();
			        //戦場のPP報酬
			        Data.battlePPList = DataManager.mDataGameFinish.response.battle_rewards.Where( rew => rew.type == (int)DropType.RALRILIO_POINT ).ToList();
                }

                //ファースト報酬
                if (DataManager.mDataGameFinish.response.first_clear_rewards != null)
                {
                    //初のキャラ報酬
                    Data.firstHapperList = DataManager.mDataGameFinish.response.first_clear_rewards.Where(rew => rew.type == (int)DropType.HAPPER).ToList();
                    //初のジェム報酬
                    Data.firstGemList = DataManager.mDataGameFinish.response.first_clear_rewards.Where(rew => rew.type == (int)DropType.GEM).ToList();
                    //初のPP報酬
                    Data.firstPPList = DataManager.mDataGameFinish.response.first_clear_rewards.Where( rew => rew.type == (int)DropType.RALRILIO_POINT ).ToList();
                }

                //報酬なしフラグがでていたら
		        if (Data.IsNone)
		        {
			        // Act reads Data, so a null here leaves nothing to show.
			        Data = null;
		        }
		    }
		}

		/// <summary>
		/// 表示非表示フラグ(ここじゃ処理してない）
		/// </summary>
		/// <param name="visible">If set to <c>true</c> visible.</param>
		protected override void Visible(bool visible)
		{
			
		}
			
		/// <summary>
		/// Both coroutines end at once and do nothing.
		/// </summary>
		public IEnumerator Open()
		{
			yield break;
		}

		public IEnumerator Close()
		{
			yield break;
		}

		protected override IEnumerator Act()
		{
			// Queue order is battle character, gem and PP, then the same three for first clear.
			Queue<BaseDialogModel> models = GetRewardModels();

			while (models.Count != 0)
			{
				var model = models.Dequeue();
				// The flags are fresh for each model, and the positive-click listener closes over
				// them, so the wait below ends only on this dialog's click.
				bool dialogClose = false;
				bool existDialog = false;
				model.positiveClick.AddListener(() =>
				{
					ScreenBlur.Instance.OFF();
					dialogClose = true;
				});

				// Each model type picks its own dialog layout; the blur is switched on before
				// showing and switched off again in the click listener.
				if (model is RewardHapperDialogModel)
				{
					ScreenBlur.Instance.ON();
					DialogCreator.DialogController.Instance.ShowModal<BaseDialogModel>((int)DialogType.RotateIcon, transform, model);
				}
				else if (model is RewardGemDialogModel)
				{
					ScreenBlur.Instance.ON();
					DialogCreator.DialogController.Instance.ShowModal<BaseDialogModel>((int)DialogType.CenterIcon, transform, model);
				}
				else if (model is RewardPPDialogModel)
				{
					ScreenBlur.Instance.ON();
					DialogCreator.DialogController.Instance.ShowModal<BaseDialogModel>((int)DialogType.PPIcon, transform, model);
				}
				else
				{
					// A model of any other type ends the loop early and skips every model still
					// queued.
					existDialog = true;
				}

				if (existDialog)
				{
					break;
				}

				yield return new WaitWhile(() =>
				{
					return dialogClose == false;
				});
			}
			
			// Runs after the loop whether the queue emptied or the loop broke out.
			DialogCreator.DialogController.Instance.DismissAll();
			ScreenBlur.Instance.OFF();
			Data = null;
		}

		/// <summary>
		/// リワード表示リストを取得する
		/// </summary>
		/// <returns></returns>
		private Queue<BaseDialogModel> GetRewardModels()
		{
			// A list that is null or empty adds no model, so an empty queue means Act goes
			// straight to cleanup.
			Queue<BaseDialogModel> reward = new Queue<BaseDialogModel>();
			var title = "おみやげ";
			if (Data.battleHapperList != null)
			{
				//ハッピー
				var batteHapperModel = GetHapperModel(title, Data.battleHapperList);
				if (batteHapperModel != null)
				{
					reward.Enqueue(batteHapperModel);
				}
			}

			if (Data.battleGemList != null)
			{
				//ジェム
				var stoneGemModel = GetGemModel(title, Data.battleGemList);
				if (stoneGemModel != null)
				{
					reward.Enqueue(stoneGemModel);
				}
			}

			if (Data.battlePPList != null)
			{
				//PP
				var batlePPModel = GetPPModel(title, Data.battlePPList);
				if (batlePPModel != null)
				{
					reward.Enqueue(batlePPModel);
				}
			}

			// First-clear models get a different title from the battle models built above.
			title = "クリア報酬";
			if (Data.firstHapperList != null)
			{
				//ハッピー
				var firstHapperModel = GetHapperModel(title, Data.firstHapperList);
				if (firstHapperModel != null)
				{
					reward.Enqueue(firstHapperModel);
				}
			}

			if (Data.firstGemList != null)
			{
				//ジェム
				var firstGemModel = GetGemModel(title, Data.firstGemList);
				if (firstGemModel != null)
				{
					reward.Enqueue(firstGemModel);
				}
			}

			if ( Data.firstPPList != null )
			{
				//PP
				var firstPPModel = GetPPModel(title, Data.firstPPList);
				if (firstPPModel != null)
				{
					reward.Enqueue(firstPPModel);
				}
			}

			return reward;
		}

		//ジェム表示リストを取得
		private BaseDialogModel GetGemModel(string title, List<DataGamefinish_Response_Reward> rewards)
		{
			// Returns null for a missing or empty list, so the caller enqueues nothing.
			if (rewards == null || rewards.Count == 0)
			{
				return null;
			}

			//ジェムモデルを作成
			var dialogModel = new RewardGemDialogModel();
			dialogModel.title = title;
			// Only positive counts are summed: counts 3, -1 and 2 give 5. If no count is positive,
			// the model still exists with a count of 0.
			var itemRewards = rewards.Where(data => data.count > 0).Select(data => data.count);
			dialogModel.count = itemRewards.Sum();

			return dialogModel;
		}

		//ハッピー表示リストを取得
		private BaseDialogModel GetHapperModel(string title, List<DataGamefinish_Response_Reward> rewards)
		{
			if (rewards == null || rewards.Count == 0)
			{
				return null;
			}

			//ハッピーモデルを作成
			var dialog = new RewardHapperDialogModel();
			dialog.title = title;
			var itemRewards = rewards.Where(data => data.count > 0).Select(data => data.count);
			dialog.count = itemRewards.Sum();

			return dialog;
		}

		//PP表示リストを取得
		private BaseDialogModel GetPPModel( string title, List<DataGamefinish_Response_Reward> rewards )
		{
			if (rewards == null || rewards.Count == 0)
			{
				return null;
			}

			//PPモデルを作成
			RewardPPDialogModel dialog = new RewardPPDialogModel();
			dialog.title = title;
			var itemRewards = rewards.Where(data => data.count > 0).Select(data => data.count);
			dialog.count = itemRewards.Sum();

			return dialog;
		}
	}
}
