/*
 * Lazily finds and caches the T already in the scene; if none is found, it logs an error and
 * returns null.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	// シーンに置かれた T を探して返す（生成はしない）
	public static T Instance {
		get {
			if (instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null) {
					Debug.LogError(typeof(T) + " is nothing");
				}
			}
			return instance;
		}
	}
}
