// 宝箱の種類
public enum BattleItemType
{
	/// <summary>
	/// Explicit values fix each kind's number at 0, 1 and 2.
	/// </summary>
	greenBox = 0,
	trap = 1,
	blueBox = 2,
}
