/*
 * Spawns a message prefab, shows its text, holds it still for 15 frames, then slides it left and
 * destroys it at frame 30.
 */
using UnityEngine;

public class BattleMessageScript : MonoBehaviour {
	int frameCount;
	string msg = string.Empty;
	bsFontSprite textSprite = new bsFontSprite();

	public static void CreateMessage(string str){
		BattleMessageScript script = bsWindow.CreatePrefab(bsWindow.gui, "Battle/Prefab/Message", "msg").GetComponent<BattleMessageScript>();
		script.msg = str;
	}

	void Awake(){
	}

	void Start () {
		textSprite.gameObject = gameObject;
		textSprite.text = msg;
	}
	
	void Update () {
		frameCount++;
		if(frameCount >= 15){
			// The step grows with the square of the frames past 15: frame 16 moves 1, and frame 20
			// moves 25.
			textSprite.x -= (frameCount - 15) * (frameCount - 15);
			if(frameCount >= 30){
				GameObject.Destroy(gameObject);
			}
		}
	}
}
