/*
 * Carries the title and count shown by RewardHapperDialog.
 */
namespace PuzzleGame
{
public class RewardHapperDialogModel : BaseDialogModel
{
    public string title;

    public int count;
}
}
