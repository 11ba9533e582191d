/// <summary>
/// 游戏场景的常量
/// </summary>
public static class GameDefine
{
	public const int InitializeObjNum = 10;		// 对象池开场预先生成的数量
}
