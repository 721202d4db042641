/*
 * Builds the logo scene's objects in code and runs it. Main hooks sceneLoaded so that loading
 * "logo" calls LogoScene.Create. It then calls EngineHost.Frame until the active scene changes or
 * Time.frameCount reaches 600, and prints EngineHost.Log and the final scene name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// 最初のシーン（logo）のオブジェクトを作る。シーンファイルの代わり
public static class LogoScene
{
	public static void Create()
	{
		GameObject root = new GameObject("Root");
		// Components added under an inactive root get their Awake only at SetActive(true), after
		// the whole tree exists.
		root.SetActive(false);
		root.AddComponent<bsRootScript>();
		GameObject gui = Child(root, "GUI");
		Child(gui, "ScreenSprite").AddComponent<bsSpriteScript>();
		GameObject sound = Child(root, "Sound");
		Child(sound, "LogoCall").AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/LogoCall");
		Child(root, "LogoMain").AddComponent<LogoMainScript>();
		root.SetActive(true);
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject obj = new GameObject(name);
		obj.transform.SetParent(parent.transform);
		return obj;
	}
}

// ホスト：logo を読み、スクリプトが次のシーンを読むまでフレームを回す
public static class Program
{
	public static void Main()
	{
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.name == "logo") LogoScene.Create();
		};
		SceneManager.LoadScene("logo");
		EngineHost.Frame();
		while (SceneManager.GetActiveScene().name == "logo" && Time.frameCount < 600) {
			EngineHost.Frame();
		}
		foreach (string line in EngineHost.Log) Console.WriteLine(line);
		Console.WriteLine(SceneManager.GetActiveScene().name);
	}
}
