/*
 * Base class for a skill's game effect; it is the ISkillMediator that a SkillEffect queries for
 * targets and attribute. Subclasses supply SearchTarget and Ability. ExecAbility runs Ability as a
 * coroutine on PuzzleManager, because this class is not a MonoBehaviour, and invokes callBack once
 * Ability finishes.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public abstract class SkillAbility:ISkillMediator
	{
		protected PuzzleController PuzzleCtrl;
		protected PlayerStatus Player;
		protected EnemyStatus Enemy;

		protected SkillEffectType EffectType { get; set; }
		protected SkillLayerType LayerType { get; set; }

		protected List<Vector3> TargetPositionArray = new List<Vector3>();


		[System.ObsoleteAttribute]
		//スキルIDの参照（非推奨）
		public int GetSkillId()
		{
			return Player.StatusData.skillId;
		}
		

		public SkillEffectType GetEffectType()
		{
			return EffectType;
		}

		public SkillLayerType GetLayerType()
		{
			return LayerType;
		}

		public RalrilioAttr GetAttribute()
		{
			return Player.StatusData.attr;
		}

		public List<Vector3> GetTargets()
		{
			// Runs the search again on every call.
			return SearchTarget();
		}

		public void ExecAbility()
		{
			MonoSingleton<PuzzleManager>.Instance.StartCoroutine( StartAbility() );
		}


		[System.Serializable]
		public class CallBack : UnityEvent {}
		public CallBack callBack = new CallBack();

		protected SkillAbility( PuzzleController puzzleCtrl, PlayerStatus player, EnemyStatus enemy )
		{
			PuzzleCtrl = puzzleCtrl;
			Player = player;
			Enemy = enemy;
		}

		protected abstract List<Vector3> SearchTarget();
		protected abstract IEnumerator Ability();
		protected virtual IEnumerator StartAbility()
		{
			// Waits for the whole Ability coroutine, so callBack fires only after it ends.
			yield return MonoSingleton<PuzzleManager>.Instance.StartCoroutine( Ability() );
			callBack.Invoke();
		}

	}
}
