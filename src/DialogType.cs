/// <summary>
/// Dialog kinds plus per-scene dialog numbers, so different names share the integer values zero,
/// one and two.
/// </summary>
public enum DialogType {
		NONE = -1,
		COTINUE = 0,
		CONTINUE_RETIRE = 1,
		CONTINUE_GEM = 2,
		CONTINUE_REPLAY = 3,
		// 各シーンの DialogController でのダイアログ番号
		TopPanel = 0,
		CloseIcon = 1,
		RotateIcon = 0,
		CenterIcon = 1,
		PPIcon = 2,
}
