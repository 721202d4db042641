/*
 * Builds the title2 scene from bs buttons and drives its start, difficulty, help, shop and ranking
 * flows by tapping buttons at their on-screen positions. TitleScene lays out four button columns,
 * fills TitleMainScript's private fields through reflection, and links a store object whose
 * product list is seeded with four ids. Tests then check which objects are active, the shop's two
 * text lines, saved prefs, and host log lines from the purchase and leaderboard stubs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TitleTests : GameTest
{
	static void Set(object o, string field, object value)
	{
		// The lookup covers public and private instance fields, so a misspelt name fails with a
		// null reference.
		o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);
	}

	static List<GameObject> Column(GameObject gui, int y, bool shown, params string[] names)
	{
		List<GameObject> list = new List<GameObject>();
		foreach (string n in names) {
			// Buttons stack 60 units apart at x 320: the title column at y 100 puts Start at 100,
			// Runking at 160, Help at 220 and Shop at 280.
			GameObject b = Button(gui, n, 320, y + 60 * list.Count);
			b.SetActive(shown);
			list.Add(b);
		}
		return list;
	}

	// title2 のオブジェクト（ランキングボタンは隠す設定にできる）
	static void TitleScene(bool hideRanking)
	{
		GameObject root = Root(), gui = Find(root, "GUI");
		List<GameObject> difficulty = Column(gui, 400, false, "Button_Back", "Button_Easy", "Button_Nomal", "Button_Hard");
		// Only the hard button gets a text mesh and a collider, which the difficulty test uses to
		// check that it is greyed out.
		difficulty[3].AddComponent<TextMesh>();
		difficulty[3].AddComponent<BoxCollider2D>();
		Child(gui, "Help1").SetActive(false);
		Child(gui, "Help2").SetActive(false);
		GameObject icon = Child(gui, "SelectIcon");
		icon.SetActive(false);
		AudioSource bgm = Child(Child(root, "Sound"), "Bgm").AddComponent<AudioSource>();
		bgm.clip = Resources.Load<AudioClip>("Sound/Bgm");
		bgm.loop = true;
		GameObject main = Child(root, "TitleMain");
		TitleMainScript title = main.AddComponent<TitleMainScript>();
		// The flag is set before the root is activated so the title script sees it when it starts.
		title.rankingHideFlag = hideRanking;
		Set(title, "Title", Column(gui, 100, true, "Button_Start", "Button_Runking", "Button_Help", "Button_Shop"));
		Set(title, "Difficulty", difficulty);
		Set(title, "Shop", Column(gui, 700, false, "Shop_Item1", "Shop_Item2", "Shop_Item3", "Shop_Item4", "Shop_Restore", "Shop_Back"));
		Set(title, "selectIcon", icon);
		// The names, prices and icon positions are parallel arrays indexed by item, so the second
		// item pairs its name with 240円 and an icon at (10, 760).
		Set(title, "itemDetale1", new[] { "広告削除", "ひかりのかぶと", "ひかりのよろい", "ひかりのたて" });
		Set(title, "itemDetale2", new[] { "120円", "240円", "360円", "480円" });
		Set(title, "selectIconPositions", new[] { new Vector3(10, 700), new Vector3(10, 760), new Vector3(10, 820), new Vector3(10, 880) });
		Set(title, "shopText", new[] { Child(gui, "ShopText1").AddComponent<TextMesh>(), Child(gui, "ShopText2").AddComponent<TextMesh>() });
		MyStoreKitScript store = Child(root, "Store").AddComponent<MyStoreKitScript>();
		Set(store, "sendMessageObject", main);
		// The store's product list and its element type are private, so both are reached by
		// reflection, and four products are added with ids ending 0 to 3.
		IList items = (IList)typeof(MyStoreKitScript).GetField("allItemList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(store);
		Type product = typeof(MyStoreKitScript).GetNestedType("ItemProductId", BindingFlags.NonPublic);
		for (int i = 0; i < 4; i++) {
			object item = Activator.CreateInstance(product);
			product.GetField("id").SetValue(item, "gyugyu.item" + i);
			items.Add(item);
		}
		Set(title, "Store", store);
		Child(null, "TitleStore").AddComponent<TitleStoreScript>();
		Child(null, "ScoreManager").AddComponent<MyGooglePlayGamesScript>();
		// The label starts as "?" so the ranking test can see the title clear it.
		Child(null, "Debug").AddComponent<Text>().text = "?";
		root.SetActive(true);
	}

	static void StartTitle(bool hideRanking = true) { LoadScene("title2", () => TitleScene(hideRanking)); }
	/// <summary>
	/// Objects are looked up through bsWindow by name, and Touch taps the centre of the object's
	/// sprite rect.
	/// </summary>
	static GameObject G(string name) { return bsWindow.FindGuiObject(name); }
	static void Touch(string name) { Tap(G(name)); }
	static string Says(int line) { return G("ShopText" + line).GetComponent<TextMesh>().text; }
	static bool Shown(params string[] names) { return Array.TrueForAll(names, n => G(n).activeSelf); }
	static bool Hidden(params string[] names) { return Array.TrueForAll(names, n => !G(n).activeSelf); }

	[Fact]
	public void StartShowsDifficultiesAndBackShowsTitle()
	{
		StartTitle();
		Frames(1);
		Assert.True(bsWindow.FindObject("Sound/Bgm").GetComponent<AudioSource>().isPlaying);
		// With ranking hidden by default, the ranking button stays off even on the title.
		Assert.True(Hidden("Button_Runking", "Button_Easy"));
		Touch("Button_Start");
		Assert.True(Hidden("Button_Start", "Button_Help", "Button_Shop"));
		Assert.True(Shown("Button_Easy", "Button_Nomal", "Button_Hard", "Button_Back"));
		Touch("Button_Back");
		Assert.True(Shown("Button_Start", "Button_Help", "Button_Shop"));
		Assert.True(Hidden("Button_Runking", "Button_Easy", "Button_Nomal", "Button_Hard", "Button_Back"));
		Assert.Equal("title2", Scene);
	}

	[Fact]
	public void DifficultyButtonsStartTheGameHardOnlyAfterNormalClear()
	{
		StartTitle();
		Touch("Button_Start");
		// Until a normal clear is saved, the hard button is grey and tapping it neither changes
		// scene nor saves a difficulty.
		Assert.Equal(Color.gray, G("Button_Hard").GetComponent<TextMesh>().color);
		Touch("Button_Hard");
		Assert.Equal("title2", Scene);
		Assert.False(PlayerPrefs.HasKey("difficulty"));
		PlayerPrefs.SetInt(ConstUtil.KEY_NORMAL_CLEAR, 1);
		string[] buttons = { "Button_Easy", "Button_Nomal", "Button_Hard" };
		for (int i = 0; i < 3; i++) {
			// Reloading title2 rebuilds its objects through LoadScene's handler, so each
			// difficulty starts from a fresh title.
			SceneManager.LoadScene("title2");
			Frames(1);
			Touch("Button_Start");
			Touch(buttons[i]);
			Assert.Equal("Scene_GameStart", Scene);
			// The saved difficulty is the button's index: easy 0, normal 1, hard 2.
			Assert.Equal(i, PlayerPrefs.GetInt("difficulty"));
		}
	}

	[Fact]
	public void HelpPagesThenBackToTitle()
	{
		StartTitle();
		Touch("Button_Help");
		Assert.True(Shown("Help1"));
		// A tap anywhere on the help page turns it; the second tap closes it and leaves the title
		// usable.
		TapAt(new Vector2(600, 1100));
		Assert.True(Hidden("Help1"));
		Assert.True(Shown("Help2"));
		TapAt(new Vector2(20, 20));
		Assert.True(Hidden("Help1", "Help2"));
		Touch("Button_Start");
		Assert.True(Shown("Button_Easy"));
	}

	[Fact]
	public void ShopShowsItemsFailsUnpaidBuysPaidAndKnowsOwned()
	{
		StartTitle();
		Touch("Button_Shop");
		Assert.True(Shown("Shop_Item1", "Shop_Item4", "Shop_Restore", "Shop_Back", "SelectIcon"));
		Assert.True(Hidden("Button_Start", "Button_Shop"));
		Assert.Equal("いらっしゃい。なににするかい？", Says(1));
		Touch("Shop_Item2");
		Assert.Equal("ひかりのかぶと", Says(1));
		Assert.Equal("240円", Says(2));
		Assert.Equal(new Vector3(10, 760), G("SelectIcon").transform.position);
		// The first tap on an item shows its details, and a second tap on the same item tries to
		// buy it, which fails while unpaid.
		Touch("Shop_Item2");
		Assert.Equal("こうにゅうにしっぱいしたぞ", Says(1));
		Assert.Equal(0, PlayerPrefs.GetInt("Kabuto"));
		GoogleIAB.testPaid = true;
		try {
			Touch("Shop_Item2");
		} finally {
			// Resetting the paid flag in finally keeps it from leaking into later tests.
			GoogleIAB.testPaid = false;
		}
		Assert.Equal("ひかりのかぶとをこうにゅうしたぞ", Says(1));
		Assert.Equal(1, PlayerPrefs.GetInt("Kabuto"));
		Touch("Shop_Item2");
		// Once the item's pref is 1, buying again only reports that it is already owned.
		Assert.Equal("すでにもっているぞ！", Says(1));
		Touch("Shop_Restore");
		Assert.Contains("GoogleIAB: restore found nothing", EngineHost.Log);
		// Restore clears the selection, so the next tap on an item shows its details again instead
		// of buying.
		Assert.Equal(Vector3.zero, G("SelectIcon").transform.position);
		Touch("Shop_Item2");
		Assert.Equal("ひかりのかぶと", Says(1));
		Touch("Shop_Back");
		Assert.True(Hidden("Shop_Item1", "Shop_Back", "SelectIcon", "Button_Runking"));
		Assert.True(Shown("Button_Start", "Button_Shop"));
		// Going back clears both shop text lines.
		Assert.Equal("", Says(1) + Says(2));
	}

	[Fact]
	public void RankingShowsLeaderboardAndScoreGoesToSocial()
	{
		StartTitle(false);
		Touch("Button_Runking");
		// With ranking shown, the button opens the leaderboard even when not signed in, which only
		// logs.
		Assert.Contains("ShowLeaderboardUI (not signed in)", EngineHost.Log);
		Assert.Equal("", GameObject.Find("Debug").GetComponent<Text>().text);
		GameObject.Find("ScoreManager").GetComponent<MyGooglePlayGamesScript>().SetScore(321, "turns");
		// SetScore passes the score and board name on to the social layer.
		Assert.Contains("ReportScore turns: 321 (not signed in)", EngineHost.Log);
	}
}
