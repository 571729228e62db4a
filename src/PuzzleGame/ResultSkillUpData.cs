namespace PuzzleGame
{
	/**
	 * スキルUP演出のデータ
	*/
	public class ResultSkillUpData : CommonResultData<ResultSkillUpData>
	{
	}
}
