/*
 * Carries the use and have counts that ContinueDialog formats into its labels.
 */
namespace PuzzleGame
{
public class ContinueDialogModel : BaseDialogModel
{
    public int UseCount { get; set; }

    public int HaveCount { get; set; }
}
}
