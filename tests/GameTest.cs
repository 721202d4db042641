/*
 * Gives every game test a fresh engine host, its own temporary save folder and a fixed random
 * seed, and fails the test in Dispose if unexpected errors were logged or expected ones were not.
 * The remaining helpers load scenes with a build callback, step time in 60-per-second frames, tap
 * bs sprites in window coordinates, and build bs roots and buttons. Tests run one at a time
 * because the host, prefs and save caches are shared static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 各テストはまっさらなエンジンと一時フォルダのセーブで始まり、エラーや例外がログに出たら失敗する
public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A new GUID per test keeps each test's save files apart.
	/// </summary>
	readonly string folder = Path.Combine(Path.GetTempPath(), "gyugyu-" + Guid.NewGuid().ToString("N"));
	readonly List<string> expected = new List<string>();

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.PersistentDataPath = folder;
		// Seeding with 1 makes random-driven behaviour repeat from run to run.
		UnityEngine.Random.InitState(1);
		Relaunch();
	}

	public void Dispose()
	{
		// An error is excused if it contains any fragment given to ExpectError; a fragment that
		// matches no error counts as missing.
		string[] errors = EngineHost.Errors.Where(e => !expected.Any(e.Contains)).ToArray();
		string[] missing = expected.Where(p => !EngineHost.Errors.Any(e => e.Contains(p))).ToArray();
		// Reset and cleanup run before the asserts, so a failing test still leaves a clean host
		// and no folder. DirectoryNotFoundException is an IOException, so a folder never created
		// is ignored.
		EngineHost.Reset();
		try { Directory.Delete(folder, true); } catch (IOException) { }
		// Only the first three errors go into the failure message.
		Assert.True(errors.Length == 0, string.Join("\n", errors.Take(3)));
		Assert.Empty(missing);
	}

	// このテストで出るはずのエラー（出なければ失敗）
	protected void ExpectError(string part) { expected.Add(part); }

	// 新しい起動の代わり：セーブファイルを読み直させる
	protected static void Relaunch()
	{
		// Clearing these private static caches makes the next access load the save from disk, as a
		// real start would.
		typeof(UserData).GetField("saveData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		typeof(UserItemData).GetField("itemSaveData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	protected static string Scene { get { return SceneManager.GetActiveScene().name; } }

	// シーンを読んで、そのシーンのオブジェクトを作る
	protected static void LoadScene(string name, Action create)
	{
		// This handler is never removed here, so a later SceneManager.LoadScene of the same scene
		// in the same test rebuilds its objects too.
		SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == name) create(); };
		SceneManager.LoadScene(name);
		EngineHost.Frame();
	}

	protected static void Frames(int count) { EngineHost.Frame(count); }
	/// <summary>
	/// At 60 frames a second, rounded up: Seconds(4.5f) runs 270 frames and Seconds(5) runs 300.
	/// </summary>
	protected static void Seconds(float seconds) { EngineHost.Frame((int)Math.Ceiling(seconds * 60)); }

	// bs のオブジェクトを指で押して離す
	protected static void Tap(GameObject obj)
	{
		Rect r = obj.GetComponent<bsSpriteScript>().rect;
		TapAt(new Vector2(r.x + r.width / 2, r.y + r.height / 2));
	}
	protected static void TapAt(Vector2 window)
	{
		// Window y grows downward and screen y upward, so y is flipped against the window height.
		// The press and the release each get their own frame so the game sees both.
		Vector2 screen = new Vector2(window.x, bsWindow.height - window.y);
		EngineHost.Press(screen);
		EngineHost.Frame();
		EngineHost.Release(screen);
		EngineHost.Frame();
	}

	protected static GameObject Child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.SetParent(parent.transform);
		return obj;
	}

	// 当たり判定のある bs のボタン
	protected static GameObject Button(GameObject parent, string name, float x, float y, int width = 100, int height = 40)
	{
		GameObject obj = Child(parent, name);
		bsFontSpriteScript sprite = obj.AddComponent<bsFontSpriteScript>();
		sprite.width = width;
		sprite.height = height;
		obj.transform.localPosition = new Vector3(x, y, 0);
		return obj;
	}

	// bs のルート（GUI、World、MainCamera）。作ってから Activate で Awake させる
	protected static GameObject Root()
	{
		GameObject root = Child(null, "Root");
		// The root stays inactive until the test activates it, so the bs scripts wake only after
		// GUI, World and the tagged camera exist.
		root.SetActive(false);
		root.AddComponent<bsRootScript>();
		Child(root, "GUI");
		Child(root, "World");
		GameObject camera = Child(root, "Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<bsCameraScript>();
		return root;
	}

	protected static GameObject Find(GameObject root, string path) { return root.transform.Find(path).gameObject; }
}
