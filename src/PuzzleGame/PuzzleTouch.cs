/*
 * Handles drag-and-drop swapping for a block. Pressing fades it and spawns an enlarged,
 * semi-transparent copy; dragging moves the copy and highlights the nearest unfrozen block;
 * releasing swaps colors with that block, or just restores the block if released over itself. The
 * copy, start position, grid and active touch id are static, so only one drag exists across all
 * blocks. Stop lets other code cancel a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace PuzzleGame
{
	public class PuzzleTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler {

		/// <summary>
		/// Non-null while a drag is in progress; OnPointerDown refuses to start another until
		/// OnPointerUp or Stop sets it back to null.
		/// </summary>
		private static GameObject copy = null;
		private Vector3 deltaPosition;
		private static Vector3 startPosition;
		
		private static StackBlock[,] blocks;
		private StackBlock block;
		
		// 現在のタッチを開始したブロックのGUIDと、各ブロックが発行したGUID
		private static string originId;
		/// <summary>
		/// Id of this instance's latest touch; the drag handlers act only while it equals originId,
		/// so an instance whose touch was superseded ignores its later events.
		/// </summary>
		private string guid;

		private void Awake()
		{
			block = GetComponent<StackBlock>();
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			// End used pointer of same block and copy check ( fingers only )
			if (eventData.pointerCurrentRaycast.gameObject == gameObject && copy == null) 
			{
				if (MonoSingleton<PuzzleManager>.Instance.CanTouchPuzzle && block.status != BlockStatus.FREEZ)
				{
					guid = Guid.NewGuid().ToString();
					originId = guid;
					
					// フィールド情報を取っておく
					blocks = block.ctrl.blocks;
					
					// SpriteRendererのアルファ値を下げて、視認しやすいようにする
					var spr = GetComponent<SpriteRenderer>();
					Color color = spr.color;
					// The copy below takes 0.7 of the alpha captured before this halving, not of
					// the halved value; SetColor later resets the tint to opaque gray.
					spr.color = new Color (color.r, color.g, color.b, color.a*0.5f);
					
					// コピー用のスプライトを用意する
					var sprite = spr.sprite;
					
					// 移動開始位置を取っておく
					startPosition = transform.position;
					
					// コピー用のスプライト情報を作成
					spr = block.CreateCopySprite();
					spr.color = new Color(color.r, color.g, color.b, color.a * 0.7f);
					spr.sprite = sprite;
					copy = spr.gameObject;
					// コピー側を本体より大きく表示する
					copy.transform.localScale = transform.localScale * 1.5f;
					
					block.OnTap();
					
					SoundManager.PlaySE(SE.PUZZLE_PIECE_LIFT);
				}
			}
		}
		
		public void OnBeginDrag(PointerEventData eventData)
		{
			if (eventData.pointerPress == gameObject && copy != null && originId == guid && block.ctrl.CanTouch)
			{
				var pos = Camera.main.ScreenToWorldPoint(eventData.position);
				// Offset of the pointer from the block, so the copy keeps its grab point instead
				// of jumping its centre under the finger.
				deltaPosition = pos - transform.position;
				MonoSingleton<PuzzleManager>.Instance.StartTimer();
                MonoSingleton<PuzzleManager>.Instance.CanSkill = false;
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
			if (eventData.pointerPress == gameObject && copy != null && originId == guid)
			{
				// 移動座標を算出
				var pos = Camera.main.ScreenToWorldPoint(eventData.position);

                copy.transform.position = pos - deltaPosition;

                // 現在のコピーのポジションを取得
                var copyPos = copy.transform.position;
                // 一番近いブロックを計算
                var near = GetNearBlock(copyPos);
                // 何かしら近いブロックが取れたなら
                if (near != null)
                {
                    // 見えるようにしてホバーモーション
                    iTween.ScaleTo(near.gameObject, iTween.Hash("x", 1.3f, "y", 1.3f, "time", 0.1f, "islocal", true));
                    near.Target.enabled = true;
                }
			}
		}
		
		public void OnPointerUp(PointerEventData eventData)
		{
			// When the copy ends over this block nothing is swapped; SetColor restores the faded
			// sprite to its full gray tint.
			if(eventData.pointerPress == gameObject && copy != null && originId == guid)
			{
				// コピーをタッチしていた位置の近くが置き換える対象
                var copyPos = copy.transform.position;
				
				// すべてのブロックから近いブロックを取得
				var near = GetNearBlock(copyPos);
				
				// 取得したブロックが自分自身だったら終了する
				if (near == block)
				{
					// 終了処理がしたいのでDestroyする
					Destroy(copy);
					// 終了したブロックは色を反映させる
					block.SetColor(block.color);
				}
				else
				{
					// 交換処理を呼ぶ
					StackBlock.TradeColor(block, near);
					
					// SE再生
					SoundManager.PlaySE(SE.PUZZLE_PIECE_PUT);
					
					// おしまい
					Destroy(copy);
				}
				
				copy = null;
			}
		}
		
		/// <summary>
		/// ポインタリリース後のアニメーションと画像削除を行う
		/// </summary>
		/// <param name='block'>
		/// Block.
		/// </param>
		public static void Stop(StackBlock block)
		{
			block.SetColor(block.color);
			
			if (copy != null)
			{
				var go = copy;
				// The shared reference is cleared before the return tween, so a new drag can begin
				// while this copy is still flying back.
				copy = null;
				
				// ブロックのエフェクトを初期化する
				GetNearBlock(go.transform.position);
				
				// The GetNearBlock call above only clears hover effects; its result is unused. The
				// copy returns to where the last drag began over 0.2 seconds, then plays a sound
				// and destroys itself.
				iTween.MoveTo(go, iTween.Hash(
					"position", startPosition,
					"time", 0.2f,
					"oncompleteparams", go,
					"oncomplete", new Action<object>((obj) => {
						SoundManager.PlaySE(SE.PUZZLE_REPLACEMENT);
						Destroy(obj as GameObject);
					})));
			}
		}
		
		/// <summary>
		/// パネルとコピーの距離を測り、指定した座標からのもっとも近いブロック情報を返す
		/// </summary>
		/// <returns>
		/// The near block.
		/// </returns>
		/// <param name='pos'>
		/// Position.
		/// </param>
		static StackBlock GetNearBlock(Vector3 pos)
		{
			// 戻り値用の変数を定義
			StackBlock near = null;
			// 用意した値を十分大きくしておいて近くのブロック見つけた時は小さくする
			float distance = 10.0f;
			
			// 二次元配列なので取得するときは二重ループ
			for (int i = 0; i < PuzzleManager.FIELD_SIZE_X; i++) {
				// Only rows FIELD_SIZE_Y to FIELD_SIZE_Y * 2 - 1 of the grid saved by the last
				// OnPointerDown are searched. A block wins only if strictly closer than 10 world
				// units and than every earlier one, so ties keep the first found and nothing
				// within 10 gives null.
				for (int j = PuzzleManager.FIELD_SIZE_Y; j < PuzzleManager.FIELD_SIZE_Y * 2; j++) {
					var block = blocks[i, j];
					if (block.status == BlockStatus.FREEZ) continue;
					
					// ブロックのエフェクトを初期化
					block.transform.localScale = Vector3.one;
					block.Target.enabled = false;
					
					// 距離を計算して探す
					var block_distance = Vector3.Distance(pos, block.transform.position);
					if (distance > block_distance) {
						distance = block_distance;
						near = block;
					}
				}
			}
			
			return near;
		}
	}
}
