/*
 * Shows the logo screen. Start signs in to Google Play Games, jumps straight to the battle scene
 * when a battle save exists, and plays the logo sound. Update then fades the screen sprite in and
 * moves to the title scene, timing both by counted frames, not seconds.
 */
using UnityEngine;
using System;


using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

//GPG UI
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.UI;


public class LogoMainScript : MonoBehaviour {

	private int frameCount;
	private bsSprite screenSprite = new bsSprite();
	private bsSound sound = new bsSound();
	private static System.Action<bool> tp;

	// Use this for initialization
	void Start () {

		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.Build();
		PlayGamesPlatform.InitializeInstance(config);
		// recommended for debugging:
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate the Google Play Games platform
		PlayGamesPlatform.Activate();

		// The callback logs the same message whatever the value of success.
		Social.localUser.Authenticate ((bool success) => {
			UnityEngine.Debug.Log ("GPG Login Success!");
		});
		// A stored battle save skips the logo and title, and resumes the battle scene directly.
		if(ES2.Exists("battleSave")){
			bsGame.LoadScene("Scene_Battle");
		}
		// 全ての環境で60FPSを実現する
		Application.targetFrameRate = 60;

		screenSprite.gameObject = bsWindow.FindGuiObject ("ScreenSprite");

		sound.gameObject = bsWindow.FindObject ("Sound");
		sound.Mute = UserData.Sound;
		sound.GetSound ("LogoCall").Play ();
	}

	private static void ProcessAuthentication(bool success){
		if (success) {

		}else{
			UnityEngine.Debug.Log("Failed to authenticate");
		}
			
	}
	

	// Update is called once per frame
	void Update () {

	
		// Timing rests on the 60 FPS target set in Start, so each 30-frame stage lasts about half
		// a second.
		frameCount++;
		if(frameCount >= 30){

			// Alpha rises linearly from 0 at frame 30: frame 45 gives 15/30 = 0.5, and frame 60
			// gives 1.
			screenSprite.color = new Color(1,1,1,(frameCount-30)/30f);

		}
		// This check runs again on every later frame until the scene change takes effect.
		if(frameCount >= 60){
			
			bsGame.LoadScene("title2");
		}
	}
}
