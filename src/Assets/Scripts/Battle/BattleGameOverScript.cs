/*
 * Runs the game-over window: it stores run records when the window opens, lets the player choose a
 * menu entry by touch or keys, and leaves the battle scene through fade coroutines. The window
 * sprite is a lazily found static, so Open, Close and isOpen work before this component's Start
 * runs. ShowRewardedAd and HandleShowResult offer a continue: the player is reset first, then a
 * new map is made or the game returns to camp depending on the ad result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GUIAnimatorNS;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class BattleGameOverScript : MonoBehaviour
{ 
	private static bsSprite windowObject = null;

	private int selectIndex;
	private bsSprite selectSprite = new bsSprite();
	private bsFontSprite[] menuText = new bsFontSprite[2];
    //　自分のアプリのID
    public string androidAppId;
    public string iosAppId;

	/// <summary>
	/// Looks up the window object again whenever the cached sprite or its GameObject is missing,
	/// for example after a scene reload.
	/// </summary>
	public static bsSprite WindowObject {
		get{
			if(windowObject == null || windowObject.gameObject == null) {
				windowObject = new bsSprite();
				windowObject.gameObject = bsWindow.FindGuiObject("GameOverWindow/Window");
			}
			return windowObject;
		}
	}
	
	public static void init()
	{
		if(windowObject == null || windowObject.gameObject == null) {
			windowObject = new bsSprite();
			windowObject.gameObject = bsWindow.FindGuiObject("GameOverWindow/Window");
		}

	}

	public static bool isOpen {
		get{
			return WindowObject.ActiveObject;
		}
	}
	
	public int SelectIndex {
		get{
			return selectIndex;
		}
		// Wraps around the menu: with two entries, -1 becomes 1 and 2 becomes 0. The cursor sprite
		// then moves to x 30 at the selected entry's y.
		set{
			selectIndex = value;
			if(selectIndex < 0) {
				selectIndex = menuText.Length - 1;
			} else if(selectIndex >= menuText.Length) {
				selectIndex = 0;
			}
			selectSprite.xy = new Vector2(30, menuText[selectIndex].y);
		}
	}
	
	/// <summary>
	/// Kill count and survival turns are saved only when they beat the stored best, but the coin
	/// count is always overwritten with the run's value.
	/// </summary>
	public static void Open()
	{
		//ゲームオーバー時実績更新
        if (UserData.EnemyKillCount < BattlePlayerScript.player.EnemyKillCount )
        {
            UserData.EnemyKillCount = BattlePlayerScript.player.EnemyKillCount;
        }

        if (UserData.SurvivalTurn < BattlePlayerScript.player.BattleTurnCount)
        {
            UserData.SurvivalTurn = BattlePlayerScript.player.BattleTurnCount;
        }
        UserData.CoinCount = BattlePlayerScript.player.CoinCount;

		WindowObject.ActiveObject = true;
	}
	
	public static void Close()
	{
		WindowObject.ActiveObject = false;
	}
	
	///////////////
	
	void Start()
	{
		selectSprite.gameObject = WindowObject.Find("Select");
		
		for(int i = 0; i < menuText.Length; i++) {
			menuText[i] = new bsFontSprite();
			menuText[i].gameObject = base.gameObject.transform.Find("Window/Menu" + i).gameObject;
		}
		
		SelectIndex = 0;
		Close();
	}
	
	/// <summary>
	/// Touch and arrow keys only move the selection and show its hint text. ButtonA carries out the
	/// selected entry.
	/// </summary>
	void Update()
	{
		if(isOpen == false)
			return;
			
		for(int i = 0; i < menuText.Length; i++) {
			if(bsTouch.GetTouchObject(menuText[i].gameObject) == bsTouchStatus.End) {
				SelectIndex = i;
				showMainText(SelectIndex);
			}
		}
		
		if(BattleKey.GetKeyStatus(BattleKeyType.Up) == bsTouchStatus.End) {
			SelectIndex--;
			showMainText(SelectIndex);
		} 
		if(BattleKey.GetKeyStatus(BattleKeyType.Down) == bsTouchStatus.End) {
			SelectIndex++;
			showMainText(SelectIndex);
		}
		
		if(BattleKey.GetKeyStatus(BattleKeyType.ButtonA) == bsTouchStatus.End) {
			switch(SelectIndex) {
				case 0://キャンプへ
					SingletonMonoBehaviour<AdMob>.Instance.showInterstitial();
					StartCoroutine(SceneFadeToCamp());
					break;
				case 1://タイトルへ
					SingletonMonoBehaviour<AdMob>.Instance.showInterstitial();
					StartCoroutine(SceneFadeToTitle());
					break;
				case 2:
	                openReviewPage();
					break;
				default:
					break;
			}
		}
	}
    /// <summary>
    /// Clears the SHOWED_ADS preference, waits one second, starts the screen fade and loads the
    /// scene 0.7 seconds later. SceneFadeToCamp follows the same timing.
    /// </summary>
    private IEnumerator SceneFadeToTitle() 
    {
        PlayerPrefs.SetInt("SHOWED_ADS", 0);
        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade();
        yield return new WaitForSeconds(0.7f);
        bsGame.LoadScene("title2");
    }
    private IEnumerator SceneFadeToCamp() 
    {
        PlayerPrefs.SetInt("SHOWED_ADS", 0);
        yield return new WaitForSeconds(1f);
        SingletonMonoBehaviour<ScreenFader>.Instance.StartFade();
        yield return new WaitForSeconds(0.7f);
        bsGame.LoadScene("camp_new");
    }

    private void doContinue()
    {
        BattleMap.CreateMap(1, 1, 1, false);
    }

    /// <summary>
    /// The player reset happens here, before any ad is shown, so it takes effect whatever the ad
    /// result.
    /// </summary>
    private void doPreContinue()
    {
        Close();
        UserData.PlayCount++;
        if( BattlePlayerScript.player.FloorCount > 1 )
        {
            BattlePlayerScript.player.FloorCount--;                         //  ５の階段を踏むと６にいくので
        }

        PlayerPrefs.SetInt("IS_CONTINUED", 1);            //続けてあそんだフラグ
        BattleMainScript.TextWindow.InitText();
        BattlePlayerScript.player.doContinue();             //スキル回数を初期化し、ＨＰを回復する


    }

    /// <summary>
    /// If the rewarded zone is not ready, the continue goes ahead at once with no ad.
    /// </summary>
    public void ShowRewardedAd()
    {
        doPreContinue();
        if (Advertisement.IsReady("rewardedVideoZone"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideoZone", options);

        }else
        {

            doContinue();
        }
    }

    /// <summary>
    /// A finished or failed ad both lead to the continue; a skipped ad, or any other result,
    /// returns to camp.
    /// </summary>
    private void HandleShowResult( ShowResult result )
    {
        switch( result )
        {
            case ShowResult.Finished:
                Debug.Log( "The ad was successfully shown." );
                doContinue();
                break;
            case ShowResult.Skipped:
                Debug.Log( "The ad was skipped before reaching the end." );
                StartCoroutine( SceneFadeToCamp() );
                break;
            case ShowResult.Failed:
                Debug.LogError( "The ad failed to be shown." );
                doContinue();
                break;
            default:
                StartCoroutine( SceneFadeToCamp() );
                break;
        }
    }
    
	private void showMainText(int index)
	{
		// Entry 0 also calls NextText before its message. Other indices show no text.
		if(index == 0) {
			BattleMainScript.TextWindow.InitText();
			BattleMainScript.TextWindow.NextText();
			BattleMainScript.TextWindow.SetText("お城に戻ります。");
		} else if(index == 1) {
			BattleMainScript.TextWindow.InitText();
			BattleMainScript.TextWindow.SetText("タイトル画面に戻ります。");
		}

	}
    private void openReviewPage()
    {
        // Google Playのストア
        string url = string.Format("market://details?id={0}", androidAppId);
        // Opens the store page for androidAppId. The first call ever also grants 30 coins,
        // remembered in the USER_REVIEWED preference.
        Application.OpenURL(url);
        int reviewCheck = PlayerPrefs.GetInt("USER_REVIEWED", 0);
        if( reviewCheck == 0 )
        {
            PlayerPrefs.SetInt("USER_REVIEWED", 1);
            UserData.CoinCount += 30;
        }
        
    }
}
