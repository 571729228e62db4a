/*
 * Carries the title and the count that RewardPPDialog draws as digits.
 */
namespace PuzzleGame
{
public class RewardPPDialogModel : BaseDialogModel
{
    public string title;

    public int count;
}
}
