/*
 * Sets up and runs the battle scene, exposing the text window, sound, animation, frame count, save
 * data and game over and clear flags as shared statics. Awake loads the enemy, item and skill
 * tables and loads the battle save if one exists. It then sets BattleMap's hard and siren flags
 * from the saved game mode, builds the first map from these, and resets the counters and flags.
 * Start requests an ad banner and starts the music. After a clear, Update waits for the text and
 * the clear sound to finish and for a screen touch, records the turn count and fades to the ending
 * scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BattleMainScript : MonoBehaviour {
	/* 処理用プロパティ */
	public static bool isDataFromSave = false;
	private static int frameCount = 0;
	private static bsTextWindow textWindow = new bsTextWindow();
	private static bsSound sound = new bsSound();
	private static bsAnimation anime = new bsAnimation();
	public static BattleSaveData battleSave;
	public static int FrameCount {
		get { return frameCount; }
	}
	
	public static bsTextWindow TextWindow {
		get { return textWindow; }
	}
	
	public static bsSound Sound {
		get { return sound; }
	}

	public static bsAnimation Anime {
		get { return anime; }
	}
	
	public static bool GameOver {
		get { return gameOver; }
		// Setting true outside siren mode plays the game-over sound and opens the game-over
		// screen, but only when IS_CONTINUED is 0. The false assigned in Awake is just stored.
		set { 
			gameOver = value;

			if(GameOver && !BattleMap.isSiren) {
				int isContinue = PlayerPrefs.GetInt("IS_CONTINUED");
				if(isContinue == 0) {
					Sound.GetSound("bgm").Stop();
					Sound.GetSound("GameOver").Play();
					BattleGameOverScript.Open();
				}
			}
		}
	}
	
	public static bool isGameClear {
		get { return gameClear; }
		// Setting true stops the BGM and plays the clear sound.
		set {
			gameClear = value;
			if(gameClear) {
				Sound.GetSound("bgm").Stop();
				Sound.GetSound("GameClear").Play();
			}
		}
	}
	private static bool gameOver = false;
	private static bool gameClear = false;
	
	//--- マップ情報 ---
	private static int areaID = 1;
	
	private GameObject bannerObject;
	
	void Awake () {
		textWindow.gameObject = bsWindow.FindGuiObject("ButtomStatus/TextWindow");
		textWindow.setAlpha (0.75f);
		sound.gameObject = bsWindow.FindObject("Sound");

		BattleEnemyData.LoadEnemyData();
		BattleItemData.LoadItemData();
		BattleSkillData.LoadSkillData();
		
		BattleKey.Init();

		/* ライト初期化 */
		BattleMap.EternalLightWidth = 0;
		
		//セーブデータを持っているか
		bool hasSaveData = false;
		// Either branch leaves battleSave non-null for the rest of the scene.
		if(ES2.Exists("battleSave")){
			Debug.Log("！セーブデータをロードします");
			hasSaveData = true;
			isDataFromSave = true;
			battleSave = ES2.Load<BattleSaveData>("battleSave");
		}else{
			battleSave = new BattleSaveData();
		}
		
		//難易度
		int lastDifficulty = PlayerPrefs.GetInt("KEY_GAME_MODE", 0);
		if(lastDifficulty == ConstUtil.GAME_HARD) {
			BattleMap.isHard = true;
		}
		else {
			BattleMap.isHard = false;
		}
		
		//サイレン
		int mode = PlayerPrefs.GetInt("KEY_GAME_MODE", 0);
		if(mode == ConstUtil.GAME_MUGEN) {
			BattleMap.isSiren = true;
		}
		else {
			BattleMap.isSiren = false;
		}
		
		// Siren mode passes 11 instead of 1 as the second map argument, whether the map is built
		// fresh or from the save.
		if(!BattleMap.isSiren) {
			if(!hasSaveData){
				BattleMap.CreateMap(1, 1, 1, true);
			}else{
				isDataFromSave = true;
				BattleMap.CreateMapFromSave(1, 1, 1, true);
			}
		}
		else {
			if(!hasSaveData){
				BattleMap.CreateMap(1, 11, 1, true);
			}else{
				BattleMap.CreateMapFromSave(1, 11, 1, true);
			}
		}
		
		frameCount = 0;
		GameOver = false;
		isGameClear = false;
	}
	
	void Start () {
		SingletonMonoBehaviour<AdMob>.Instance.RequestBanner();
		
		Sound.Mute = UserData.Sound;
		// The BGM plays only when sound is not muted, and in siren mode its clip is first swapped
		// for the bgm_siren clip.
		if(!Sound.Mute) {
			if(BattleMap.isSiren) {
				Sound.GetSound("bgm").Stop();
				Sound.GetSound("bgm").clip = Sound.GetSound("bgm_siren").clip;
			}
			Sound.GetSound("bgm").Play();
		}

		UserData.PlayCount++;
		textWindow.setAlpha (0.75f);
	}

	/// <summary>
	/// Maps Difficulty 0, 1 or 2 to a leaderboard key, and any other value gives null.
	/// </summary>
	private string ScoreId {
		get {
			string ret = null;
			switch(BattlePlayerScript.Difficulty) {
				case 0:   ret = "LEADERBOARD_ID_NORMAL";   break;
				case 1:   ret = "LEADERBOARD_ID_EXPERT";   break;
				case 2:   ret = "LEADERBOARD_ID_HARD";     break;
			}
			return ret;
		}
	}

	void Update () {
		frameCount ++;
		
		if(textWindow.isTextDrawAll && isGameClear) {
			if(!Sound.GetSound("GameClear").isPlaying) {
				if(bsTouch.GetRectStatus(new Rect(0, 0, bsWindow.width, bsWindow.height)) == bsTouchStatus.End) {

					// The turn count is stored when no record exists or when it is equal to or
					// lower than the record, so fewer turns counts as better.
					if(!PlayerPrefs.HasKey(ScoreId) || PlayerPrefs.GetInt(ScoreId) >= BattlePlayerScript.player.BattleTurnCount) {
						PlayerPrefs.SetInt(ScoreId, BattlePlayerScript.player.BattleTurnCount);
					}
					
					PlayerPrefs.SetInt("NORMAL_CLEAR", 1);
					StartCoroutine(sceneClear());
				}
			}
		}
	}

	/// <summary>
	/// Starts the screen fade, waits 0.7 seconds, then loads the ending scene.
	/// </summary>
	IEnumerator sceneClear() {
		ScreenFader.Instance.StartFade(); 
		yield return new WaitForSeconds(0.7f);
		bsGame.LoadScene("ending");
	}

	void OnDestroy() {
		if(SingletonMonoBehaviour<AdMob>.Instance != null){
			SingletonMonoBehaviour<AdMob>.Instance.destroy();
		}
	}
	
	private void removeAdBanner() {
		if (bannerObject != null) {
			Destroy(bannerObject);
			bannerObject = null;
		}
	}
	
	private void reloadSceneBattleLocal(){
		removeAdBanner();
		// Invoke finds reloadScene by its name string, so renaming that method would stop the
		// reload.
		Invoke("reloadScene", 1.0f);
	}
	
	/// <summary>
	/// Looks up the object named "MainScript" and reloads through its BattleMainScript instance,
	/// one second later.
	/// </summary>
	public static void reloadSceneBattle() {
		GameObject mainScript = GameObject.Find("MainScript");
		BattleMainScript battleMainScript = mainScript.GetComponent<BattleMainScript>();
		battleMainScript.reloadSceneBattleLocal();
	}
	
	private void reloadScene() {
		bsGame.LoadScene("Scene_Battle");
	}
	
	private void showAdBanner() {
	}
}
