/*
 * Runs the end of a puzzle round for PuzzleManager. Clear deletes the saved play data, plays the
 * clear sound and starts the clear effect, whose callback loads the result scene. GameOver blurs
 * the screen and then either plays the game-over effect toward the result scene for a ranking
 * play, or opens a continue dialog built on the shared ContinueModel. Accepting spends one gem
 * through GAME_CONTINUE when HaveCount covers UseCount, or else offers the gem shop; the local gem
 * count drops only after the server succeeds, and a retry prompt then restarts via manager.Retry.
 * Declining leads to a retire prompt that returns to the UI scene.
 */
using System.Collections;
using static Api;
using DialogCreator;
using DialogCreator.ExDialogModel;
using UnityEngine;

namespace PuzzleGame
{
    public class GameEndController
    {
        PuzzleManager manager;
        Transform DialogParent;
        GameClear GameClearEffect;
        GameOver GameOverEffect;
        ContinueDialogModel ContinueModel;

        //
        // Constructor
        //
        public GameEndController(PuzzleManager manager)
        {
            this.manager = manager;
            DialogParent = manager.DialogParent;
            // Both effects are found by path in the loaded scene and stay hidden until Clear or a
            // game over needs them.
            GameClearEffect = GameObject.Find("Game").transform.FindChild("PuzzleArea").FindChild("GameClear").GetComponent<GameClear>();
            GameClearEffect.gameObject.SetActive(false);
            GameOverEffect = GameObject.Find("FrontCanvas").transform.FindChild("GameOver").GetComponent<GameOver>();
            GameOverEffect.gameObject.SetActive(false);
        }

        public void Clear()
        {
            // 敗北データのクリア
            MonoSingleton<PuzzleManager>.Instance.PuzzleData.Delete();

            // SE
            SoundManager.PlaySE(SE.PUZZLE_CLEAR);

            // Display an effect and set the callback method to transit other scene.
            GameClearEffect.gameObject.SetActive(true);
            // Registered before StartAnimation, so it is in place when the effect reports
            // completion.
            GameClearEffect.callback.AddListener(() =>
            {
                // lobi停止
                LobiRecHelper.StopRecoding();

                FadeCamera.LoadLevel(SceneType.PuzzleResult, 0.2f);
            });
            GameClearEffect.StartAnimation();
        }

        public void GameOver(bool isRanking)
        {
            MonoSingleton<ScreenBlur>.Instance.ON();
            this.DialogParent.gameObject.SetActive(true);

            if (isRanking)
            {
                // A ranking play offers no continue: the chosen action stops recording and BGM
                // before loading the result scene.
                GameOverEffect.select.AddListener(() =>
                {
                    // lobi停止
                    LobiRecHelper.StopRecoding();

                    // BGM停止
                    SoundManager.StopBGM();

                    // 遷移
                    FadeCamera.LoadLevel(SceneType.PuzzleResult, 0.2f);
                });
                GameOverEffect.gameObject.SetActive(true);
                GameOverEffect.StartAnimation();
                MonoSingleton<PuzzleManager>.Instance.PuzzleData.result.isFaild = true;
                MonoSingleton<PuzzleManager>.Instance.PuzzleData.Delete();
            }
            else
            {
                CreateContinueModel();
                DialogController.Instance.ShowModal<ContinueDialogModel>(GameDialog.ContinueQuestion, this.DialogParent, ContinueModel);
            }
        }

        private void CreateContinueModel()
        {
            ContinueModel = new ContinueDialogModel();
            // One gem per continue, matching the single gem OnUseGemSuccess takes off.
            ContinueModel.UseCount = 1;
            ContinueModel.HaveCount = DataManager.mDataCore.gem;
            ContinueModel.positiveClick.AddListener(CheckBillingAndExecRetry);
            ContinueModel.negativeClick.AddListener(ShowRetireDialog);
        }

        /// <summary>
        /// 所持Gemをチェックして処理を行う
        /// </summary>
        private void CheckBillingAndExecRetry()
        {
            // With gem 3, HaveCount 3 covers UseCount 1 and UseGem runs; with gem 0 the gem-shop
            // prompt opens instead.
            var isSubtractable = ContinueModel.UseCount <= ContinueModel.HaveCount;
            if (isSubtractable) UseGem();
            else ShowGemDialog();
        }

        /// <summary>
        /// 保持Gemを減らす
        /// </summary>
        private void UseGem()
        {
            // Gemを消費する
            WebConnect webCon = WebConnect.Create(API.GAME_CONTINUE, WebConnect.Type.POST);
            webCon.success.AddListener(OnUseGemSuccess);
            webCon.error.AddListener(OnUseGemError);
            // The server is told which play is being continued through its PlayId.
            webCon.AddParam("quest_id", MonoSingleton<PuzzleManager>.Instance.PuzzleData.PlayId);
            webCon.Request();
        }

        private void BillingGem()
        {
            manager.StartCoroutine(OpenShop());
        }

        IEnumerator OpenShop()
        {
            DialogController.Instance.DismissAll();
            // All dialogs are closed and half a second passes before the shop opens.
            yield return new WaitForSeconds(0.5f);
            Shop.ShopGemBuy.instance.closeCallBack.AddListener(CloseShop);
            Shop.ShopGemBuy.instance.AddFinishClose(CloseShop, true);
            Shop.ShopGemBuy.Show();
        }

        private void CloseShop()
        {
            // The shop is reached only when HaveCount was below 1, so this is normally 0 plus the
            // new gem count, for example 0 + 5 = 5, before the continue dialog reopens with the
            // same model.
            ContinueModel.HaveCount = ContinueModel.HaveCount + DataManager.mDataCore.gem;
            DialogController.Instance.ShowModal<ContinueDialogModel>(GameDialog.ContinueQuestion, this.DialogParent, ContinueModel);
        }

        private void ShowRetireDialog()
        {
            var model = new ContinueRetireDialogModel();
            // Confirming the retire closes every dialog, plays the game-over effect and deletes
            // the play data; leaving via the effect's select stops recording and BGM, then returns
            // to the UI scene.
            model.positiveClick.AddListener(() =>
            {
                DialogController.Instance.DismissAll();
                GameOverEffect.select.AddListener(() =>
                {
                    // lobi停止
                    LobiRecHelper.StopRecoding();

                    SoundManager.StopBGM();
                    this.manager.ReturnUIScene();
                });
                GameOverEffect.gameObject.SetActive(true);
                GameOverEffect.StartAnimation();
                MonoSingleton<PuzzleManager>.Instance.PuzzleData.Delete();
            });
            model.negativeClick.AddListener(DialogController.Instance.Dismiss);
            DialogController.Instance.ShowModal<ContinueRetireDialogModel>(GameDialog.ContinueRetire, this.DialogParent, model);
        }

        private void ShowGemDialog()
        {
            var model = new ContinueGemDialogModel();
            model.positiveClick.AddListener(BillingGem);
            model.negativeClick.AddListener(DialogController.Instance.Dismiss);
            DialogController.Instance.ShowModal<ContinueGemDialogModel>(GameDialog.ContinueGem, this.DialogParent, model);
        }

        private void ShowRetryDialog()
        {
            // リトライ問い合わせ
            var model = new ContinueReplayDialogModel();

            // はいを選択
            model.positiveClick.AddListener(() =>
            {
                // The next GameOver builds a fresh model from the current gem count.
                ContinueModel = null;
                DialogController.Instance.DismissAll();
                // The blur is removed before the retry coroutine restarts play on the manager.
                MonoSingleton<ScreenBlur>.Instance.OFF();
                this.manager.StartCoroutine(this.manager.Retry());
            });

            // リトライ問い合わせダイアログ表示
            DialogController.Instance.ShowModal<ContinueReplayDialogModel>(GameDialog.ContinueRetry, this.DialogParent, model);
        }

        //
        // 成功
        //
        private void OnUseGemSuccess(string key, object data)
        {
            // 所持Gemを減らす
            DataManager.mDataCore.gem = Mathf.Max(0, DataManager.mDataCore.gem - 1);
            // Lowered by one, never below 0, and saved only after the server accepted the
            // continue; the retry prompt follows.
            DataManager.mDataCore.Save();

            // gemを減らしてからリトライ問い合わせダイアログ
            ShowRetryDialog();
        }

        //
        // 失敗
        //
        private void OnUseGemError(string key, WebConnect web)
        {
            // Shows a generic error dialog; the local gem count is left unchanged.
            DialogError.Show(string.Empty, string.Empty, false);
        }
    }
}
