/*
 * xUnit tests on BattleTest that start the battle, play it by tapping on-screen keys and letting
 * frames or seconds pass, and then check the player, the records in UserData, UserItemData and
 * PlayerPrefs, the battle save read back through ES2, the engine log and the loaded scene. Values
 * the battle should start with, such as JOB, KEY_GAME_MODE or UserData fields, are set before
 * StartBattle. Die and Sirens are shared helpers. The resume tests call Relaunch, load
 * Scene_Battle through SceneManager and then wait for it themselves.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BattleMoreTests : BattleTest
{
	static GameObject Menu(string path) { return bsWindow.FindGuiObject("SelectWindow/Window/" + path); }

	[Fact]
	public void MenuShowsRecordsReviewsAndSwitchesKeys()
	{
		// JOB 3 is stored before the battle, and the job panel is expected to show it as 盗賊 with
		// four stars.
		PlayerPrefs.SetInt("JOB", 3);
		StartBattle();
		// This is set after the battle starts, yet the score panel shows it as 12ターン when the menu
		// opens.
		UserData.SurvivalTurn = 12;
		Key(BattleKeyType.Select);
		Frames(1);
		Assert.True(BattleSelectWindowScript.isOpen);
		Assert.Equal("12ターン", Menu("ScoreWindow/MaxFloorText").GetComponent<bsFontSpriteScript>().text);
		Assert.Equal("1", Menu("ScoreWindow/PlayCountText").GetComponent<bsFontSpriteScript>().text);
		Assert.Equal("盗賊", Menu("JobWindow/Job").GetComponent<bsFontSpriteScript>().text);
		Assert.Equal("★★★★", Menu("JobWindow/tairyoku").GetComponent<bsFontSpriteScript>().text);
		// The A that closes the menu must not also step the player, so MapY stays at the starting
		// 5; this depends on the window scripts being added last in CreateBattleScene.
		Key(BattleKeyType.ButtonA);
		Assert.False(BattleSelectWindowScript.isOpen);
		Assert.Equal(5, Player.MapY);

		Key(BattleKeyType.Select);
		Key(BattleKeyType.Down);
		int coins = Player.CoinCount;
		// Two A presses on the second entry log the store URL twice and add 20 coins in all, both
		// to the player and to the saved count.
		Key(BattleKeyType.ButtonA);
		Key(BattleKeyType.ButtonA);
		Assert.Equal(new[] { "market://details?id=", "market://details?id=" }, EngineHost.OpenedURLs);
		Assert.Equal(coins + 20, Player.CoinCount);
		Assert.Equal(coins + 20, UserData.CoinCount);

		Key(BattleKeyType.Down);
		Frames(15);
		Assert.Equal("コントローラーを切り変える", Message);
		Key(BattleKeyType.ButtonA);
		Assert.True(bsWindow.FindGuiObject("ButtomStatus/Key1").activeSelf);
		Assert.False(bsWindow.FindGuiObject("ButtomStatus/Key0").activeSelf);
		// The layout switch is kept in BattleKey and in UserData, and from here Key taps the Key1
		// buttons.
		Assert.Equal(1, BattleKey.KeyType);
		Assert.Equal(1, UserData.KeyType);
		Key(BattleKeyType.Down);	// 3 はランキング
		Key(BattleKeyType.ButtonA);
		Assert.Contains("ShowLeaderboardUI (not signed in)", EngineHost.Log);
		Key(BattleKeyType.Down);
		Key(BattleKeyType.ButtonA);
		Assert.False(BattleSelectWindowScript.isOpen);
	}

	// HP 1 で敵に体当たりして倒れる
	static void Die()
	{
		// Callers check Hp and the game-over window right after this, so the 12 frames of Step are
		// expected to finish the fatal turn.
		Player.Hp = 1;
		Step(BattleKeyType.Up);
	}

	[Fact]
	public void GameOverKeepsRecordsAndGoesToCastle()
	{
		StartBattle();
		Player.EnemyKillCount = 9;
		Player.BattleTurnCount = 30;
		Player.CoinCount = 77;
		Die();
		Assert.Equal(0, Player.Hp);
		Assert.True(BattleGameOverScript.isOpen);
		Assert.Equal(9, UserData.EnemyKillCount);
		// The fatal step counts as a turn too: the 30 turns set above plus 1 give the recorded 31.
		Assert.Equal(31, UserData.SurvivalTurn);
		Assert.Equal(77, UserData.CoinCount);
		Key(BattleKeyType.ButtonA);
		// Choosing the first entry logs an interstitial, starts the fade within 1.1 seconds and
		// reaches camp_new by 1.8 seconds.
		Assert.Contains(EngineHost.Log, l => l.Contains("interstitial"));
		Seconds(1.1f);
		Assert.True(ScreenFader.Instance.alpha > 0);
		Seconds(0.7f);
		Assert.Equal("camp_new", Scene);
	}

	[Fact]
	public void GameOverNeverLowersRecords()
	{
		// Records above anything this run can reach must survive its game over.
		UserData.EnemyKillCount = 50;
		UserData.SurvivalTurn = 100;
		StartBattle();
		Die();
		Assert.True(BattleGameOverScript.isOpen);
		Assert.Equal(50, UserData.EnemyKillCount);
		Assert.Equal(100, UserData.SurvivalTurn);
	}

	[Fact]
	public void GameOverToTitle()
	{
		StartBattle();
		Die();
		Key(BattleKeyType.Down);
		Frames(15);
		Assert.Equal("タイトル画面に戻ります。", Message);
		Key(BattleKeyType.ButtonA);
		Seconds(1.8f);
		Assert.Equal("title2", Scene);
	}

	[Fact]
	public void ContinueThenDyingAgainGoesToCamp()
	{
		StartBattle();
		Step(BattleKeyType.Up);
		UserItemData.AddItemCount(5, 2);
		Player.FloorCount = 3;
		Die();
		GameObject.Find("GameOverWindow").GetComponent<BattleGameOverScript>().ShowRewardedAd();
		Frames(20);
		Assert.False(BattleGameOverScript.isOpen);
		// After continuing, IS_CONTINUED is 1, HP is full and one item of id 0 is all that is
		// held. FloorCount is 2 after the 3 set above, and the player is at 3,5 below an enemy at
		// 3,4, ready for the next Die.
		Assert.Equal(1, PlayerPrefs.GetInt("IS_CONTINUED"));
		Assert.Equal(Player.HpMax, Player.Hp);
		Assert.Equal(1, UserItemData.GetItemCount(0));
		Assert.Equal(1, UserItemData.GetItemCount());
		Assert.Equal(2, Player.FloorCount);
		Assert.Equal(3, Player.MapX);
		Assert.Equal(5, Player.MapY);
		Assert.NotNull(BattleMap.GetEnemy(3, 4));
		// A second death after a continue skips the game-over window and goes to camp_new.
		Die();
		Assert.False(BattleGameOverScript.isOpen);
		Seconds(2.8f);
		Assert.Equal("camp_new", Scene);
	}

	[Fact]
	public void SavedBattleResumes()
	{
		StartBattle();
		Player.Poison = true;
		Player.IsDefeatedBoss3 = true;
		Player.Sp = 3;
		Player.Exp = 3;
		UserItemData.AddItemCount(5, 2);
		Step(BattleKeyType.Left);
		Step(BattleKeyType.Left);
		BattleSaveData save = ES2.Load<BattleSaveData>("battleSave");
		// Two steps left from x 3 give the saved x of 1, and each step is a turn, so iBattleTurn
		// is 2.
		Assert.Equal(1, save.iPlayerX);
		Assert.Equal(2, save.iBattleTurn);
		BattlePlayerScript before = Player;
		int[] was = { Player.Lv, Player.Exp, Player.Hp, Player.Sp, Player.BattleTurnCount };

		Relaunch();
		SceneManager.LoadScene("Scene_Battle");
		Frames(90);
		// Object's == counts a destroyed object as null, which Assert.Null would not see.
		Assert.True(before == null);
		Assert.Equal(1, Player.MapX);
		Assert.Equal(5, Player.MapY);
		Assert.Equal(was, new[] { Player.Lv, Player.Exp, Player.Hp, Player.Sp, Player.BattleTurnCount });
		Assert.True(Player.Poison);
		Assert.True(Player.IsDefeatedBoss3);
		Assert.Equal(2, UserItemData.GetItemCount(5));
		Assert.Equal(2, BattleMap.GetEnemy(save.iBoss1_x, save.iBoss1_y).isBoss);
	}

	[Fact]
	public void SaveOfADeadPlayerGoesToCamp()
	{
		StartBattle();
		Die();
		// The save written at death holds 0 HP; resuming it stays in Scene_Battle for 60 frames
		// and then reaches camp_new.
		Assert.Equal(0, ES2.Load<BattleSaveData>("battleSave").iHP);
		Relaunch();
		SceneManager.LoadScene("Scene_Battle");
		Frames(60);
		Assert.Equal("Scene_Battle", Scene);
		Seconds(1.8f);
		Assert.Equal("camp_new", Scene);
	}

	static string[] Sirens()
	{
		// Gives the living sirens (isBoss 7 with a character object) as sorted x,y strings, so two
		// lists compare equal whatever the order of the enemy list.
		return BattleEnemyScript.EnemyList.Where(e => e.isBoss == 7 && e.CharacterObject != null).Select(e => e.MapX + "," + e.MapY).OrderBy(p => p).ToArray();
	}

	[Fact]
	public void SirenResumeBringsTheSirensBack()
	{
		PlayerPrefs.SetInt("KEY_GAME_MODE", 1);
		StartBattle();
		Step(BattleKeyType.Left);
		string[] sirens = Sirens();
		Relaunch();
		SceneManager.LoadScene("Scene_Battle");
		Frames(90);
		Assert.Equal("地底", Status("SirenText"));
		Assert.Equal(sirens, Sirens());
	}

	[Fact]
	public void SirenDungeon()
	{
		PlayerPrefs.SetInt("KEY_GAME_MODE", 1);
		StartBattle();
		Assert.Equal("セイレーンの入り江", BattleMap.MapName);
		Assert.Equal("地底", Status("SirenText"));
		Assert.Equal("", Status("FloorText"));
		string[] start = Sirens();
		Assert.Equal(new[] { "1,1", "1,3", "5,1", "5,3" }, start);
		// Turn 49 plus one step makes 50: a fifth siren appears at 3,5, and the other four are not
		// all where they started.
		Player.BattleTurnCount = 49;
		Step(BattleKeyType.Up);
		Assert.Equal(5, Sirens().Length);
		Assert.Contains("3,5", Sirens());
		Assert.NotEqual(start, Sirens().Where(p => p != "3,5").ToArray());

		Frames(90);
		// An untrapped chest holding item 12 is placed at 3,3; stepping onto it from 3,4 yields 10
		// diamonds in this mode.
		BattleMap.GetEnemy(3, 3).Delete();
		BattleItemBoxScript box = BattleItemBoxScript.CreateItemBox(3, 3);
		Set(box, "itemID", 12);
		Set(box, "trapFlag", false);
		int coins = Player.CoinCount;
		Step(BattleKeyType.Up);
		Frames(30);
		Assert.Equal(coins + 10, Player.CoinCount);
		Assert.EndsWith("10ダイヤを手に入れた！", Message);
	}

	[Fact]
	public void SirenDeathRecordsTurnsAndReturnsToCamp()
	{
		PlayerPrefs.SetInt("KEY_GAME_MODE", 1);
		StartBattle();
		Player.BattleTurnCount = 20;
		Die();
		// This mode has no game-over window; the 20 turns plus the fatal one record 21.
		Assert.False(BattleGameOverScript.isOpen);
		Assert.Equal(21, UserData.SurvivalTurn);
		Seconds(2.8f);
		Assert.Equal("camp_new", Scene);
	}

	[Fact]
	public void HardHasMoreTrapsWispsAndTheTrueRuler()
	{
		PlayerPrefs.SetInt("KEY_GAME_MODE", 2);
		StartBattle();
		// Mode 2 sets the trap values to 20 and 50, puts wisps at 5,3 and 1,4, and includes an
		// ordinary enemy of level 3.
		Assert.Equal(20, BattleItemData.GetTrap);
		Assert.Equal(50, BattleItemData.GetFloorTrap);
		Assert.Equal("ブルーウィスプ", BattleMap.GetEnemy(5, 3).EnemyName);
		Assert.Equal("レッドウィスプ", BattleMap.GetEnemy(1, 4).EnemyName);
		Assert.Contains(BattleEnemyScript.EnemyList, e => e.isBoss == 0 && e.Lv == 3);

		Player.IsSummoned_Boss2 = Player.IsSummoned_Boss3 = Player.IsSummoned_Boss4 = true;
		Player.IsDefeatedBoss1 = Player.IsDefeatedBoss2 = Player.IsDefeatedBoss3 = Player.IsDefeatedBoss4 = true;
		// With every boss beaten, one step brings 真の支配者 at 3,5 and switches the bgm to the clip
		// loaded as Sound/bgm_last.
		Step(BattleKeyType.Up);
		Frames(60);
		Assert.Equal("真の支配者", BattleMap.GetEnemy(3, 5).EnemyName);
		Assert.Contains("真の支配者があらわれた！", Message);
		Assert.Equal("Sound/bgm_last", BattleMainScript.Sound.GetSound("bgm").clip.name);
	}

	[Fact]
	public void LightFollowsTheWidthAndSoundKeysMute()
	{
		StartBattle();
		bsSpriteScript light = GameObject.Find("Light").GetComponent<bsSpriteScript>();
		GameObject dark = bsWindow.MainCamera.Find("DarkSprite");
		Assert.Equal(320, light.width);
		// Each LightWidth change shows one frame later: 100 gives a width of 288, -1 gives 0 and
		// hides DarkSprite, and 40 gives 32.
		BattleMap.LightWidth = 100;
		Frames(1);
		Assert.Equal(288, light.width);
		Frames(5);
		Assert.Equal(160, light.height);
		BattleMap.LightWidth = -1;
		Frames(1);
		Assert.False(dark.activeSelf);
		Assert.Equal(0, light.width);
		BattleMap.LightWidth = 40;
		Frames(1);
		Assert.True(dark.activeSelf);
		Assert.Equal(32, light.width);

		AudioSource bgm = BattleMainScript.Sound.GetSound("bgm");
		// UserData.Sound true goes with a muted bgm: SoundOn mutes and hides its own button, and
		// SoundOff undoes both.
		Key(BattleKeyType.SoundOn);
		Assert.True(UserData.Sound);
		Assert.True(bgm.mute);
		Assert.False(BattleKey.GetSprite(BattleKeyType.SoundOn).gameObject.activeSelf);
		Key(BattleKeyType.SoundOff);
		Assert.False(UserData.Sound);
		Assert.False(bgm.mute);
		Assert.True(BattleKey.GetSprite(BattleKeyType.SoundOn).gameObject.activeSelf);
	}

	[Fact]
	public void MessageSlidesOutAndBattleReloads()
	{
		StartBattle();
		BattleMessageScript.CreateMessage("ボーナス！");
		Frames(1);
		GameObject msg = bsWindow.FindGuiObject("msg");
		Assert.Equal("ボーナス！", msg.GetComponent<bsFontSpriteScript>().text);
		float x = msg.transform.position.x;
		Frames(15);
		// The message slides left within 15 frames and is destroyed within 30, after which msg ==
		// null holds.
		Assert.True(msg.transform.position.x < x);
		Frames(15);
		Assert.True(msg == null);

		GameObject main = GameObject.Find("MainScript");
		// The old MainScript outlives 59 frames but is gone by 61, replaced by a new one while the
		// scene stays Scene_Battle.
		BattleMainScript.reloadSceneBattle();
		Frames(59);
		Assert.True(main != null);
		Frames(2);
		Assert.True(main == null);
		Assert.NotNull(GameObject.Find("MainScript"));
		Assert.Equal("Scene_Battle", Scene);
	}

	[Fact]
	public void SavedMuteAndKeyLayoutCarryIntoTheBattle()
	{
		UserData.Sound = true;
		UserData.KeyType = 1;
		StartBattle();
		// The mute and key layout 1 stored before the battle take effect at once, with SoundOff
		// shown in the Key1 set.
		Assert.True(BattleMainScript.Sound.GetSound("bgm").mute);
		Assert.True(bsWindow.FindGuiObject("ButtomStatus/Key1/SoundOff").activeSelf);
		Assert.False(bsWindow.FindGuiObject("ButtomStatus/Key0").activeSelf);
		Key(BattleKeyType.Select);
		// Two Ups from the top of the menu reach the layout switch, which goes back to layout 0.
		Key(BattleKeyType.Up);
		Key(BattleKeyType.Up);
		Key(BattleKeyType.ButtonA);
		Assert.True(bsWindow.FindGuiObject("ButtomStatus/Key0").activeSelf);
		Assert.Equal(0, UserData.KeyType);
	}
}
