// Stand-in for the Unity engine (UnityEngine.dll): Debug, PlayerPrefs, Application, Resources, Input,
// SystemInfo, Social and SceneManager. Plain: no browser, no sign-in service, no art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Debug
	{
		internal static readonly List<string> logs = new List<string>();
		internal static readonly List<string> errors = new List<string>();

		public static void Log(object message) { logs.Add(string.Empty + message); }
		public static void LogWarning(object message) { logs.Add("Warning: " + message); }
		public static void LogError(object message)
		{
			logs.Add("Error: " + message);
			errors.Add(string.Empty + message);
		}
		public static void LogException(Exception exception)
		{
			logs.Add("Exception: " + exception);
			errors.Add(exception.ToString());
		}
	}

	// persistentDataPath の下のファイルに保存する
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}
		static Store store;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		static Store Data {
			get {
				if (store == null) {
					store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				}
				return store;
			}
		}
		internal static void Reload() { store = null; }

		/// <summary>
		/// Every set or delete rewrites the whole file at once, and there is no public Save; Unity
		/// keeps changes in memory and writes them on PlayerPrefs.Save or on quit.
		/// </summary>
		static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Data));
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Data.ints.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			Data.strings.Remove(key);
			Data.ints[key] = value;
			Save();
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Data.strings.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value)
		{
			Data.ints.Remove(key);
			Data.strings[key] = value;
			Save();
		}
		public static bool HasKey(string key) { return Data.ints.ContainsKey(key) || Data.strings.ContainsKey(key); }
		public static void DeleteKey(string key)
		{
			Data.ints.Remove(key);
			Data.strings.Remove(key);
			Save();
		}
	}

	public enum SystemLanguage { English, Japanese, Unknown }

	public static class Application
	{
		internal static readonly List<string> openedURLs = new List<string>();
		internal static string persistentFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GyuGyuMonsters");

		public static string persistentDataPath { get { return persistentFolder; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }
		public static SystemLanguage systemLanguage {
			get {
				switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName) {
					case "ja": return SystemLanguage.Japanese;
					case "en": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		// ブラウザは無いのでログに出して記録する
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
			openedURLs.Add(url);
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return Environment.MachineName; } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public class TextAsset : Object
	{
		readonly string content;
		public TextAsset(string text) { content = text; }
		public string text { get { return content; } }
	}
	public class Sprite : Object { }
	public class Texture2D : Object { }

	public class AudioClip : Object
	{
		float clipLength;
		public float length { get { return clipLength; } }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.clipLength = (float)lengthSamples / frequency;
			return clip;
		}
	}

	// テキストは Resources フォルダのファイル、プレハブはホストが登録したもの、絵と音は空の代わり
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		static TextAsset LoadText(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) {
				TextAsset asset = new TextAsset(File.ReadAllText(file));
				asset.name = Path.GetFileName(path);
				return asset;
			}
			return null;
		}

		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab)) return prefab;
			return LoadText(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			Type t = typeof(T);
			// Sprites, textures and clips are never null here, even for a path with no asset,
			// whereas Unity's Resources.Load returns null when nothing is at the path.
			if (t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(AudioClip)) {
				T blank = (T)Activator.CreateInstance(t);
				blank.name = path;
				return blank;
			}
			return Load(path) as T;
		}

		/// <summary>
		/// Does nothing and returns nothing, while Unity's version returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// ホストがポインタを押す・離す。位置は画面のピクセル（左下が原点）
	public static class Input
	{
		static bool down, up, nextDown, nextUp;
		static Vector3 position, nextPosition;

		internal static void Queue(bool press, Vector2 at)
		{
			if (press) nextDown = true; else nextUp = true;
			nextPosition = at;
		}
		internal static void BeginFrame()
		{
			down = nextDown;
			up = nextUp;
			// mousePosition moves only on frames with a press or release, while Unity's follows
			// the pointer every frame.
			if (down || up) position = nextPosition;
			nextDown = nextUp = false;
		}
		internal static void Clear() { down = up = nextDown = nextUp = false; }

		public static Vector3 mousePosition { get { return position; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
	}

	// サインインの無い端末として答える
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback) { callback(false); }
			public string userName { get { return string.Empty; } }
		}
		static readonly LocalUser user = new LocalUser();

		public static ILocalUser localUser { get { return user; } }
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("ReportScore " + board + ": " + score + " (not signed in)");
			callback(false);
		}
		public static void ShowLeaderboardUI() { Debug.Log("ShowLeaderboardUI (not signed in)"); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
		string userName { get; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		readonly string sceneName;
		internal Scene(string name) { sceneName = name; }
		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		static Scene active;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		// フレームの終わりに切り替わる
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
		public static Scene GetActiveScene() { return active; }

		internal static void Activate(string name)
		{
			active = new Scene(name);
			if (sceneLoaded != null) sceneLoaded(active, LoadSceneMode.Single);
		}
		internal static void Clear()
		{
			sceneLoaded = null;
			active = new Scene(null);
		}
	}
}
