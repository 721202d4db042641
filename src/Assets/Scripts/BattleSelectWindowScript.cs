/*
 * Drives the in-battle pause menu: a four-entry list whose cursor moves by touch or by the Up/Down
 * keys, with ButtonA running the chosen entry (close, open the store page, switch controller, show
 * the leaderboard). The window's open state is the active flag of one shared static bsSprite. That
 * lets the static Open and Close be called from elsewhere while this instance's Update polls
 * isOpen each frame. Start wires up the sprites, fills the score and job panels, then closes the
 * window. While the window is closed, Update only clears isShowedScore, so the score panel is
 * rebuilt once each time the window reopens.
 */
using UnityEngine;

public class BattleSelectWindowScript : MonoBehaviour {

	private static bsSprite windowObject = null;
	private bool isShowedScore;
    public string androidAppId;
    public string iosAppId;


	public static bsSprite WindowObject{
		get { 
			// Re-resolves the window when the cache is empty or its GameObject is gone; Unity's ==
			// reports a destroyed object as null, so a cache left from an unloaded scene gets
			// replaced.
			if(windowObject == null || windowObject.gameObject == null){
				windowObject = new bsSprite ();
				windowObject.gameObject = bsWindow.FindGuiObject("SelectWindow/Window");
			}
			return windowObject;
		}
	}

	public static bool isOpen {
		get{ 
			return WindowObject.ActiveObject;
		}
	}

	private int selectIndex;
	private bsSprite selectSprite = new bsSprite();
	private bsFontSprite[] menuText = new bsFontSprite[4];

	public int SelectIndex{
		get{ return selectIndex; }
		// Wraps around the four entries: -1 becomes 3 and 4 becomes 0, so Up on the first entry
		// jumps to the last. The cursor sprite then moves to x 30 at the chosen text's y.
		set{ 
			selectIndex = value;
			if(selectIndex < 0){
				selectIndex = menuText.Length -1;
			}else if (selectIndex >= menuText.Length){
				selectIndex = 0;
			}
			selectSprite.xy = new Vector2(30,menuText[selectIndex].y);
		}
	}

	public static void Open(){
		WindowObject.ActiveObject = true;
		BattleMainScript.TextWindow.InitText ();
	}

	public static void Close(){
		WindowObject.ActiveObject = false;
	}

	void Start () {
		selectSprite.gameObject = WindowObject.Find ("Select");
		for(int i=0;i<menuText.Length;i++){
			menuText[i] = new bsFontSprite();
			menuText[i].gameObject = gameObject.transform.Find ("Window/Menu" + i).gameObject;
		}
		// Going through the property rather than the field also places the cursor on entry 0.
		// Close runs last, so the window starts hidden with its panels already filled.
		SelectIndex = 0;
		showScore ();
		showJobStatus ();
		isShowedScore = false;
		Close ();
	}

	// Update is called once per frame
	void Update () {
	
		if(!isOpen){
			isShowedScore = false;
			return;
		}
		if(!isShowedScore){
			showScore ();
			isShowedScore = true;
		}
		for(int i=0;i<menuText.Length;i++){
			// A tap only moves the cursor; unlike the keys, it does not update the hint text.
			if(bsTouch.GetTouchObject (menuText[i].gameObject) == bsTouchStatus.End){
				SelectIndex = i;
			}
		}
		if (BattleKey.GetKeyStatus (BattleKeyType.Up) == bsTouchStatus.End) {
			SelectIndex--;
            setMessage(SelectIndex);
		}
		if (BattleKey.GetKeyStatus (BattleKeyType.Down) == bsTouchStatus.End) {
			SelectIndex++;
            setMessage(SelectIndex);
		}
		// Only ButtonA acts on the current index; touching an entry by itself runs nothing.
		if (BattleKey.GetKeyStatus (BattleKeyType.ButtonA) == bsTouchStatus.End) {
			switch(SelectIndex){
				case 0:
					Close ();
					break;
                    case 1:
                    //review
          
                    openReviewPage();
                
                    break;
                case 2:
                    //リモコン
                    GameObject.Find("Keycontrol").GetComponent<Keymanager>().Changekey();

                    break;
                case 3:
                    //ランキング
                    Social.ShowLeaderboardUI();

                    break;
			}
		}
	}

    public void showScore () {

        gameObject.transform.Find ("Window/ScoreWindow/MaxFloorText").GetComponent<bsFontSpriteScript> ().text = UserData.SurvivalTurn.ToString() + "ターン";
        gameObject.transform.Find ("Window/ScoreWindow/PlayCountText").GetComponent<bsFontSpriteScript> ().text = UserData.PlayCount.ToString ();
        gameObject.transform.Find ("Window/ScoreWindow/JobChangeCountText").GetComponent<bsFontSpriteScript> ().text = UserData.JobChangeCount.ToString ();
        gameObject.transform.Find ("Window/ScoreWindow/ClearCountText").GetComponent<bsFontSpriteScript> ().text = UserData.ClearCount.ToString ();
        gameObject.transform.Find ("Window/ScoreWindow/MinClearTurnText").GetComponent<bsFontSpriteScript> ().text = UserData.MinTurn.ToString() + "ターン";
        gameObject.transform.Find ("Window/ScoreWindow/MonsterCountText").GetComponent<bsFontSpriteScript> ().text = UserData.EnemyKillCount.ToString () + "体";

    }

    private void showJobStatus() {

		// Job is 1-based: job 1 reads index 0 of each ConstUtil table. This panel is filled only
		// in Start, so it is not refreshed when the window is reopened.
		gameObject.transform.Find ("Window/JobWindow/Job").GetComponent<bsFontSpriteScript> ().text = ConstUtil.JobName[BattlePlayerScript.player.Job-1];
		gameObject.transform.Find ("Window/JobWindow/level").GetComponent<bsFontSpriteScript> ().text = ConstUtil.MaxLv[BattlePlayerScript.player.Job-1];
		gameObject.transform.Find ("Window/JobWindow/tairyoku").GetComponent<bsFontSpriteScript> ().text = ConstUtil.HPStar[BattlePlayerScript.player.Job-1];
		gameObject.transform.Find ("Window/JobWindow/maryoku").GetComponent<bsFontSpriteScript> ().text = ConstUtil.SPStar[BattlePlayerScript.player.Job-1];
		gameObject.transform.Find ("Window/JobWindow/seityou").GetComponent<bsFontSpriteScript> ().text = ConstUtil.GrowStar[BattlePlayerScript.player.Job-1];
	}

	private void setMessage(int index){

		switch (index) {
		case 0:
			BattleMainScript.TextWindow.InitText ();
			BattleMainScript.TextWindow.SetText("ゲームに戻る");
			break;
		case 2:
			BattleMainScript.TextWindow.InitText();
			BattleMainScript.TextWindow.SetText("コントローラーを切り変える");
			break;
		case 1 :
			BattleMainScript.TextWindow.InitText ();
			BattleMainScript.TextWindow.SetText("ランキングを確認できます");
			break;
		default:
			BattleMainScript.TextWindow.InitText();
			break;
			
		}
	
	}

    //ReviewPage表示部分
    private void openReviewPage()
    {
        string url = string.Format("market://details?id={0}", androidAppId);
        Application.OpenURL(url);

        //レビューするとコインのプレゼント
        int reviewed = PlayerPrefs.GetInt("USER_REVIEWED", 0);
        if (reviewed == 0)
        {
            PlayerPrefs.SetInt("USER_REVIEWED", 1);
            BattlePlayerScript.player.CoinCount += 20;
            UserData.CoinCount = BattlePlayerScript.player.CoinCount;
        }

        
    }
}
