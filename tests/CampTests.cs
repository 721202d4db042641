using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CampTests : GameTest
{
	static GameObject root, prologue, btnGo, window, adsWindow;
	static Text main, title, coins;
	static Image player;
	static CampControl camp;

	// camp_new のオブジェクト。名前とタグは CampControl と FameChecker が探すもの
	static void CreateCamp()
	{
		root = Child(null, "Camp");
		// The root stays inactive while it is filled, so Unity does not wake the added components
		// until the private fields below are set and the root is activated.
		root.SetActive(false);
		GameObject job = NewCanvas("Canvas_Job"), shop = NewCanvas("Canvas_merchant"), gold = NewCanvas("Canvas_gold");
		GameObject fairy = NewCanvas("Canvas_fairy"), option = NewCanvas("Canvas_option");
		Child(job, "text_arrow");
		Child(shop, "text_shop_arrow");
		Child(gold, "text_gold_arrow");
		// Eight job buttons, seven shop items and seven gold entries. Each button's row decides
		// its height, so the arrow checks can tell rows apart.
		for (int i = 0; i < 8; i++) {
			Tagged(job, "btnjob" + i, i).AddComponent<CanvasGroup>();
			if (i < 7) { Tagged(shop, "btn_item" + (i + 1), i); Tagged(gold, "btn_gold" + i, i); }
		}
		window = Child(root, "image_msg_window");
		main = Label(window, "txt_main");
		title = Label(root, "txt_title");
		coins = Tagged(root, "coin_info", 0).AddComponent<Text>();
		Label(fairy, "ads_text2");
		adsWindow = Child(fairy, "msg_window_ads");
		for (int i = 0; i < 6; i++) {
			GameObject panel = Child(option, "panel_medal" + i);
			panel.AddComponent<CanvasGroup>();
			Tagged(panel, "title_head" + i, 0).AddComponent<Text>().text = "称号";
			for (int j = 0; j < 3; j++) Label(panel, "condition" + i + j).text = "未達成";
		}
		Label(option, "txt_muteki");
		Child(option, "image_soundOn").AddComponent<Image>();
		Child(option, "image_soundOff").AddComponent<Image>();
		Child(root, "FameChecker").AddComponent<FameChecker>();
		Child(root, "AdMob").AddComponent<AdMob>();
		Child(root, "GameObject").AddComponent<CompleteProject.Purchaser>();
		Sprite[] sprites = new Sprite[8];
		// The job sprites are loaded as player1 to player8, so job n shows images/player n.
		for (int n = 0; n < 8; n++) sprites[n] = Resources.Load<Sprite>("images/player" + (n + 1));
		prologue = Child(root, "canvas_prologue");
		btnGo = Child(root, "btnGo");
		player = Child(root, "player").AddComponent<Image>();
		camp = Child(root, "CampControl").AddComponent<CampControl>();
		Set("canvasPrologue", prologue);
		Set("btnGo", btnGo);
		Set("msgWindowAds", adsWindow);
		Set("playerSprites", sprites);
		Set("playerImage", player);
		// Activation has to come last, after every Set call has reached CampControl.
		root.SetActive(true);
	}

	static GameObject NewCanvas(string name)
	{
		GameObject obj = Child(root, name);
		obj.AddComponent<Canvas>();
		return obj;
	}

	// タグと同じ名前で、並びごとに y をずらす（矢印の移動が見えるように）
	static GameObject Tagged(GameObject parent, string tag, int row)
	{
		GameObject obj = Child(parent, tag);
		obj.tag = tag;
		// Each row sits 60 units lower than the one before, for example row 2 at y −120.
		obj.transform.localPosition = new Vector3(0, -60 * row, 0);
		return obj;
	}

	static Text Label(GameObject parent, string name) { return Child(parent, name).AddComponent<Text>(); }
	/// <summary>
	/// This reads non-public instance fields of CampControl by name. It works only after camp has
	/// been created, and a misspelled name makes GetField return null.
	/// </summary>
	static void Set(string field, object value) { typeof(CampControl).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(camp, value); }

	static void Arrive(bool firstVisit = false)
	{
		// Writing FIRST_PLAY = 1 skips the prologue, and a first visit leaves the key unset.
		if (!firstVisit) PlayerPrefs.SetInt("FIRST_PLAY", 1);
		LoadScene("camp_new", CreateCamp);
		Frames(1);
	}

	// 記録（コイン、討伐数、最短ターン）
	static void Records(int coins, int kills = 0, int minTurn = 999)
	{
		UserData.CoinCount = coins;
		UserData.EnemyKillCount = kills;
		UserData.MinTurn = minTurn;
	}

	/// <summary>
	/// Canvases are opened and closed by their enabled flag, so this reads that flag rather than
	/// activeSelf.
	/// </summary>
	static bool Open(string canvas) { return GameObject.Find(canvas).GetComponent<Canvas>().enabled; }
	static float Y(string name) { return GameObject.Find(name).transform.localPosition.y; }
	static Text Txt(string path) { return Find(root, "Canvas_option/" + path).GetComponent<Text>(); }
	/// <summary>
	/// The default of −1 separates a key that was never written from one written as 0.
	/// </summary>
	static int Pref(string key) { return PlayerPrefs.GetInt(key, -1); }
	static string Bgm {
		get {
			AudioSource source = BgmManager.Instance.GetComponent<AudioSource>();
			// Returns null when nothing is playing, so tests can assert that the music is off.
			return source.isPlaying ? source.clip.name : null;
		}
	}

	[Fact]
	public void FirstVisitShowsPrologueThenGoButton()
	{
		PlayerPrefs.SetString("USER_NAME", "アル");
		Arrive(true);
		Assert.True(prologue.activeSelf);
		Assert.False(btnGo.activeSelf);
		Assert.StartsWith("王様\n「よくぞ参った！勇者アルよ。\n", main.text);
		// The first page is shown on arrival. Three clicks show prologue pages 1 to 3, and the
		// fourth click stores FIRST_PLAY and swaps the prologue for the Go button.
		for (int i = 1; i <= 3; i++) {
			camp.OnclickPrologue();
			Assert.Equal(ConstUtil.MsgPrologue[i], main.text);
		}
		Assert.Equal(-1, Pref("FIRST_PLAY"));
		camp.OnclickPrologue();
		Assert.Equal(1, Pref("FIRST_PLAY"));
		Assert.False(prologue.activeSelf);
		Assert.True(btnGo.activeSelf);
	}

	[Fact]
	public void LaterVisitClearsBattleStateAndShowsRecords()
	{
		ES2.Save<BattleSaveData>(new BattleSaveData(), "battleSave");
		PlayerPrefs.SetInt("IS_CONTINUED", 1);
		PlayerPrefs.SetInt("NEW_RECORD", 1);
		PlayerPrefs.SetInt("CLEAR_TURN_NOW", 120);
		Records(300, kills: 100, minTurn: 450);
		Arrive();
		// Arriving removes the battle save, clears the continue and new-record flags, and resets
		// CLEAR_TURN_NOW to 999.
		Assert.False(ES2.Exists("battleSave"));
		Assert.Equal(0, Pref("IS_CONTINUED"));
		Assert.Equal(0, Pref("NEW_RECORD"));
		Assert.Equal(999, Pref("CLEAR_TURN_NOW"));
		Assert.Equal("300", coins.text);
		Assert.Equal("ベテラン", title.text);
		Assert.Equal(2, Pref("USER_TITLE"));
		Assert.Equal("BGM/castle", Bgm);
		Assert.False(prologue.activeSelf);
		Assert.True(btnGo.activeSelf);
	}

	// 称号は下の段を全部満たして初めて上がる
	[Fact]
	public void TitleNeedsEveryLowerTier()
	{
		// With 99 kills the first requirement is unmet, so the title stays at tier 0 even though
		// the best turn count is 250.
		Records(0, kills: 99, minTurn: 250);
		Arrive();
		Assert.Equal("かけだし", title.text);
		Assert.Equal(0, Pref("USER_TITLE"));
		UserData.EnemyKillCount = 100;
		UserData.ClearWithoutSkill = true;
		// The scene is reloaded directly and given two frames, after which 100 kills and a clear
		// without skills give tier 4.
		SceneManager.LoadScene("camp_new");
		Frames(2);
		Assert.Equal("ダンジョンマスター", title.text);
		Assert.Equal(4, Pref("USER_TITLE"));
	}

	[Fact]
	public void JobChangeNeedsTheJobItem()
	{
		Records(10);
		PlayerPrefs.SetInt("JOB", 1);
		Arrive();
		camp.btn_change();
		Assert.True(Open("Canvas_Job"));
		// selectJob(2) is the third button, the thief, which needs job item 3.
		camp.selectJob(2);
		Assert.Equal(Y("btnjob2"), Y("text_arrow"));
		Assert.Equal(ConstUtil.JobSpec[2], main.text);
		camp.btnA();
		Assert.Equal("盗賊に転職するアイテムをもっていないぞ", main.text);
		Assert.False(Open("Canvas_Job"));
		Assert.Equal(1, Pref("JOB"));

		UserData.setJobItemCount(3, 1);
		camp.btn_change();
		// Change starts with the arrow on row 0, so two Down presses reach row 2 again.
		camp.btnDown();
		camp.btnDown();
		Assert.Equal(Y("btnjob2"), Y("text_arrow"));
		camp.btnA();
		Assert.Equal("大臣\n盗賊に転職しましたぞ", main.text);
		Assert.Equal(3, Pref("JOB"));
		Assert.Equal(0, UserData.getJobItemCount(3));
		Assert.Equal(1, UserData.JobChangeCount);
		Assert.Equal("images/player3", player.sprite.name);

		camp.btn_change();
		camp.selectJob(7);
		// Job 7 costs more than the 10 coins, so the job and the coin text stay as they were.
		camp.jobchange();
		Assert.Equal("大臣\n「ダイヤがたりないようですぞ。」", main.text);
		Assert.Equal(3, Pref("JOB"));
		Assert.Equal("10", coins.text);
	}

	// ダイヤでの転職は代金を払って絵が変わる。同じ職は払わない。冒険者にはアイテムがいらない
	[Fact]
	public void DiamondChangeSameJobAndFreeAdventurer()
	{
		Records(150);
		PlayerPrefs.SetInt("JOB", 1);
		Arrive();
		Assert.Equal("images/player1", player.sprite.name);
		camp.btn_change();
		// Up from row 0 wraps to row 7.
		camp.btnUp();
		Assert.Equal(Y("btnjob7"), Y("text_arrow"));
		camp.selectJob(1);
		// Changing by diamonds costs 100 (150 → 50) and switches the sprite to player2.
		camp.jobchange();
		Assert.Equal("大臣\n「戦士に転職しましたぞ。」", main.text);
		Assert.Equal(2, Pref("JOB"));
		Assert.Equal("50", coins.text);
		Assert.Equal("images/player2", player.sprite.name);
		camp.jobchange();
		Assert.Equal("大臣\n「もう戦士に転職していますぞ。」", main.text);
		Assert.Equal(50, UserData.CoinCount);

		camp.btn_change();
		// Row 0 is the adventurer. The change is free and needs no item, and repeating it is
		// refused. Only the two real changes count.
		camp.btnA();
		Assert.Equal("大臣\n冒険者に転職しましたぞ", main.text);
		Assert.Equal(1, Pref("JOB"));
		camp.btn_change();
		camp.btnA();
		Assert.Equal("もう冒険者に転職しましたぞ", main.text);
		Assert.Equal(2, UserData.JobChangeCount);
	}

	[Fact]
	public void MerchantSellsJobItemsForCoins()
	{
		Records(2200);
		Arrive();
		camp.btn_shop();
		Assert.True(Open("Canvas_merchant"));
		Assert.Equal(ConstUtil.ItemProp[0], main.text);
		camp.selectItem(1);
		Assert.Equal(Y("btn_item2"), Y("text_shop_arrow"));
		Assert.Equal(ConstUtil.ItemProp[1], main.text);
		// The item on row 1 is job item 3 and costs 1000, so 2200 → 1200. The merchant then
		// closes.
		camp.btnA();
		Assert.Equal("盗賊の腕輪を購入した。", main.text);
		Assert.Equal(1, UserData.getJobItemCount(3));
		Assert.Equal("1200", coins.text);
		Assert.False(Open("Canvas_merchant"));
		camp.btnA();	// 閉じた店ではもう買わない
		Assert.Equal(1, UserData.getJobItemCount(3));
		Assert.Equal(1200, UserData.CoinCount);

		camp.btn_shop();
		// Up wraps to the last shop item, which costs more than the 1200 coins left.
		camp.btnUp();
		Assert.Equal(ConstUtil.ItemProp[6], main.text);
		camp.btnA();
		Assert.Equal("残念だがお金がたりないようだ", main.text);
		Assert.Equal(1200, UserData.CoinCount);
		Assert.Equal(0, UserData.getJobItemCount(8));
	}

	[Fact]
	public void DiamondShopAnswersUnpaidAndLastEntryReturnsToMerchant()
	{
		Records(40);
		Arrive();
		camp.btn_shop();
		camp.btn_gold();
		Assert.True(Open("Canvas_gold"));
		Assert.False(Open("Canvas_merchant"));
		camp.selectGold(2);
		Assert.Equal(Y("btn_gold2"), Y("text_gold_arrow"));
		// The purchase is not paid in this environment, which shows up in the log, and the coins
		// stay at 40.
		camp.btnA();
		Assert.Contains(EngineHost.Log, line => line.Contains("product 2 was not paid"));
		Assert.Equal(40, UserData.CoinCount);
		// Entry 6 is the last one. It closes the gold canvas and reopens the merchant.
		camp.selectGold(6);
		camp.btnA();
		Assert.False(Open("Canvas_gold"));
		Assert.True(Open("Canvas_merchant"));
	}

	[Fact]
	public void FortuneTellerRewardsThenSaysComeBack()
	{
		Records(20);
		Arrive();
		camp.ShowFairyAds();
		Assert.True(Open("Canvas_fairy"));
		Assert.True(adsWindow.activeSelf);
		camp.ShowRewardedAd();
		// The reward is 5, 10 or 15 coins on top of the starting 20.
		Assert.Contains(UserData.CoinCount - 20, new[] { 5, 10, 15 });
		Assert.Equal(UserData.CoinCount.ToString(), coins.text);
		Assert.StartsWith("占い師\n「えっと、こんなんでましたけど", main.text);
		Assert.False(Open("Canvas_fairy"));

		// With SHOWED_ADS set, the ad window stays hidden, btnA grants nothing, and cancelAd
		// closes the canvas and returns to the king's text.
		PlayerPrefs.SetInt("SHOWED_ADS", 1);
		int shown = UserData.CoinCount;
		camp.ShowFairyAds();
		Assert.False(adsWindow.activeSelf);
		Assert.Equal("占い師\n「ここに戻ってきたらまた見せてやるぞ」", GameObject.Find("ads_text2").GetComponent<Text>().text);
		camp.btnA();
		Assert.Equal(shown, UserData.CoinCount);
		camp.cancelAd();
		Assert.False(Open("Canvas_fairy"));
		Assert.StartsWith("王様\n「魔王をたおして", main.text);
	}

	[Fact]
	public void PrincessAndSoldierSpeakForTheTitle()
	{
		// 100 kills put the princess and the soldier on message index 1.
		Records(0, kills: 100);
		Arrive();
		camp.btn_princess();
		Assert.Equal("姫様\n" + ConstUtil.MsgFigther0[1], main.text);
		camp.btn_fighter();
		Assert.Equal("兵士\n" + ConstUtil.MsgFigther1[1], main.text);
		Assert.True(window.activeSelf);
	}

	[Fact]
	public void MedalPanelsMarkMetConditions()
	{
		Records(0, kills: 100);
		UserData.ClearWithoutItem = true;
		Arrive();
		camp.btn_option();
		Assert.True(Open("Canvas_option"));
		// Only panel 0 is shown when options open. Its first condition, 100 kills, is marked met
		// in green along with its title.
		for (int i = 0; i < 6; i++) Assert.Equal(i == 0, Find(root, "Canvas_option/panel_medal" + i).activeSelf);
		Assert.Equal("達成", Txt("panel_medal0/condition00").text);
		Assert.Equal(Color.green, Txt("panel_medal0/condition00").color);
		Assert.Equal("称号獲得！", Txt("panel_medal0/title_head0").text);

		// On panel 4, condition 1, the clear without items, is met from the start, while condition
		// 0 is not met until MinTurn drops to 100.
		camp.showOptionPanel(4);
		Assert.False(Find(root, "Canvas_option/panel_medal0").activeSelf);
		Assert.Equal(1f, Find(root, "Canvas_option/panel_medal4").GetComponent<CanvasGroup>().alpha);
		Assert.Equal("達成", Txt("panel_medal4/condition41").text);
		Assert.Equal("未達成", Txt("panel_medal4/condition40").text);
		Assert.Equal("称号", Txt("panel_medal4/title_head4").text);
		// 200 ターン以内、100 ターン以内、スキルも使わないクリア
		UserData.MinTurn = 100;
		UserData.ClearWithoutSkill = true;
		// The panel is shown again so the changed records are checked once more.
		camp.showOptionPanel(4);
		Assert.Equal("達成", Txt("panel_medal4/condition40").text);
		Assert.Equal("称号獲得！", Txt("panel_medal4/title_head4").text);
		camp.showOptionPanel(5);
		for (int j = 0; j < 3; j++) Assert.Equal("達成", Txt("panel_medal5/condition5" + j).text);
		Assert.Equal("称号獲得！", Txt("panel_medal5/title_head5").text);
		camp.btn_option();
		Assert.False(Open("Canvas_option"));
	}

	[Fact]
	public void SoundToggleSwapsImagesAndBgm()
	{
		Records(0);
		// With Sound true no music plays on arrival. Each SoundConfig call flips the flag, swaps
		// which image is visible, and starts or stops the castle music.
		UserData.Sound = true;
		Arrive();
		Assert.Null(Bgm);
		Image on = GameObject.Find("image_soundOn").GetComponent<Image>(), off = GameObject.Find("image_soundOff").GetComponent<Image>();
		camp.SoundConfig();
		Assert.False(UserData.Sound);
		Assert.Equal(1f, on.color.a);
		Assert.Equal(0f, off.color.a);
		Assert.Equal("BGM/castle", Bgm);
		camp.SoundConfig();
		Assert.True(UserData.Sound);
		Assert.Equal(0f, on.color.a);
		Assert.Equal(1f, off.color.a);
		Assert.Null(Bgm);
	}

	[Fact]
	public void CaveSetsModeFromTitleChoiceStopsBgmAndFadesToBattle()
	{
		Records(0);
		PlayerPrefs.SetInt("difficulty", 2);
		Arrive();
		camp.btn_cave();
		Assert.Null(Bgm);
		// The scene is still camp_new after 0.65 seconds and has become Scene_Battle 0.1 seconds
		// later. The music stops right away.
		Seconds(0.65f);
		Assert.Equal("camp_new", Scene);
		Seconds(0.1f);
		Assert.Equal("Scene_Battle", Scene);
		// Difficulty 2 from the title becomes KEY_GAME_MODE 2.
		Assert.Equal(2, Pref("KEY_GAME_MODE"));
	}

	[Fact]
	public void SirenDungeonNeedsVeteranRecordThenCaveIsNormalAgain()
	{
		Records(0);
		Arrive();
		// With MinTurn 999 the dungeon is refused. The camp stays open and its music keeps playing
		// even after a second.
		camp.startMugenDungeon();
		Assert.StartsWith("戦士バルデス\n「お前のような初心者には", main.text);
		Seconds(1);
		Assert.Equal("camp_new", Scene);
		Assert.Equal("BGM/castle", Bgm);

		UserData.MinTurn = 480;
		// A best of 480 turns unlocks the dungeon in mode 1.
		camp.startMugenDungeon();
		Assert.Equal(1, Pref("KEY_GAME_MODE"));
		Assert.Null(Bgm);
		Seconds(0.8f);
		Assert.Equal("Scene_Battle", Scene);

		// サイレンの後でも、洞窟はタイトルで選んだ難易度に戻す
		PlayerPrefs.SetInt("difficulty", 1);
		Arrive();
		camp.btn_cave();
		// The cave overwrites mode 1 from the last run with the title choice, so difficulty 1
		// gives mode 0.
		Assert.Equal(0, Pref("KEY_GAME_MODE"));
	}

	[Fact]
	public void BackAndDebugButtons()
	{
		PlayerPrefs.SetString("USER_NAME", "アル");
		Records(300);
		Arrive();
		camp.btn_shop();
		camp.btn_gold();
		// B from the gold canvas goes back to the merchant and the king's farewell. A second B
		// closes the merchant and hides the message window.
		camp.btnB();
		Assert.False(Open("Canvas_gold"));
		Assert.True(Open("Canvas_merchant"));
		Assert.Equal("王様\n「さぁ行くのだ！勇者アルよ！\n   良い知らせを信じて待っておるぞ！」", main.text);
		camp.btnB();
		Assert.False(Open("Canvas_merchant"));
		Assert.False(window.activeSelf);

		// The debug buttons give one of each job item from 2 to 8. The coin text reads 800 after
		// one plus, and 0 after two minus presses, two frames later.
		camp.DebugJob();
		for (int id = 2; id <= 8; id++) Assert.Equal(1, UserData.getJobItemCount(id));
		camp.DebugCoin();
		Frames(2);
		Assert.Equal("800", coins.text);
		camp.DebugCoinMinus();
		camp.DebugCoinMinus();
		Frames(2);
		Assert.Equal("0", coins.text);

		// Each press toggles invincibility, writing DEBUG_LIFE and the label together.
		camp.debug_muteki();
		Assert.Equal("無敵中", GameObject.Find("txt_muteki").GetComponent<Text>().text);
		Assert.Equal(1, Pref("DEBUG_LIFE"));
		camp.debug_muteki();
		Assert.Equal("無敵OFF", GameObject.Find("txt_muteki").GetComponent<Text>().text);
		Assert.Equal(0, Pref("DEBUG_LIFE"));
	}
}
