/*
 * Hides its GameObject on Awake and exposes int-taking methods that start skills through the
 * PuzzleManager singleton's debug entry points. PlayEffect translates a SkillEffectType into a
 * SkillType, while PlayEffect4Enemy casts the int straight to EnemySkillType.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PuzzleGame
{
	public class SkillEffectTest : MonoBehaviour
	{
		private void Awake()
		{
			// The object deactivates itself as soon as it wakes, so it stays hidden until other
			// code reactivates it.
			base.gameObject.SetActive (false);
		}

		public void PlayEffect (int type)
		{
			// Ints matching no listed case fall through the switch and start nothing.
			SkillEffectType se = (SkillEffectType)type;
			switch (se)
			{

			case SkillEffectType.ATK:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.ATK);
				break;
			case SkillEffectType.HEAL:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.HEAL);
				break;
			case SkillEffectType.ATK_AND_HEAL:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.ATK_AND_HEAL);
				break;
			case SkillEffectType.BLOCK:
				// Names differ here: BLOCK maps to BLOCK_CHANGE, and TIME below maps to
				// TIME_EXTENTION.
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.BLOCK_CHANGE);
				break;
			case SkillEffectType.BUFF:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.BUFF);
				break;
			case SkillEffectType.DEBUFF:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.DEBUFF);
				break;
			case SkillEffectType.TIME:
				MonoSingleton<PuzzleManager>.Instance.StartSkill4Debug (SkillType.TIME_EXTENTION);
				break;
			}
		}

		public void PlayEffect4Enemy (int type)
		{

			// Unlike PlayEffect, no switch filters the value; any int is cast and passed on.
			MonoSingleton<PuzzleManager>.Instance.StartSkillEnemy4Debug ((EnemySkillType)type);
		}
	}
}
