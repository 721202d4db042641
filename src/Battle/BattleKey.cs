/*
 * Resolves battle key sprites and touch states under the GUI object of the current key layout,
 * creating each sprite on first lookup. Setting KeyType hides the old layout, shows the new one
 * and clears the cache so later lookups bind to the new layout.
 */
using UnityEngine;

public enum BattleKeyType {
	Center, Up, Down, Right, Left, ButtonA, ButtonB, ButtonC, ButtonD, Select, SoundOn, SoundOff
}

// キー配置（BattleKey.KeyType の値）
public static class BattleKeyType_Type {
	public const int RightKey = 0;
	public const int LeftKey = 1;
}

/* バトル用キークラス(暫定) */
public static class BattleKey {
	private static int keyType = 0;
	public static int KeyType {
		get { return keyType; }
		set {
			bsWindow.FindGuiObject("ButtomStatus/Key" + keyType).SetActive(false);
			keyType = value;
			bsWindow.FindGuiObject("ButtomStatus/Key" + keyType).SetActive(true);
			Init();
		}
	}

	/// <summary>
	/// Indexed by BattleKeyType value; the 12 slots match the enum's 12 members, and null means not
	/// yet looked up.
	/// </summary>
	private static bsSprite[] key = new bsSprite[12];
	public static bsTouchStatus GetKeyStatus (BattleKeyType type) {
		if(key[(int) type] == null) {
			key[(int) type] = new bsSprite();
			key[(int) type].gameObject = bsWindow.FindGuiObject("ButtomStatus/Key" + keyType + "/" + type);
		}
		return bsTouch.GetTouchObject(key[(int) type].gameObject);
	}
	
	public static bsSpriteScript GetSprite (BattleKeyType type) {
		if(key[(int) type] == null) {
			key[(int) type] = new bsSprite();
			key[(int) type].gameObject = bsWindow.FindGuiObject("ButtomStatus/Key" + keyType + "/" + type);
		}
		return key[(int) type].SpriteScript;
	}
	
	public static void Init () {
		key = new bsSprite[12];
	}
}
