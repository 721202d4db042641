// Stand-in for Easy Save 2 (outside plug-in): each key's object is kept as JSON (public fields included)
// in the file <persistentDataPath>/<key>.es2.
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class ES2 {

	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	static string PathOf(string key) { return Path.Combine(Application.persistentDataPath, key + ".es2"); }

	public static bool Exists(string key) { return File.Exists(PathOf(key)); }

	public static T Load<T>(string key) {
		return JsonSerializer.Deserialize<T>(File.ReadAllText(PathOf(key)), options);
	}

	public static void Save<T>(T obj, string key) {
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(PathOf(key), JsonSerializer.Serialize(obj, options));
	}

	public static void Delete(string key) { File.Delete(PathOf(key)); }
}
