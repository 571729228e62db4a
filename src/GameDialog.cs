/*
 * Integer aliases of DialogType for the puzzle scene's continue dialogs, for use with the int
 * ShowModal overload.
 */
namespace DialogCreator.ExDialogModel
{
	/// <summary>
	/// パズル画面の DialogController でのダイアログ番号
	/// </summary>
	public static class GameDialog
	{
		public const int ContinueQuestion = (int)DialogType.COTINUE;
		public const int ContinueRetire = (int)DialogType.CONTINUE_RETIRE;
		public const int ContinueGem = (int)DialogType.CONTINUE_GEM;
		public const int ContinueRetry = (int)DialogType.CONTINUE_REPLAY;
	}
}
