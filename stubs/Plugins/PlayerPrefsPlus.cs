// Stand-in for PlayerPrefsPlus (outside asset): a bool kept in PlayerPrefs as 1 or 0.
using UnityEngine;

public static class PlayerPrefsPlus {

	public static void SetBool(string key, bool value) { PlayerPrefs.SetInt(key, value ? 1 : 0); }
}
