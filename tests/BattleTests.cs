using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
	[Fact]
	public void J17_BattleStartsOnTheFirstMap()
	{
		PlayerPrefs.SetInt("JOB", 2);
		StartBattle();
		Assert.Equal("Scene_Battle", Scene);
		Assert.Equal(3, Player.MapX);
		Assert.Equal(5, Player.MapY);
		Assert.Equal("50/50", Status("PlayerHp/Text"));
		Assert.Equal("15/15", Status("PlayerSp/Text"));
		Assert.Equal("1", Status("PlayerLvText"));
		Assert.Equal("0ターン", Status("TurnCountText"));
		Assert.Equal("1", Status("FloorText"));
		Assert.Equal(1, UserData.PlayCount);
		for (int x = 0; x < BattleMap.MapWidth; x++) {
			for (int y = 0; y < BattleMap.MapHeight; y++) {
				bool free = !BattleMap.GetMapHitFlag(x, y) && BattleMap.GetItemBox(x, y) == null && (x != 3 || y != 5);
				Assert.Equal(free, BattleMap.GetEnemy(x, y) != null);
			}
		}
	}
}
