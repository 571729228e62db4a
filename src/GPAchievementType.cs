/// <summary>
/// Achievement kinds, standard or incremental, numbered implicitly from zero.
/// </summary>
public enum GPAchievementType {
	TYPE_STANDARD,
	TYPE_INCREMENTAL
}
