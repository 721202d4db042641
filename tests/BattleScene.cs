/*
 * Builds Scene_Battle in code for BattleTest. CreateBattleScene registers the menu and message
 * prefabs and builds the camera, sound, GUI, key-layout and window objects under Root. It then
 * sets the Keymanager's fields, activates the root and only after that adds the two window
 * scripts. StartBattle loads the scene with this builder and waits 90 frames. The constructor
 * resets two static fields left over from earlier tests, and Key, Step, Status and Message let
 * tests press buttons and read texts.
 */
using System;
using System.Reflection;
using UnityEngine;

// Scene_Battle のオブジェクトとプレハブ。シーンファイルの代わり
public abstract class BattleTest : GameTest
{
	/// <summary>
	/// Each name becomes a child of Sound with an AudioSource whose blank clip is named
	/// Sound/&lt;name&gt;, which the bgm_last test compares.
	/// </summary>
	static readonly string[] sounds = { "bgm", "bgm_siren", "bgm_last", "GameOver", "GameClear", "Lvup", "Button", "Atk", "ItemGet", "Trap", "Bomb", "UseItem", "UseStickItem" };
	/// <summary>
	/// A path with a slash is made under its first part, which is created once and then reused, so
	/// PlayerHp/Text and PlayerHp/Gauge share one PlayerHp.
	/// </summary>
	static readonly string[] status = { "PlayerLvText", "PlayerHp/Text", "PlayerHp/Gauge", "TurnCountText", "PlayerSp/Text", "PlayerSp/Gauge", "FloorText", "FloorText/FloorTextSuffix", "CoinText", "PlayerExp/Text", "PoisonIcon", "SirenText", "PlayerNameText" };
	static readonly string[] score = { "MaxFloorText", "PlayCountText", "JobChangeCountText", "ClearCountText", "MinClearTurnText", "MonsterCountText" };
	static readonly string[] jobStatus = { "Job", "level", "tairyoku", "maryoku", "seityou" };

	// 新しい起動の代わり：static のメッセージウィンドウ（前のテストのフレーム番号）とアイテム窓の列を戻す
	protected BattleTest()
	{
		// Both fields are private statics looked up by name, so renaming either makes GetField
		// return null and every test's constructor throw.
		typeof(BattleMainScript).GetField("textWindow", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new bsTextWindow());
		typeof(BattleItemWindowScript).GetField("iors", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 0);
	}

	protected static void StartBattle()
	{
		LoadScene("Scene_Battle", CreateBattleScene);
		Frames(90);
	}

	protected static void CreateBattleScene()
	{
		Prefab("Battle/Prefab/ItemMenu", "Name");
		Prefab("Battle/Prefab/SkillMenu", "Name", "SP");
		Prefab("Battle/Prefab/Message").AddComponent<BattleMessageScript>();

		GameObject root = Root();
		Child(root, "DotTexture").AddComponent<bsPackingTextureScript>();
		Child(root, "MapTexture").AddComponent<bsPackingTextureScript>();
		GameObject camera = Find(root, "Camera");
		foreach (string name in new[] { "DarkSprite", "EyeSprite", "Flash" }) Child(camera, name).AddComponent<bsSpriteScript>();
		Find(camera, "EyeSprite").SetActive(false);
		GameObject fire = Child(Child(Find(root, "World"), "MapObject"), "Fire");
		fire.AddComponent<bsSpriteScript>();
		fire.SetActive(false);
		GameObject sound = Child(root, "Sound");
		foreach (string name in sounds) Child(sound, name).AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/" + name);
		Find(sound, "bgm").GetComponent<AudioSource>().loop = true;
		Child(root, "MainScript").AddComponent<BattleMainScript>();
		GameObject gui = Find(root, "GUI");
		Child(root, "Light").AddComponent<BattleLightScript>();
		Child(root, "AdMob").AddComponent<AdMob>();
		Child(root, "ScreenFader").AddComponent<ScreenFader>();

		GameObject bottom = Child(gui, "ButtomStatus");
		Button(bottom, "TextWindow", 320, 900, 640, 200);
		GameObject[] keys = new GameObject[2];
		for (int k = 0; k < 2; k++) {
			keys[k] = Child(bottom, "Key" + k);
			int i = 0;
			foreach (BattleKeyType type in Enum.GetValues(typeof(BattleKeyType))) {
				// There are six buttons to a row, 100 apart starting at x 40 and 80 apart in y
				// starting at 1020, and layout 1 sits 4 lower. For example, the eighth key type (i
				// 7) is at 140,1100, or at 140,1104 in layout 1.
				Button(keys[k], type.ToString(), 40 + i % 6 * 100, 1020 + i / 6 * 80 + k * 4, 80, 60);
				i++;
			}
		}
		keys[1].SetActive(false);
		GameObject player = Child(gui, "PlayerStatus");
		foreach (string path in status) {
			string[] parts = path.Split('/');
			GameObject parent = parts.Length == 1 ? player : (player.transform.Find(parts[0]) != null ? Find(player, parts[0]) : Child(player, parts[0]));
			Button(parent, parts[parts.Length - 1], 0, 0);
		}
		GameObject item = Window(gui, "ItemWindow", 0);
		Find(item, "Window").SetActive(false);
		GameObject select = Window(gui, "SelectWindow", 4);
		GameObject scoreWindow = Child(Find(select, "Window"), "ScoreWindow");
		foreach (string name in score) Button(scoreWindow, name, 0, 0);
		GameObject jobWindow = Child(Find(select, "Window"), "JobWindow");
		foreach (string name in jobStatus) Button(jobWindow, name, 0, 0);
		Window(gui, "GameOverWindow", 2).AddComponent<BattleGameOverScript>();

		Keymanager keymanager = Child(root, "Keycontrol").AddComponent<Keymanager>();
		// The Keymanager's fields are filled before the root is activated.
		Set(keymanager, "key0", keys[0]);
		Set(keymanager, "key1", keys[1]);
		root.SetActive(true);
		// ウィンドウの Update はプレイヤーの後（ウィンドウを A で閉じたフレームにプレイヤーが歩かない）
		item.AddComponent<BattleItemWindowScript>();
		select.AddComponent<BattleSelectWindowScript>();
	}

	// ウィンドウ：Window の下に Select と Menu0.. を並べる
	static GameObject Window(GameObject gui, string name, int menus)
	{
		// Returns the outer object, so scripts go on it while tests reach Window/Select and
		// Window/MenuN below it.
		GameObject obj = Child(gui, name);
		GameObject window = Button(obj, "Window", 320, 400, 600, 600);
		Button(window, "Select", 30, 100, 20, 20);
		for (int i = 0; i < menus; i++) Button(window, "Menu" + i, 200, 200 + i * 60, 300, 50);
		return obj;
	}

	static GameObject Prefab(string path, params string[] children)
	{
		GameObject prefab = new GameObject(path);
		EngineHost.RegisterPrefab(path, prefab);
		prefab.AddComponent<bsFontSpriteScript>();
		foreach (string name in children) Button(prefab, name, 0, 0, 200, 36);
		return prefab;
	}

	protected static void Set(object target, string field, object value)
	{
		// Accepts a public or private instance field; an unknown name throws
		// NullReferenceException, and a value of the wrong type throws ArgumentException.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	protected static BattlePlayerScript Player { get { return BattlePlayerScript.player; } }

	// キーを押して離す
	protected static void Key(BattleKeyType type)
	{
		// The layout comes from BattleKey.KeyType, so after a layout switch the taps go to the
		// other set of buttons, and only layout 0 starts shown.
		Tap(bsWindow.FindGuiObject("ButtomStatus/Key" + BattleKey.KeyType + "/" + type));
	}

	// 向きを変えて A で一歩
	protected static void Step(BattleKeyType way)
	{
		Key(way);
		Key(BattleKeyType.ButtonA);
		// Tests read the position right after this, so 12 frames are expected to cover one move.
		Frames(12);
	}

	/// <summary>
	/// Reads the text of a PlayerStatus label such as SirenText or FloorText/FloorTextSuffix.
	/// </summary>
	protected static string Status(string path) { return bsWindow.FindGuiObject("PlayerStatus/" + path).GetComponent<bsFontSpriteScript>().text; }
	protected static string Message { get { return BattleMainScript.TextWindow.text; } }
}
