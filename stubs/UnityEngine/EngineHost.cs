// Stand-in only (not a Unity class): the host's side of the engine stand-in, for the example and the
// tests. It runs frames, presses and releases the pointer, registers prefabs, points the save folder,
// reads the opened URLs and the log, and resets everything between runs.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static IReadOnlyList<string> Log { get { return Debug.logs; } }
		public static IReadOnlyList<string> Errors { get { return Debug.errors; } }
		public static IReadOnlyList<string> OpenedURLs { get { return Application.openedURLs; } }

		// 保存先（PlayerPrefs、セーブファイル）
		public static string PersistentDataPath {
			get { return Application.persistentFolder; }
			set {
				Application.persistentFolder = value;
				PlayerPrefs.Reload();
			}
		}

		// 全部を破棄して最初の状態に戻す（登録したプレハブ、sceneLoaded の登録、ログも）
		public static void Reset()
		{
			Engine.ResetAll();
			SceneManager.Clear();
			Resources.prefabs.Clear();
			Input.Clear();
			Debug.logs.Clear();
			Debug.errors.Clear();
			Application.openedURLs.Clear();
			PlayerPrefs.Reload();
		}

		public static void Frame(int count = 1)
		{
			for (int i = 0; i < count; i++) Engine.RunFrame();
		}

		// 次のフレームで効く。位置は画面のピクセル（左下が原点）
		public static void Press(Vector2 screenPosition) { Input.Queue(true, screenPosition); }
		public static void Release(Vector2 screenPosition) { Input.Queue(false, screenPosition); }

		// プレハブはシーンの外に置かれる。部品を足すのは登録のあとで（Awake は複製のときに呼ばれる）
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.isAsset = true;
			Engine.roots.Remove(prefab);
			Resources.prefabs[path] = prefab;
		}
	}
}
