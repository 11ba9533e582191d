/// <summary>
/// 结算加成的种类，即 PlayerAI.GetResultAdd 的序号
/// </summary>
public static class GameAddRate
{
	public const int ExpAddPercent = 0;			// 经验加成
	public const int CoinAddPercent = 1;		// 金币加成
	public const int ScoreAddPercent = 2;		// 分数加成
}
