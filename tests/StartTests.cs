/*
 * Checks where the logo scene leads: with no saved battle it fades, with alpha mid-way at 45
 * frames, and reaches the title by 65 frames; with a saved battle it opens the battle scene within
 * two frames.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	static void StartLogo() { LoadScene("logo", LogoScene.Create); }

	[Fact]
	public void LogoFadesThenLoadsTitle()
	{
		StartLogo();
		Assert.Equal("logo", Scene);
		Frames(45);
		GameObject screen = GameObject.Find("ScreenSprite");
		Assert.InRange(screen.GetComponent<bsSpriteScript>().color.a, 0.3f, 0.7f);
		Frames(20);
		Assert.Equal("title2", Scene);
	}

	[Fact]
	public void SavedBattleLoadsBattleScene()
	{
		ES2.Save<BattleSaveData>(new BattleSaveData(), "battleSave");
		StartLogo();
		Frames(2);
		Assert.Equal("Scene_Battle", Scene);
	}
}
