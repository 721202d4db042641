/*
 * Drives the battle scene through its test base (StartBattle, Step, Key, Frames, Seconds, Status,
 * Message) and checks the visible results: status texts, messages, map contents, saved data and
 * stored records. Each test first fixes the job and user name, then changes the player, enemies
 * and chests directly so the outcome of the next step is known in advance. Helpers set up chests,
 * pick skills or items through the B window, and find bosses by their isBoss number. Map
 * coordinates start from the player's position at (3, 5), so the squares next to it are used
 * throughout.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleTests : BattleTest
{
	[Fact]
	public void BattleStartsOnTheFirstMap()
	{
		// The job is set in preferences before StartBattle so it is read when the battle starts.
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
		// The exit position is taken from battleSave, so the check below also confirms that the
		// save holds the same exit as the map.
		int nx = BattleMainScript.battleSave.iNextX, ny = BattleMainScript.battleSave.iNextY;
		Assert.True(BattleMap.isMapNext(nx, ny));	// 出口はセーブにも
		for (int x = 0; x < BattleMap.MapWidth; x++) {
			for (int y = 0; y < BattleMap.MapHeight; y++) {
				// A square should hold an enemy exactly when it is not a wall and not a chest, and
				// it is neither the player's start (3, 5) nor the exit.
				bool free = !BattleMap.GetMapHitFlag(x, y) && BattleMap.GetItemBox(x, y) == null && (x != 3 || y != 5) && (x != nx || y != ny);
				Assert.Equal(free, BattleMap.GetEnemy(x, y) != null);
			}
		}
		// 出口へ一歩で次の階
		BattleMap.GetEnemy(nx, ny + 1).Delete();
		Player.SetPosition(nx, ny + 1);
		Step(BattleKeyType.Up);
		// The floor change is only checked after 0.7 seconds have passed.
		Seconds(0.7f);
		Assert.Equal("2", Status("FloorText"));
	}
}

// 戦い、宝箱とワナ、アイテムとスキル、ボスとクリア
public class BattlePlayTests : BattleTest
{
	// 戦士（JOB 2：HP 50、SP 15、次の LV まで LV×6）で始めて、文字は一度に出す
	static void Start(int job = 2)
	{
		PlayerPrefs.SetInt("JOB", job);
		PlayerPrefs.SetString("USER_NAME", "ゆうしゃ");
		StartBattle();
		// A text time of 0 lets each test read the complete message right after a step.
		BattleMainScript.TextWindow.AutoTextTime = 0;
	}

	static BattleEnemyScript Enemy(int x, int y) { return BattleMap.GetEnemy(x, y); }
	/// <summary>
	/// isBoss numbers the bosses: 2 is the Minotaur, 1 the Succubus, 3 and 4 the later turn bosses,
	/// and 5 the final boss.
	/// </summary>
	static BattleEnemyScript Boss(int n) { return BattleEnemyScript.EnemyList.Find(e => e.isBoss == n); }
	/// <summary>
	/// Removing the bosses keeps their movement and fights out of tests that are about other
	/// things.
	/// </summary>
	static void NoBoss() { BattleEnemyScript.EnemyList.FindAll(e => e.isBoss > 0).ForEach(e => e.Delete()); }

	// (x, y) の敵をどけて宝箱を置く（もうある宝箱はそのまま使う。type 1 は床のトラップ）
	static void Box(int x, int y, int item, bool trap = false, int type = 0)
	{
		if (Enemy(x, y) != null) Enemy(x, y).Delete();
		// When a chest is already on the square it is reused and its fields overwritten, so a
		// square the player has just emptied can be given a new trap.
		BattleItemBoxScript box = BattleMap.GetItemBox(x, y) ?? BattleItemBoxScript.CreateItemBox(x, y);
		Set(box, "itemID", item);
		Set(box, "trapFlag", trap);
		Set(box, "boxType", type);
	}

	// B で窓を開け（side ならアイテムとスキルの側を替え）、下へ n 回（負なら上へ）動かして A
	static void Use(int down = 0, bool side = false)
	{
		Key(BattleKeyType.ButtonB);
		if (side) Key(BattleKeyType.Right);
		// A negative count moves up. Moving up from the top entry wraps to the last one, which is
		// how the tests reach the final skill.
		for (int i = 0; i < Math.Abs(down); i++) Key(down > 0 ? BattleKeyType.Down : BattleKeyType.Up);
		Key(BattleKeyType.ButtonA);
		// Twelve frames leave time for the window to close and the action to run before the test
		// reads the results.
		Frames(12);
	}

	static GameObject Window(string path) { return bsWindow.FindGuiObject("ItemWindow/Window/" + path); }

	// 敵のマスへ一歩：ダメージは LV 差で 1 / 5 / 差×10、経験値は敵の LV、戦士の LV アップ、空いたマスに敵、ターン、セーブ
	[Fact]
	public void StepIntoEnemiesFightsLevelsUpAndSaves()
	{
		Start();
		Player.Lv = 3;
		Player.Exp = 15;	// 次の LV まで 18
		Enemy(4, 5).Lv = 2;
		Enemy(5, 5).Lv = 3;
		// At Lv 3 against Lv 2, the player takes 1 damage (50 → 49) and gains 2 exp (15 → 17). The
		// player then stands on (4, 5), and the square left behind is refilled.
		Step(BattleKeyType.Right);	// LV が上なら 1
		Assert.Equal("49/50", Status("PlayerHp/Text"));
		Assert.Equal(17, Player.Exp);
		Assert.True(Enemy(3, 5) != null || BattleMap.GetItemBox(3, 5) != null);
		// At Lv 3 against Lv 3 the damage is 5, so 49 → 44. Exp 17 + 3 = 20 reaches 18, giving Lv
		// 4 with 2 exp left. HP gains 9 (44 + 9 = 53 out of 59), and only SP max rises, from 15 to
		// 20.
		Step(BattleKeyType.Right);	// 同じ LV は 5、経験値 3 で LV 4：HP +9、SP +5
		Assert.Contains("ゆうしゃの LVが 4に上がった！", Message);
		Assert.Equal("4", Status("PlayerLvText"));
		Assert.Equal("53/59", Status("PlayerHp/Text"));
		Assert.Equal("15/20", Status("PlayerSp/Text"));
		Enemy(4, 5).Lv = 6;	// 空いたマスに出た敵
		// At Lv 4 against Lv 6 the damage is (6 − 4) × 10 = 20, so 53 → 33. Exp 2 + 6 = 8, and the
		// displayed 16 is what is still needed to reach Lv 4 × 6 = 24.
		Step(BattleKeyType.Left);	// LV が下なら差×10
		Assert.Contains("ゆうしゃ は 20ダメージ を うけた！", Message);
		Assert.Equal("33/59", Status("PlayerHp/Text"));
		Assert.Equal("16", Status("PlayerExp/Text"));	// 24 − 8
		Assert.Equal("3ターン", Status("TurnCountText"));
		BattleSaveData save = ES2.Load<BattleSaveData>("battleSave");
		// After three turns the save holds the position (4, 5) the player stepped back to, plus Lv
		// 4, 8 exp, 33 HP and 3 turns.
		Assert.Equal(new[] { 4, 5, 4, 8, 33, 3 }, new[] { save.iPlayerX, save.iPlayerY, save.iLV, save.iExp, save.iHP, save.iBattleTurn });
	}

	// 壁には進めない。レアの敵は LV+5。職業の LV 上限（JOB 1 は 30）で経験値の表示が消え、もう増えない
	[Fact]
	public void WallsRareEnemiesAndTheLevelCap()
	{
		Start(1);
		// Moving into the wall below the start costs no turn and does not move the player.
		Step(BattleKeyType.Down);
		Assert.Equal("0ターン", Status("TurnCountText"));
		Assert.Equal(5, Player.MapY);
		Player.HpMax = 100;
		Player.Hp = 100;
		Player.Lv = 29;
		Player.Exp = 115;	// 次まで 116
		Enemy(4, 5).Delete();
		// An enemy created with kind 13 appears at Lv 34, which is the player's 29 plus 5.
		BattleEnemyScript.CreateEnemy(4, 5, 13);	// 絵 0 の敵
		Frames(1);
		Assert.Equal(34, Enemy(4, 5).Lv);
		Assert.Equal("ゴールデンゴーレム", Enemy(4, 5).EnemyName);
		// Lv 34 against Lv 29 deals 5 × 10 = 50 damage, so 100 → 50. Exp 115 + 34 = 149 passes
		// 116, giving Lv 30 (+7 HP, so 57/107) with 33 exp left.
		Step(BattleKeyType.Right);
		Assert.Equal("57/107", Status("PlayerHp/Text"));	// −50、LV 30 で +7
		Assert.Equal(30, Player.Lv);
		Assert.False(bsWindow.FindGuiObject("PlayerStatus/PlayerExp").activeSelf);
		Step(BattleKeyType.Right);
		// At the cap, the next kill leaves exp at 33.
		Assert.Equal(33, Player.Exp);
	}

	// 宝箱のアイテムとダイヤ、毒と目つぶしのワナ。毒は 1 ターン 1、沼は 10
	[Fact]
	public void ChestsGiveItemsAndDiamondsTrapsBlindAndPoison()
	{
		Start();
		NoBoss();
		// With the bosses removed, the chests at (4, 5), (5, 5) and so on replace enemies only on
		// the squares the test walks over.
		Box(4, 5, 6);
		Step(BattleKeyType.Right);
		Assert.Contains("ゆうしゃ は たからばこ を あけた！\nほのおの玉 を てにいれた", Message);
		Assert.Equal(1, UserItemData.GetItemCount(6));
		Box(5, 5, 12);
		Step(BattleKeyType.Right);	// ダイヤは階の数だけ
		Assert.Contains("1ダイヤを手に入れた！", Message);
		Assert.Equal("1", Status("CoinText"));
		Box(5, 4, 1, true);
		Step(BattleKeyType.Up);
		Assert.Contains("毒におかされてしまった！", Message);
		Assert.True(bsWindow.FindGuiObject("PlayerStatus/PoisonIcon").activeSelf);
		Enemy(5, 3).Delete();
		// The enemy at (5, 3) was removed, so this step is a move onto an empty square and the
		// only damage is the 1 from poison, 50 → 49.
		Step(BattleKeyType.Up);	// 毒は 1 ターン 1
		Assert.Equal("どくにより1 ダメージを うけた", Message);
		Assert.Equal(49, Player.Hp);
		Box(4, 3, 0, true);
		Step(BattleKeyType.Left);
		Assert.Contains("目の前が真っ暗になった！", Message);
		Assert.True(bsWindow.MainCamera.Find("EyeSprite").activeSelf);
		Enemy(3, 3).Delete();
		// 49 − 10 for the swamp − 1 for poison = 38. The same step counts the blindness down to 4.
		Step(BattleKeyType.Left);	// 沼は 10
		Assert.Equal("どくのぬまで 10 ダメージを うけた\nどくにより1 ダメージを うけた", Message);
		Assert.Equal(38, Player.Hp);
		Assert.Equal(4, Player.Eye);
	}

	// 呪い（LV 1 ではなにもおこらない）、爆発と床のトラップは HP 半分、袋がいっぱい、盗賊（JOB 3）はよける
	[Fact]
	public void CurseHalvingTrapsAFullBagAndTheThief()
	{
		Start();
		NoBoss();
		Player.Lv = 2;
		// Lv is raised to 2 first, so the first curse can lower it and the second one, at Lv 1,
		// has no effect.
		Box(4, 5, 2, true);
		Step(BattleKeyType.Right);
		Assert.Contains("LVが１下がってしまった！", Message);
		Box(5, 5, 2, true);
		Step(BattleKeyType.Right);
		Assert.EndsWith("呪いにかかった！\nしかし、なにもおこらなかった", Message);
		Assert.Equal(1, Player.Lv);
		Box(5, 4, 3, true);
		Step(BattleKeyType.Up);
		// 25 is half of the full 50 HP. The floor trap below then takes 12, half of 25 rounded
		// down, leaving 13.
		Assert.Contains("宝箱がばくはつした！\n25のダメージをうけた！", Message);
		Box(5, 3, 4, true, 1);
		Step(BattleKeyType.Up);
		Assert.Contains("トラップに引っかかった！\n12のダメージをうけた！", Message);
		Assert.Equal(13, Player.Hp);
		// Nine more of item 0 fill the bag, so the chest item is not added and its count stays 0.
		UserItemData.AddItemCount(0, 9);
		Box(5, 2, 6);
		Step(BattleKeyType.Up);
		Assert.EndsWith("しかし、アイテムが いっぱいだ ", Message);
		Assert.Equal(0, UserItemData.GetItemCount(6));
		Player.Job = 3;
		// The player now stands on (5, 2) with the exit above, so the trap is placed back on (5,
		// 3) in the already opened chest, and the test steps down.
		Box(5, 3, 3, true);	// (5, 1) は出口
		// Seeding Unity's random generator with 2 fixes the thief's dodge roll, so the trap is
		// avoided and HP stays 13.
		UnityEngine.Random.InitState(2);	// 盗賊がよける乱数
		Step(BattleKeyType.Down);
		Assert.EndsWith("トラップをかいひした！", Message);
		Assert.Equal(13, Player.Hp);
	}

	// B の窓：袋のアイテムと 7 つのスキル（SP が足りないものは灰色）。やくそう、SP 不足、回復の術I、戦士の渾身の一撃
	[Fact]
	public void TheWindowUsesAnItemAndTheJobSkill()
	{
		Start();
		Player.HpMax = 200;
		Player.Hp = 20;
		// With SP 4, a skill that costs 3 is drawn in white and one that costs 8 in gray. The
		// message shows the description of the selected item.
		Player.Sp = 4;
		Key(BattleKeyType.ButtonB);
		Assert.Equal("やくそう", Window("Item0/Name").GetComponent<bsFontSpriteScript>().text);
		Assert.False(Window("Item1").activeSelf);
		Assert.Equal("渾身の一撃", Window("Skill6/Name").GetComponent<bsFontSpriteScript>().text);
		Assert.Equal(Color.white, Window("Skill0/Name").GetComponent<bsFontSpriteScript>().color);	// SP 3
		Assert.Equal(Color.gray, Window("Skill1/SP").GetComponent<bsFontSpriteScript>().color);	// SP 8
		Assert.Equal("HPを50かいふくする", Message);
		// The herb is used straight away because the window opens on it: HP 20 + 50 = 70, the last
		// herb is used up, and one turn passes.
		Key(BattleKeyType.ButtonA);
		Frames(12);
		Assert.False(BattleItemWindowScript.isOpen);
		Assert.Equal("やくそうを つかった！\nHPが５０回復した！", Message);
		Assert.Equal("70/200", Status("PlayerHp/Text"));
		Assert.Equal(0, UserItemData.GetItemCount(0));
		Assert.Equal("1ターン", Status("TurnCountText"));
		// A skill that fails for lack of SP leaves the turn count unchanged.
		Use(1, true);	// スキルの側の火炎の術（SP 8）
		Assert.Equal("SPがたりない！", Message);
		Assert.Equal("1ターン", Status("TurnCountText"));
		// Use(2) does not press Right. The window reopens on the skill side it last showed, so two
		// steps down select the healing skill.
		Use(2);	// 窓は側を覚えている：回復の術I（SP 5）
		Assert.Equal("回復の術Iを となえた！\nHPが 50 かいふく", Message);
		Assert.Equal("120/200", Status("PlayerHp/Text"));
		// SP went 4 + 1 = 5 after the herb turn, then 5 − 5 = 0 for the skill, then +1 for this
		// turn.
		Assert.Equal("1/15", Status("PlayerSp/Text"));	// 5 − 5、ターンで +1
		Player.Sp = 15;
		// Pressing Up only turns the player toward (3, 4). MapY stays 5, and the skill then hits
		// the enemy in that direction.
		Key(BattleKeyType.Up);
		Use(-1);	// 上へ回って 7 番目
		Assert.Equal("渾身の一撃を となえた！\nスライム を たおした！\n1 の けいけんち を かくとく！", Message);
		Assert.Equal("8/15", Status("PlayerSp/Text"));
		Assert.Equal(5, Player.MapY);
		// An enemy is back on (3, 4) right after the kill, because the emptied square is refilled.
		Assert.NotNull(Enemy(3, 4));
	}

	// 剣士（JOB 1）のスキルは 6 つ。ほのおの玉は向きへ飛び、弱い敵を倒して強い敵の LV を下げ、壁で消える。糸で次の階へ
	[Fact]
	public void TheFireBallTravelsAndTheThreadLeadsDown()
	{
		Start(1);
		NoBoss();
		Player.Lv = 2;
		int[] lv = { 0, 3, 2, 5, 1 };
		// Above the Lv 2 player the enemies are: (3, 1) Lv 3, (3, 2) Lv 2, (3, 3) Lv 5, (3, 4) Lv
		// 1.
		for (int y = 1; y <= 4; y++) Enemy(3, y).Lv = lv[y];
		UserItemData.AddItemCount(6, 1);
		UserItemData.AddItemCount(11, 1);
		// Pressing Up aims the fire ball at the column above before the window opens on the item
		// side. Down moves from herb to fire ball.
		Key(BattleKeyType.Up);
		Key(BattleKeyType.ButtonB);
		Assert.True(Window("Skill5").activeSelf);
		Assert.Null(Window("Skill6"));
		Key(BattleKeyType.Down);
		Key(BattleKeyType.ButtonA);
		Frames(20);
		GameObject fire = bsWindow.FindWorldObject("MapObject/Fire");
		Assert.True(fire.activeSelf);
		Assert.Equal(new Vector3(280, 340), fire.transform.position);
		Frames(60);
		Assert.False(fire.activeSelf);
		// The Lv 1 and Lv 2 enemies fall, giving 1 + 2 = 3 exp. The Lv 3 and Lv 5 enemies lose one
		// level each, becoming 2 and 4.
		Assert.Equal(new[] { 2, 4 }, new[] { Enemy(3, 1).Lv, Enemy(3, 3).Lv });
		Assert.Equal(3, Player.Exp);	// 1 + 2
		// Use(1) picks the second entry of the remembered item side.
		Use(1);
		Assert.Equal("アリアドネの糸を つかった！\n糸がまるで生きているように次の階へと導く！", Message);
		Assert.Equal(0, UserItemData.GetItemCount(11));
		Seconds(0.7f);
		// After 0.7 seconds the screen is still fully faded, while the floor and MaxFloor already
		// read 2 and the player is back at (3, 5).
		Assert.Equal(1f, ScreenFader.Instance.alpha);
		Assert.Equal("2", Status("FloorText"));
		Assert.Equal(2, UserData.MaxFloor);
		Assert.Equal(new[] { 3, 5 }, new[] { Player.MapX, Player.MapY });
	}

	// 始めからいるミノタウロスは 2 ターンに 1 マス道なりに寄ってくる。時を止めると動かない。ぶつかると傷を負わせて倒され、
	// コインとせりふ。倒すと次のボス（サキュバス）が出る
	[Fact]
	public void TheBossWalksStopsInTimeHurtsAndIsBeaten()
	{
		Start();
		Assert.Contains("ミノタウロスがあらわれた！", Message);
		BattleEnemyScript boss = Enemy(1, 2);	// ボス 1 の場所（mox0_3）
		Assert.Equal(2, boss.isBoss);
		Enemy(1, 1).Delete();	// ウィスプの場所のもう一体
		Enemy(3, 3).Delete();
		// The boss is moved to (3, 3), two squares above the player, after the occupants of that
		// square and of (1, 1) are removed.
		boss.SetPosition(3, 3);	// プレイヤーまで 2 マス
		Player.HpMax = 500;
		Player.Hp = 500;
		UserItemData.AddItemCount(0, 5);
		UserItemData.AddItemCount(9, 1);
		// Each Use spends one turn with an item. The boss moves one square every second turn, so
		// it reaches y 4 on the first Use and rests on the next.
		Use();	// やくそう：動く
		Assert.Equal(4, boss.MapY);
		Use();	// 休み
		// Use(-1) wraps to the last item, the hourglass.
		Use(-1);	// 金の砂時計
		Assert.Contains("時が止まった！", Message);
		Use();	// 止まっている
		Assert.Equal(4, boss.MapY);
		Use();
		Use();
		// Once time runs again, the boss walks into the player. That costs 90 HP (500 → 410), and
		// the kill brings Lv 2 with +9 HP, so 419/509.
		Use();	// 時が動いて、プレイヤーのマスへ
		Assert.Equal("419/509", Status("PlayerHp/Text"));	// −90、経験値 10 で LV 2
		Assert.Contains("ゆうしゃ は 90ダメージ を うけた！\nミノタウロス を たおした！", Message);
		Assert.EndsWith("\nミノタウロス\n「ブモ…オレの おのが…くだけた…」", Message);
		Assert.Equal("1", Status("CoinText"));
		Assert.Null(Boss(2));
		// Stepping up after the Minotaur falls makes the Succubus appear on the square the player
		// just left, (3, 5).
		Step(BattleKeyType.Up);
		Assert.Equal(new[] { 3, 5 }, new[] { Boss(1).MapX, Boss(1).MapY });
		Assert.Contains("サキュバスがあらわれた！\n「うふふ…ぼうや、わたしと あそびましょ？」", Message);
	}

	// 四天王を倒したあとの一歩で魔王。倒すとクリアの記録、ジングルが終わってから画面に触れるとフェードして ending
	[Fact]
	public void TheLastBossClearsAndATouchGoesToTheEnding()
	{
		Start();
		NoBoss();
		// Marking all four bosses beaten and summoned makes the next step bring out the final
		// boss.
		Player.IsDefeatedBoss1 = Player.IsDefeatedBoss2 = Player.IsDefeatedBoss3 = Player.IsDefeatedBoss4 = true;
		Player.IsSummoned_Boss2 = Player.IsSummoned_Boss3 = Player.IsSummoned_Boss4 = true;
		Step(BattleKeyType.Up);
		Assert.Contains("魔王があらわれた！", Message);
		Assert.Equal(new[] { 3, 5 }, new[] { Boss(5).MapX, Boss(5).MapY });
		AudioSource bgm = bsWindow.FindObject("Sound/bgm").GetComponent<AudioSource>();
		Assert.Same(bsWindow.FindObject("Sound/bgm_last").GetComponent<AudioSource>().clip, bgm.clip);
		AudioSource jingle = bsWindow.FindObject("Sound/GameClear").GetComponent<AudioSource>();
		// The clear jingle is replaced with a 2-second clip (88200 samples at 44100 Hz), so the
		// wait for touch input stays short.
		jingle.clip = AudioClip.Create("GameClear", 88200, 1, 44100, false);	// 2 秒
		Player.Lv = 31;
		// A stored leaderboard value of 100 is higher than this clear, so it is replaced by the 2
		// turns the clear took.
		PlayerPrefs.SetInt("LEADERBOARD_ID_NORMAL", 100);	// 前の記録より速いクリア
		Step(BattleKeyType.Down);
		Assert.Contains("魔王 を たおした！\n\n魔王\n「ぐおお…", Message);
		Assert.True(BattleMainScript.isGameClear);
		Assert.True(jingle.isPlaying);
		Assert.False(bgm.isPlaying);
		Assert.Equal(1, UserData.ClearCount);
		Assert.Equal(2, UserData.MinTurn);
		Assert.Equal(5, UserData.CoinCount);
		// GetInt defaults to −1 here, so each key must have been written explicitly by the clear.
		Assert.Equal(new[] { 1, 2, 1, 0 }, new[] { "NEW_RECORD", "CLEAR_TURN_NOW", "NORMAL_CLEAR", "KEY_HARD_CLAER" }.Select(k => PlayerPrefs.GetInt(k, -1)));
		Assert.True(UserData.ClearWithoutItem && UserData.ClearWithoutSkill);
		TapAt(new Vector2(320, 300));	// ジングルの間は何もしない
		Seconds(1);
		// The tap 1 second into the 2-second jingle starts no fade.
		Assert.Equal(0f, ScreenFader.Instance.alpha);
		Seconds(1);
		TapAt(new Vector2(320, 300));
		Seconds(0.5f);
		// Half a second after a tap made once the jingle has ended, the fade is nearly complete
		// but the scene has not yet changed. It becomes ending 0.3 seconds later.
		Assert.True(ScreenFader.Instance.alpha > 0.9f);
		Assert.Equal("Scene_Battle", Scene);
		Seconds(0.3f);
		Assert.Equal("ending", Scene);
		Assert.Equal(2, PlayerPrefs.GetInt("LEADERBOARD_ID_NORMAL"));
	}

	// ボスはターン数でも出る：50 でサキュバス、100 でデーモン、150 で勇者のしかばね。魔王は四天王を倒すまで出ない
	[Fact]
	public void BossesComeByTurnCount()
	{
		Start();
		NoBoss();
		Player.HpMax = 1000;
		Player.Hp = 1000;
		Player.BattleTurnCount = 48;
		// Each step adds one turn. 48 → 49 brings no boss, and 49 → 50 brings the Succubus. The
		// same one-step rule applies to turns 100 and 150.
		Step(BattleKeyType.Up);
		Assert.Null(Boss(1));
		Step(BattleKeyType.Down);
		Assert.NotNull(Boss(1));
		Player.BattleTurnCount = 99;
		Step(BattleKeyType.Right);
		Assert.NotNull(Boss(3));
		Player.BattleTurnCount = 149;
		Step(BattleKeyType.Right);
		Assert.NotNull(Boss(4));
		Player.BattleTurnCount = 300;
		Step(BattleKeyType.Up);
		// At turn 301 the final boss is still absent, because the four bosses have not been
		// beaten.
		Assert.Null(Boss(5));
	}

	// ハードのクリア（真の支配者）：KEY_HARD_CLAER 1。前の最短ターンより遅ければ記録はそのまま。アイテムを使えば「使わずにクリア」はなし
	[Fact]
	public void AHardClearWithAnItemKeepsTheBetterRecord()
	{
		// The game mode is set before Start so the battle begins in hard mode.
		PlayerPrefs.SetInt("KEY_GAME_MODE", 2);
		Start();
		// MinTurn 2 is the stored best. This clear takes 3 turns, one item use and one step, so
		// NEW_RECORD is 0 and MinTurn stays 2.
		UserData.MinTurn = 2;
		NoBoss();
		Player.IsDefeatedBoss1 = Player.IsDefeatedBoss2 = Player.IsDefeatedBoss3 = Player.IsDefeatedBoss4 = true;
		Player.IsSummoned_Boss2 = Player.IsSummoned_Boss3 = Player.IsSummoned_Boss4 = true;
		Player.Lv = 41;
		Step(BattleKeyType.Up);
		Assert.Contains("真の支配者があらわれた！", Message);
		Use();
		Step(BattleKeyType.Down);
		Assert.True(BattleMainScript.isGameClear);
		Assert.True(UserData.DefeatMaou);
		Assert.Equal(new[] { 0, 3, 1 }, new[] { "NEW_RECORD", "CLEAR_TURN_NOW", "KEY_HARD_CLAER" }.Select(k => PlayerPrefs.GetInt(k)));
		Assert.Equal(2, UserData.MinTurn);
		Assert.False(UserData.ClearWithoutItem || UserData.ClearWithoutSkill);
	}

	// 僧侶（JOB 6）の聖なる光：まわりの敵を倒して宝箱に変える
	[Fact]
	public void ThePriestsLightTurnsTheEnemiesAroundIntoChests()
	{
		Start(6);
		NoBoss();
		// Use(-1, true) wraps to the last entry on the skill side.
		Use(-1, true);
		Assert.StartsWith("聖なる光を となえた！\n", Message);
		// SP 30 − 18 = 12, plus 1 for the turn, gives 13.
		Assert.Equal("13/30", Status("PlayerSp/Text"));	// −18、ターンで +1
		foreach (int x in new[] { 2, 3, 4 }) {
			// The enemies at (2, 5), (3, 4) and (4, 5), the squares around the start, become
			// chests, which gives three kills.
			Assert.Null(Enemy(x, x == 3 ? 4 : 5));
			Assert.NotNull(BattleMap.GetItemBox(x, x == 3 ? 4 : 5));
		}
		Assert.Equal(3, Player.EnemyKillCount);
	}
}
