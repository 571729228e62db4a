/*
 * Runs one animated change at a time on a StackBlock: refilling its colour, tweening it down a
 * path, or playing its vanish animation and then emptying it. IsRunAction is the shared gate, and
 * each action returns at once while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PuzzleGame {
	public class BlockAction {
		public StackBlock block { get; set; }
		public bool IsRunAction { get; set; }

		public BlockAction(StackBlock block) {
			this.block = block;
			this.IsRunAction = false;
		}

		/// <summary>
		/// 最上部へブロックを追加する
		/// </summary>
		public void Add() {
			// The flag is set and cleared within this call, so this only skips when another action
			// is still running.
			if(IsRunAction) { return; }
			IsRunAction = true;

			// Asks the feeder for a whole row of colours for the block's row and uses the first.
			BlockColor[] colors = block.ctrl.feeder.GetNextColor4Top(block.place.y);
			block.SetColor(colors[0]);
			IsRunAction = false;
		}

		/// <summary>
		/// ブロックを落とす
		/// </summary>
		public void Fall(List<StackBlock.PlaceIndex> path) {
			if(IsRunAction) { return; }
			// Nothing in this class clears the flag after a fall, so the block stays gated until
			// something else resets it.
			IsRunAction = true;

			var vpath = path.Select(val => this.block.ctrl.CalcIndexedLocalPosition(val)).ToList();
			// The duration grows with the path: three waypoints give 0.3 seconds.
			float period = 0.1f * vpath.Count;

			// iTween sends OnStage to the block on every update and sends Fell with the path's
			// last place when the move ends.
			iTween.MoveTo(block.gameObject, iTween.Hash(
				"path", vpath.ToArray(),
				"islocal", true,
				"movetopath", false,
				"onupdate", "OnStage",
				"onupdatetarget", block.gameObject,
				"oncomplete", "Fell",
				"oncompletetarget", block.gameObject,
				"oncompleteparams", path[path.Count - 1],
				"time", period,
				"easetype", iTween.EaseType.easeInOutQuint
			));
		}

		/// <summary>
		/// ブロックを空にして、消えるアニメーション動作
		/// </summary>
		public void Vanish() {
			if(IsRunAction) { return; }
			IsRunAction = true;
			block.StartCoroutine(VanishAnim(() => {
				block.SetColor(BlockColor.NONE);
			        block.anim.enabled = false;
			        block.VanishEffect.SetActive (false);
				IsRunAction = false;
			}));
		}

		/// <summary>
		/// 消えるアニメーション
		/// </summary>
		private IEnumerator VanishAnim(Action callback)
		{
			block.VanishEffect.SetActive (true);
			block.anim.enabled = true;
			block.anim.speed = 1;
			block.anim.Play("Vanish", 0, 0f);
			if (block.status != BlockStatus.NORMAL) { ReleaseStatus (); }
			yield return new WaitForSeconds(0.7f);
			callback();
		}

		/// <summary>
		/// ブロックのステータスを解除
		/// </summary>
		public void ReleaseStatus()
		{
			iTween.ValueTo(block.gameObject, iTween.Hash(
				"from", 0.5f,
				"to", 0.7f,
				"time", 0.2f,
				"onupdate", new Action<object>((val) => {
			    // iTween passes the value as an object, so it is parsed back from its text.
			    float value = float.Parse(val.ToString());
			    block.Overlay.color = new Color(value, value, value, 1);
				}),
				"oncomplete", new Action<object>((val) => {
			    block.Overlay.sprite = null;
			    block.Overlay.color = Color.gray;
			    block.status = BlockStatus.NORMAL;
				})
			));
		}
	}
}
