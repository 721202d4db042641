/*
 * Each frame, grows or shrinks the light sprite toward BattleMap.LightWidth in steps of 20, hides
 * the dark overlay while that width is negative, and keeps the sprite 40 units below the player.
 */
using UnityEngine;

public class BattleLightScript : MonoBehaviour {
	private int lightSize = 0;
	private bsSprite sprite = new bsSprite();
	
	void Start () {
		sprite.gameObject = gameObject;
	}
	
	void LateUpdate () {
		if(BattleMap.LightWidth < 0) {
			bsWindow.MainCamera.Find("DarkSprite").SetActive(false);
			lightSize = 0;
			sprite.SetSize(0);
			return;
		}
		
		if(lightSize < BattleMap.LightWidth) {
			bsWindow.MainCamera.Find("DarkSprite").SetActive(true);
			lightSize += 20;
			// Clamp so the last step lands exactly on the target instead of overshooting.
			if(lightSize > BattleMap.LightWidth) {
				lightSize = BattleMap.LightWidth;
			}

			// Side scales linearly with lightSize: 50 gives 80, 100 gives 160.
			int width = (int) (80f * (lightSize/50.0f));
			sprite.SetSize(width, width);
		}
		else if(lightSize > BattleMap.LightWidth) {
			bsWindow.MainCamera.Find("DarkSprite").SetActive(true);
			lightSize -= 20;
			if(lightSize < BattleMap.LightWidth) {
				lightSize = BattleMap.LightWidth;
			}

			int width = (int) (80f * (lightSize/50.0f));
			sprite.SetSize(width, width);
		}
		
		sprite.xy = BattlePlayerScript.player.CharacterObject.xy - new Vector2(0, 40);
	}
}
