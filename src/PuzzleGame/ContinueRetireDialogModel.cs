/*
 * Adds no fields; ContinueRetireDialog uses only the inherited click callbacks.
 */
namespace PuzzleGame
{
public class ContinueRetireDialogModel : BaseDialogModel
{
}
}
