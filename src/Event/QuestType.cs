namespace Event
{
	/// <summary>
	/// クエストグループ種別. 1が通常、2から4がスペシャル、5がランキング.
	/// </summary>
	public enum QuestType
	{
		Normal = 1,
		RankingHard = 5,
	}
}
