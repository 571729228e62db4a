/*
 * Carries the happer value shown by RewardSkillHapperDialog.
 */
namespace PuzzleGame
{
public class RewardSkillHapperDialogModel : BaseDialogModel
{
    public int happer;
}
}
