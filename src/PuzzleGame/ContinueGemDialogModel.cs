/*
 * Adds no fields; ContinueGemDialog uses only the inherited click callbacks.
 */
namespace PuzzleGame
{
public class ContinueGemDialogModel : BaseDialogModel
{
}
}
