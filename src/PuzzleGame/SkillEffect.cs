/*
 * Base class for the visual part of a skill. StartEffect asks the ISkillMediator for target
 * positions and the attribute, then creates one effect object per target. Play then runs the
 * subclass's Animation, destroys those objects, calls the mediator's ExecAbility and finally
 * raises onFinish with this GameObject. The ability itself therefore starts only after the effect
 * animation has ended.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

namespace PuzzleGame
{
	public abstract class SkillEffect:MonoBehaviour,ISkillAct
	{
		public GameObject effect;
		
		[System.Serializable]
		public class EffectFinished : UnityEvent <GameObject> {}
		public EffectFinished onFinish = new EffectFinished();

		protected List<Vector3> TargetList = new List<Vector3>();
		protected List<GameObject> EffectArray = new List<GameObject>();
		protected Transform Parent;

		private void PlayEffect( System.Action callback )
		{
			StartCoroutine( Play( callback ) );
		}

		protected virtual IEnumerator Play( System.Action callback )
		{
			yield return StartCoroutine( Animation() );
			EffectArray.ForEach( GameObject.Destroy );
			callback();
			onFinish.Invoke (this.gameObject);
		}

		protected virtual void SetParent( Transform parent )
		{
			Parent = parent;
		}

		public void StartEffect( Transform parent, ISkillMediator med )
		{
			SetParent( parent );
			TargetList = med.GetTargets();
			// Creates one effect per target; zero targets gives an empty list.
			EffectArray = CreateEffects( TargetList.Count, ConvertColor( med.GetAttribute() ) );
			PlayEffect( med.ExecAbility );
		}

		protected virtual List<GameObject> CreateEffects( int count, Color color )
		{
			var list = new List<GameObject>();
			for ( ; count > 0; count-- ) {
				var eff = GameObject.Instantiate( effect );
				eff.transform.SetParent( Parent );
				eff.transform.localPosition = Vector3.zero;
				eff.transform.localScale = Vector3.one;
				var ps = eff.GetComponent<ParticleSystem>();
				// Each copy starts at the parent's origin with its particles stopped.
				ps.Stop();
				list.Add( eff );
			}
			return list;
		}

		protected Color ConvertColor(RalrilioAttr attr)
		{
			// Attributes not listed below keep white.
			Color c = new Color(1f, 1f, 1f, 1f);
			switch(attr){
			case RalrilioAttr.FIRE:
				c = new Color(255/255f,117/255f,85/255f, 255/255f);
				break;
			case RalrilioAttr.AQUA:
				c =	new Color(92/255f,187/255f,250/255f, 255/255f);
				break;
			case RalrilioAttr.NATURAL:
				c =	new Color(8/255f,179/255f,98/255f, 255/255f);
				break;
			case RalrilioAttr.HOLY:
				c =	new Color(255/255f,207/255f,82/255f, 255/255f);
				break;
			case RalrilioAttr.DARK:
				c =	new Color(176/255f,108/255f,255/255f, 255/255f);
				break;
			}
			return c;
		}

		protected virtual Vector3[] CurvePath( Vector3 start, Vector3 goal )
		{
			// The midpoint of start and goal is the arc's center, so the radius is half their
			// distance.
			var center = new Vector3( (goal.x + start.x) / 2f, (goal.y + start.y) / 2f, (goal.z + start.z) / 2f );

			float r = Vector3.Distance( center, start );
			float startAngle = GetAngle( center, start );
			float goalAngle = GetAngle( center, goal );
			// diff is truncated to whole degrees and diff / 6 is integer division, so a span of
			// 100 degrees moves 16 degrees per step. The last point is replaced by goal anyway.
			int diff = ( int)( goalAngle - startAngle );

			var angleList = new List<float>();
			float angle = startAngle;
			// The direction of travel flips depending on which side of x = 0 start is on.
			int plus = start.x > 0 ? -1 : 1;
			for ( int i = 0; i < 6; i++ ) {
				angle += ( diff / 6 ) * plus;
				angleList.Add( angle );
			}

			var path = new List<Vector3>();
			path.Add( start );

			angleList.ForEach( ( degree ) => {
				var rad = degree * Mathf.Deg2Rad;
				float x = center.x + r * Mathf.Cos( rad );
				// y is halved, which flattens the arc. For start (-2,0,0) and goal (2,0,0): r is
				// 2, the angles are 180 and 0, diff is -180 and plus is 1. The steps are 150, 120
				// … 0, so the middle point of the path is (0,1,0).
				float y = center.y + r * Mathf.Sin( rad ) / 2f;
				// Points between start and goal get z 0.
				path.Add( new Vector3( x, y, 0 ) );
			} );

			path[path.Count - 1] = goal;

			return path.ToArray();
		}

		protected virtual float GetAngle( Vector3 p1, Vector3 p2 )
		{
			var dx = p2.x - p1.x;
			var dy = p2.y - p1.y;
			var rad = Mathf.Atan2( dy, dx );
			return rad * Mathf.Rad2Deg;
		}

		protected abstract IEnumerator Animation();

	}
}
