/*
 * Fills and animates the ranking-score panel of the puzzle result flow. SetData copies the ranking
 * dictionary of the game-finish response into a new ResultRankUpData, which the progression data
 * also holds, and fills the previous-rank and bonus labels at once. Act then counts each score
 * label up from zero in a fixed order with pauses, reveals the new rank, and celebrates when the
 * total reaches the stored high score. Close plays the closing animation before hiding the rank
 * layout, and Awake keeps the confetti particles stopped until then.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class ResultRankUp : CommonResult<ResultRankUpData>
	{
		[SerializeField]
		Transform RankLayout;

		[SerializeField]
		Image BestScore;

		[SerializeField]
		Text Rank;

		[SerializeField]
		Text RankUp;

		[SerializeField]
		Text AllTotalScore;

		[SerializeField]
		Text BaseScore;

		[SerializeField]
		Text ChangeCount;

		[SerializeField]
		Text TurnCount;

		[SerializeField]
		Text ChangeScore;

		[SerializeField]
		Text ChangeScoreRate;

		[SerializeField]
		Text SpeedScore;

		[SerializeField]
		Text SpeedScoreRate;

		[SerializeField]
		Text TotalScore;

		[SerializeField]
		ParticleSystem PaperShower;

		void Awake()
		{
			base.Awake();

			PaperShower.Stop();
		}

		protected override void SetData(PuzzleResultProgressionData data)
		{
            // When the response has no ranking, Data is left unassigned here and none of the
            // labels are touched.
            var ranking = DataManager.mDataGameFinish.response.ranking;
            if (ranking != null)
            {
                data.RankUpData = new ResultRankUpData();
                Data            = data.RankUpData;

                Data.rank         = ranking.ContainsKey("rank") ? ranking["rank"].ToString() : string.Empty;
                Data.rankBefore   = ranking.ContainsKey("rank_before") ? ranking["rank_before"].ToString() : string.Empty;
                // A key that is present must hold integer text, since int.Parse throws on anything
                // else; a missing key gives 0 or an empty string instead.
                Data.score        = ranking.ContainsKey("base_score") ? int.Parse(ranking["base_score"].ToString()) : 0;
                Data.changeScore  = ranking.ContainsKey("change_score") ? int.Parse(ranking["change_score"].ToString()) : 0;
                Data.speedScore   = ranking.ContainsKey("turn_score") ? int.Parse(ranking["turn_score"].ToString()) : 0;
                Data.totalScore   = ranking.ContainsKey("score") ? int.Parse(ranking["score"].ToString()) : 0;
                Data.hiScore      = ranking.ContainsKey("high_score") ? int.Parse(ranking["high_score"].ToString()) : 0;
                Data.allScore     = ranking.ContainsKey("total_score") ? int.Parse(ranking["total_score"].ToString()) : 0;

                Data.changeMaxCount = ranking.ContainsKey("change_level_max_count") ? int.Parse(ranking["change_level_max_count"].ToString()) : 0;
                Data.changeMaxBonus = ranking.ContainsKey("change_level_max_bonus") ? ranking["change_level_max_bonus"].ToString() : string.Empty;
                Data.turnBonus      = ranking.ContainsKey("turn_bonus") ? ranking["turn_bonus"].ToString() : string.Empty;

                // Removes every non-digit so rank text such as "12位" parses as 12; when no digits
                // are left, TryParse fails and the raw text is shown.
                Regex re = new Regex("[^0-9]");
                string rankBefore = string.IsNullOrEmpty(Data.rankBefore) ? "0" : re.Replace(Data.rankBefore, string.Empty);
                int nRankBefore;
                if (int.TryParse(rankBefore, out nRankBefore))
                {
                    // Rank 0, which also covers a missing rank_before, shows the out-of-rank label
                    // instead of a number.
                    Rank.text = (nRankBefore > 0) ? nRankBefore + "<color=white>位</color>" : "圏外";
                }
                else
                {
                    Rank.text = Data.rankBefore;
                }

                // The label's inspector text serves as the format pattern and is replaced by the
                // result, so these lines rely on SetData running once per panel.
                ChangeCount.text      = string.Format(ChangeCount.text, Data.changeMaxCount);
                ChangeScoreRate.text  = string.Format(ChangeScoreRate.text, Data.changeMaxBonus);

                // The asset must exist at this path and be a PuzzleResultData, otherwise resultData is
                // null on the next line.
                var resultData = Resources.Load( "Puzzle/Data/PuzzleResultData" ) as PuzzleResultData;
                // atkTurn comes from the PuzzleResultData asset, not from the ranking response.
                TurnCount.text        = string.Format( TurnCount.text, resultData.atkTurn );
                SpeedScoreRate.text   = string.Format(SpeedScoreRate.text, Data.turnBonus);
            }
		}

		/// <summary>
		/// Steps run in order: base, change bonus, speed bonus and total start at roughly 0.5
		/// second intervals, then the grand total, and one second later the rank. NumberTween is
		/// not awaited, so the waits alone set the pacing.
		/// </summary>
		protected override IEnumerator Act()
		{
			Regex re = new Regex("[^0-9]");

			SoundManager.PlaySE(SE.UI_RANKING_SCORE);

			SoundManager.PlaySE(SE.UI_RANKING_SCORE);
			NumberTween(BaseScore.gameObject, 0, Data.score, 0, (val) =>
			{
				//スコア表示
				BaseScoreUpdate(val);
			});

			yield return new WaitForSeconds(0.5f);

            //MAX回数以下ならスキップ
            if (this.Data.changeScore > 0)
            { 
			    // Skipped when the change bonus is 0, which leaves that label as it was and
			    // shortens the sequence by half a second.
			    SoundManager.PlaySE(SE.UI_RANKING_SCORE);
			    NumberTween(ChangeScore.gameObject, 0, Data.changeScore, 0, (val) =>
			    {
				    //ボーナスを表示
				    ChangeScoreUpdate(val);
			    });

			    yield return new WaitForSeconds(0.5f);
            }

			SoundManager.PlaySE(SE.UI_RANKING_SCORE);
			NumberTween(SpeedScore.gameObject, 0, Data.speedScore, 0, (val) =>
			{
				//ボーナスを表示
				SpeedScoreUpdate(val);
			});

			yield return new WaitForSeconds(0.5f);

			SoundManager.PlaySE(SE.UI_RANKING_SCORE);
			NumberTween(TotalScore.gameObject, 0, Data.totalScore, 0, (val) =>
			{
				//トータルスコア
				TotalScoreUpdate(val);
			}, (val) =>
			{
				//ボーナスを表示
				TotalScoreComplete(val);
			});

			yield return new WaitForSeconds(1f);

			NumberTween(AllTotalScore.gameObject, 0, Data.allScore, 0, (val) =>
			{
				//すべてのトータルスコア
				AllTotalScoreUpdate(val);
			});

			yield return new WaitForSeconds(1.0f);

			// Uses the same digit stripping as SetData: an empty rank becomes 0 and shows the
			// out-of-rank label, a number is counted up from 0, and text with no digits is shown
			// unchanged.
			string rankStr = string.IsNullOrEmpty(Data.rank) ? "0" : re.Replace(Data.rank, string.Empty);
			int nRank;
			if(int.TryParse(rankStr, out nRank))
			{
				//圏外
				if (nRank == 0)
				{
					RankUp.text = "圏外";
				}
				else
				{
					//順位をアップアニメーション
					NumberTween(RankUp.gameObject, 0, nRank, 0,
						(val) =>
						{
							RankUpdate(val);
						});
				}
			}
			else
			{
				RankUp.text = Data.rank;
			}

			yield return new WaitForSeconds(0.5f);

			// When high_score and score are both missing, both are 0 and this still counts as a
			// best score.
			if (Data.totalScore >= Data.hiScore)
			{
				PaperShower.Play();
				yield return StartCoroutine(this.StartAnimation("BestScore"));
			}
		}

		/// <summary>
		/// Hides the layout only after the RankClose animation finishes.
		/// </summary>
		public override IEnumerator Close()
		{
			yield return StartCoroutine(this.StartAnimation("RankClose"));
			RankLayout.gameObject.SetActive(false);
		}

		private void RankUpdate(object val)
		{
			// The tween passes its value boxed as a float, and the cast truncates it, so 1234.7
			// shows as 1,234 (N0 adds group separators for the current culture).
			int value = (int)(((float)val));
			RankUp.text = value.ToString("N0") + "<size=48><color=white> 位</color></size>";
		}

		private void BaseScoreUpdate(object val)
		{
			int value = (int)(((float)val));
			BaseScore.text = value.ToString("N0");
		}

		private void ChangeScoreUpdate(object val)
		{
			int value = (int)(((float)val));
			ChangeScore.text = value.ToString("N0");
		}

		private void SpeedScoreUpdate(object val)
		{
			int value = (int)(((float)val));
			SpeedScore.text = value.ToString("N0");
		}

		private void TotalScoreUpdate(object val)
		{
			int value = (int)(((float)val));
			TotalScore.text = value.ToString("N0");
		}

		/// <summary>
		/// Called when the total tween ends; it cuts off the count-up sound before the finish sound
		/// plays.
		/// </summary>
		private void TotalScoreComplete(object val)
		{
			SoundManager.StopSE();
			SoundManager.PlaySE(SE.UI_RANKING_FINIDH);
		}

		private void AllTotalScoreUpdate(object val)
		{
			int value = (int)(((float)val));
			AllTotalScore.text = value.ToString("N0");
		}
	}
}
