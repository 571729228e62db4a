/*
 * Adds no fields; ContinueReplayDialog uses only the inherited positiveClick callback.
 */
namespace PuzzleGame
{
public class ContinueReplayDialogModel : BaseDialogModel
{
}
}
