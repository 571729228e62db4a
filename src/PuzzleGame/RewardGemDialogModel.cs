/*
 * Carries the title and count shown by RewardGemDialog.
 */
namespace PuzzleGame
{
public class RewardGemDialogModel : BaseDialogModel
{
    public string title;

    public int count;
}
}
