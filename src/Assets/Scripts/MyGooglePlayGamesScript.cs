/*
 * Wraps Unity's Social API for leaderboards: SetScore reports a score to the leaderboard with the
 * given id, and ShowScore opens the leaderboard UI.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using Social = UnityEngine.Social;
using SocialPlatforms = UnityEngine.SocialPlatforms;


public class MyGooglePlayGamesScript : MonoBehaviour {
	

	private static System.Action<bool> tn;

	void Start () {
	}
	
	public void SignIn(){
		
	}
	public void SetScore(int score,string id){
		
		Social.ReportScore (score,id, (bool success) => {
			if (success) {
				return;
			}
		});
	}
	public void ShowScore(){
		
		Social.ShowLeaderboardUI ();
		// GameObject.Find returns null when there is no object named Debug, so this line then
		// throws.
		GameObject.Find ("Debug").GetComponent<Text> ().text = Social.localUser.userName;
		
	}
	
}
