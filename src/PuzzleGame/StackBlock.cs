/*
 * Runs a grid block through a small step machine driven from Update. The static Add, Fall and
 * Vanish methods only store a requested next step, SetStep applies it on the next frame, and the
 * per-step methods hand work to a BlockAction until its IsRunAction flag drops. While not falling,
 * the block is snapped back to its grid slot every frame, and above DROP_LINE it is hidden and
 * untouchable. It also manages color, status overlay and temporary copy sprites used to animate
 * swaps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PuzzleGame
{
	/// <summary>
	/// フィーバータイムで動作するブロック用
	/// </summary>
	public class StackBlock : Block, CopySpriteMove
	{
		[System.Serializable]
		public class Touch : UnityEngine.Events.UnityEvent<int,int>{}
		/// <summary>
		/// Raised by OnTap with the block's grid x and y; the concrete subclass exists so Unity can
		/// serialize the generic event.
		/// </summary>
		public Touch touchEvent = new Touch();
		
		/// <summary>
		/// 見えなくする準備を始める高さ
		/// </summary>
		const float DROP_LINE = 2.6f;
		
		/// <summary>
		/// Prefab cloned by CreateCopySprite; it needs a child named Overlay for non-normal blocks.
		/// </summary>
		public GameObject blank = null;
		
		/// <summary>
		/// ADDED and FELL are only passed through: SetStep turns them straight into IDLE, so step
		/// never holds them. NONE in nextStep means no change is pending.
		/// </summary>
		public enum Step
		{
			NONE = -1,
			IDLE = 0,
			ADDING,
			ADDED,
			VANISHING,
			VACANT ,
			FALLING,
			FELL,
			NUM
		}
		
		public struct PlaceIndex {
			public int x;
			public int y;
		}
		
		public Step			step;
		public Step			nextStep;
		/// <summary>
		/// Grid index of this block in ctrl.blocks; Exchange keeps it and the array slot in
		/// agreement.
		/// </summary>
		public PlaceIndex	place = new PlaceIndex();
		
		public BlockAction 	action = null;
		public PuzzleController ctrl = null;
		private PuzzleTouch 	touch = null;
		public Transform 	parent;
		
		public Animator		 anim = null;
		
		/// <summary>
		/// 消えるときに駒の周りに出るエフェクト
		/// </summary>
		public GameObject VanishEffect;
		
		/// <summary>
		/// ターゲット用Sprite
		/// </summary>
		public SpriteRenderer Target;
		
		/// <summary>
		/// オーバーレイ Sprite
		/// </summary>
		public SpriteRenderer Overlay;

		/// <summary>
		/// 巻き戻し地点
		/// </summary>
		public List<PlaceIndex> Path { get; set; }

		/// <summary>
		/// Set by Fall and read when the fall finishes, so the landing sound plays once per fall.
		/// </summary>
		public bool playFallSound = false;

        float alpha;

		void Awake()
		{
			// Needs a scene object named PuzzleArea and children VanishEffect, Target and Overlay,
			// or these lookups throw. The animator starts disabled and at speed 0.
			parent = GameObject.Find("PuzzleArea").transform;
			touch = GetComponent<PuzzleTouch>();
			anim = GetComponent<Animator>();
            anim.speed = 0f;
			anim.enabled = false;
			VanishEffect = transform.FindChild("VanishEffect").gameObject;
			VanishEffect.SetActive(false);
			Target   = transform.FindChild("Target").GetComponent<SpriteRenderer>();
			Target.enabled = false;
			Overlay  = transform.FindChild("Overlay").GetComponent<SpriteRenderer>();
		}
		
		// Use this for initialization
		void Start () {
			SetColor(color);
			action = new BlockAction(this);
		}

        // Update is called once per frame
		void Update()
		{
            // Falling blocks are moved by their action, so the snap is skipped only then;
            // otherwise any stray transform change is undone every frame.
            if (!IsFalling())
            {
    			transform.SetParent(parent);
    			transform.localPosition = ctrl.CalcIndexedLocalPosition(place);
                transform.localScale = Vector3.one;
                transform.localRotation = Quaternion.identity;
            }

            SetVisible(transform.localPosition.y < DROP_LINE);
			touch.enabled = IsVisible();
			// Order matters: CheckNextStep queues the step after a finished action, SetStep
			// applies it in the same frame, and only then do the step handlers run. Example: after
			// Fall, the next frame sets step to FALLING and calls action.Fall(Path); once
			// IsRunAction is false, FELL is queued and collapsed to IDLE in that same frame.
			CheckNextStep();
			SetStep();
			Adding();
			Falling();
			Vanishing();
		}

		private void CheckNextStep()
		{
			switch (step)
			{
				case Step.ADDING:
				if (!action.IsRunAction) {
					nextStep = Step.ADDED;
				}
				break;
				
				case Step.FALLING:
				if (!action.IsRunAction) {
					nextStep = Step.FELL;
					if (playFallSound)
						SoundManager.PlaySE (SE.PUZZLE_PIECE_LANDING);
				}
				break;
				
				case Step.VANISHING:
				if (!action.IsRunAction) {
					nextStep = Step.VACANT;
				}
				break;
			}
		}

		private void SetStep()
		{
			if (nextStep != Step.NONE)
			{
				switch (nextStep)
				{
					case Step.ADDED:
					nextStep = Step.IDLE;
					break;
					
					case Step.FELL:
					nextStep = Step.IDLE;
					break;
				}
				
				step = nextStep;
				nextStep = Step.NONE;
			}
		}
		
		public bool IsIdle()
		{
			return step == Step.IDLE;
		}

		public static void Add(StackBlock block)
        {
			block.nextStep = Step.ADDING;
		}
		
		private void Adding()
		{
			if (step == Step.ADDING) {
				action.Add();
			}
		}

		public static void Fall(StackBlock block, List<PlaceIndex> path, bool sound = false)
		{
			// Only records the path and sound flag; nothing moves until the next Update applies
			// FALLING.
			block.Path = path;
			block.nextStep = Step.FALLING;
			block.playFallSound = sound;
		}

		private void Falling()
		{
			if (step == Step.FALLING) {
				action.Fall(Path);
			}
		}

		public bool IsFalling()
		{
			return step == Step.FALLING;
		}

		/// 旧仕様...画面上部に出てくるすべてのブロックにこの処理が必要になるためにDeprecated扱いに
		[System.Obsolete]
		public void OnStage()
		{
			if (transform.localPosition.y < DROP_LINE) {
				SetVisible (true);
			}
			// 指定した高さより上ではアルファ値を加算していく
			if (transform.localPosition.y > 1) {
				alpha = alpha + 10;
                spr.color = new Color(0.5f, 0.5f, 0.5f, alpha);
			}
        }

		public void Fell(PlaceIndex moveTo)
		{
            // Puts this block into the grid slot moveTo and the block there into this block's old
            // slot.
            spr.color = Color.gray;
            StackBlock toBlock = ctrl.blocks[moveTo.x, moveTo.y];
            StackBlock.Exchange(this, toBlock);
		}

		static void Exchange(StackBlock from, StackBlock to)
		{
			PlaceIndex temp = from.place;
			PlaceIndex toPlace = to.place;
			from.place = toPlace;
			from.ctrl.blocks[toPlace.x,toPlace.y] = from;
			to.place = temp;
			to.ctrl.blocks[temp.x,temp.y] = to;
			// Clearing IsRunAction makes the next CheckNextStep end the fall; the reservation on
			// the destination slot is released.
			from.action.IsRunAction = false;
			from.ctrl.reservation[toPlace.x,toPlace.y] = false;
		}
		
		public static void Vanish(StackBlock block)
		{
			// Statuses ordered below FREEZ start the vanish animation; any other block is not
			// removed but has its status released by the action instead.
			if (block.status < BlockStatus.FREEZ) {
				block.nextStep = Step.VANISHING;
			} else {
				block.action.ReleaseStatus();
			}
		}
		
		private void Vanishing()
		{
			if (step == Step.VANISHING) {
				action.Vanish();
			}
		}
		
		public bool IsVacant()
		{
			return step == Step.VACANT && status == BlockStatus.NORMAL;
		}
		
		/// <summary>
		/// 渡されたブロックとColorを交換します
		/// </summary>
		/// <param name='block1'>
		/// Block1.
		/// </param>
		/// <param name='block2'>
		/// Block2.
		/// </param>
		public static void TradeColor(StackBlock block1, StackBlock block2)
		{
			// 自身のColor情報
			var c1 = block1.color;
			var s1 = block1.status;
			// ヒットしたBlockのColor情報
			var c2 = block2.color;
			var s2 = block2.status;

			// コピー用のSpriteを用意する
			block1.SetVisible (false);
			block2.SetVisible (false);
			var copy2 = block2.CreateCopySprite();
			// Colors and statuses were captured before any change, so the swap uses the old
			// values; the copy keeps block2's old look, one sorting layer above it.
			copy2.sprite = PuzzleResourceManager.Instance.GetBlockSprite(block2.color);
			copy2.sortingOrder = block2.GetComponent<SpriteRenderer>().sortingOrder + 1;
			// 今見えているのはコピーのほうにしておく
			block1.SetColorAndStatus(c2, s2);
			block2.SetColorAndStatus(c1, s1);
			
			// コピーを交換した同士で動かす
			block2.Move(copy2.gameObject, block1.transform.localPosition, 0.1f, (obj) => {
				var go = obj as GameObject;
	            if (go != null) {
	                Destroy(go);
	            }
                // 動きが終わったら本当のSpriteを表示する
                block1.SetVisible(true);
                block2.SetVisible(true);
            });
		}

		/// <summary>
		/// クリックして対となるブロックを探す
		/// </summary>
		public void OnTap()
		{
			touchEvent.Invoke(place.x, place.y);
		}
		
		/// <summary>
		/// ドラッグを強制終了する時に
		/// </summary>
		public void StopTouch()
		{
			PuzzleTouch.Stop(this);
		}
		
		public virtual bool IsConnectable()
		{
			return step == Step.IDLE && color != BlockColor.NONE;
		}

		/// <summary>
		/// ブロックを使わない場合に設定、実体は非表示にしておく
		/// </summary>
		public void SetUnused()
		{
			SetColor(BlockColor.NONE);
			SetVisible(false);
		}
		
		/// 活性と非活性の2パターンのブロックを表示することが予想されたのでSprite RendererのSpriteを直接操作
		public void DisableSprite()
		{
			var sprite = gameObject.GetComponent<SpriteRenderer> ();
			sprite.sprite = null;
		}
		
		public void ChangeSpriteColor(Color color)
		{
			var sprite = gameObject.GetComponent<SpriteRenderer> ();
			sprite.color = color;
		}

		/// <summary>
		/// 透明で残る残留Spriteを作るヤツ
		/// </summary>
		/// <returns>
		/// The copy sprite.
		/// </returns>
		public SpriteRenderer CreateCopySprite()
		{
			// blankの複製
			var go = GameObject.Instantiate (blank);
			// 名前付けしとく
			go.name = string.Format ("Copy_{0}_{1}", place.x, place.y);
			// 親要素設定
			go.transform.SetParent (transform.parent);
			go.transform.localScale = Vector3.one;
			// 位置はオリジナルと同じとする
			go.transform.localPosition = transform.localPosition;
			// SpriteRenderer取得
			var copySpr = go.GetComponent<SpriteRenderer> ();
			// オリジナルブロックからSpriteを持ってくる
			copySpr.sprite = GetComponent<SpriteRenderer> ().sprite;

			// Non-normal blocks also give the copy their overlay sprite.
			if (status != BlockStatus.NORMAL) {
				var overlay = go.transform.FindChild("Overlay");
				var overlaySpr = overlay.GetComponent<SpriteRenderer>();
				overlaySpr.sprite = Overlay.sprite;
			}

			// The caller owns the new object and must destroy it, as TradeColor and PuzzleTouch
			// do.
			return copySpr;
		}
		
		public void Move(GameObject go, Vector3 pos, float time, System.Action<object> callback = null)
		{
			Hashtable tw = new Hashtable();
			tw.Add("position", pos);
			tw.Add("time", time);
			tw.Add("islocal", true);
			tw.Add("easetype", iTween.EaseType.easeOutCubic);
			if (callback != null) {
				tw.Add("oncompleteparams", go);
				tw.Add("oncomplete", callback);
			}
			iTween.MoveTo(go, tw);
		}

        /// <summary>
        /// ブロックに色を設定するメソッド
        /// </summary>
        /// <param name="changeColor">色情報(ステータス付き)</param>
        public override void SetColor(BlockColor changeColor)
        {
            // 渡された色情報が7未満だったら
            BlockColor res = (BlockColor.NUM> changeColor) ? changeColor : color;

            // ブロックの色情報を変更後のものにする
            color = res;

            // SpriteRendererのCompornent取得
            spr = gameObject.GetComponent<SpriteRenderer>();
            // 変更後の色にSpriteを修正する
            spr.color = Color.gray;

            // 変更後の色を元にリソースから画像を持ってくる
            spr.sprite = PuzzleResourceManager.Instance.GetBlockSprite(res);

            // A value at or above BlockColor.NUM keeps the current color and reloads its sprite,
            // but the raw argument still reaches ChangeStatus, so POISON or FREEZ passed here sets
            // the overlay and status. Setting spr.color to gray also resets any alpha left by a
            // drag.
            ChangeStatus(changeColor);
        }

        /// <summary>
        /// ブロックの色とステータスを設定する
        /// </summary>
        /// <param name="changeColor">変更後の色</param>
        /// <param name="changeStatus">変更後のステータス</param>
        public void SetColorAndStatus(BlockColor changeColor, BlockStatus changeStatus)
        {
            // 色を変更する
            SetColor(changeColor);
            // ステータスに合わせてオーバーレイを変更する
            switch (changeStatus)
            {
                // Unlike ChangeStatus, this also handles NORMAL and clears the overlay sprite, so
                // a swap can return a block to a plain state.
                case BlockStatus.NORMAL:
                    Overlay.color = Color.gray;
                    Overlay.sprite = null;
                    status = BlockStatus.NORMAL;
                    break;
                case BlockStatus.POISON:
                    Overlay.color = Color.gray;
                    Overlay.sprite = PuzzleResourceManager.Instance.GetBlockSprite(BlockColor.POISON);
                    status = BlockStatus.POISON;
                    break;
                case BlockStatus.FREEZ:
                    Overlay.color = Color.gray;
                    Overlay.sprite = PuzzleResourceManager.Instance.GetBlockSprite(BlockColor.FREEZ);
                    status = BlockStatus.FREEZ;
                    break;
            }
        }

        private void ChangeStatus(BlockColor changeColor)
        {
            switch (changeColor)
            {
                // Any other color leaves status and overlay as they were.
                case BlockColor.POISON:
                    Overlay.color = Color.gray;
                    Overlay.sprite = PuzzleResourceManager.Instance.GetBlockSprite(changeColor);
                    status = BlockStatus.POISON;
                    break;
                case BlockColor.FREEZ:
                    Overlay.color = Color.gray;
                    Overlay.sprite = PuzzleResourceManager.Instance.GetBlockSprite(changeColor);
                    status = BlockStatus.FREEZ;
                    break;
            }
        }
    }
}
