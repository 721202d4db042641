using UnityEngine;

public enum BattleKeyType {
	Center, Up, Down, Right, Left, ButtonA, ButtonB, ButtonC, ButtonD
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

	private static bsSprite[] key = new bsSprite[9];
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
		key = new bsSprite[9];
	}
}
