/*
 * Runs the title scene as a small state machine keyed by mode; SCREEN_MODE starts at TITLE, so a
 * fresh instance begins on the title screen. Each frame, Update polls the buttons of the current
 * screen only. Title buttons open difficulty select, help, the shop or the leaderboard. Difficulty
 * buttons store a level and load the game scene. Shop buttons select and buy items through
 * MyStoreKitScript. Screens switch by toggling the GameObjects in the Title, Difficulty and Shop
 * lists, and the OnStore methods write the shop's result messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class TitleMainScript : MonoBehaviour {

	[SerializeField]
	private GameObject RankingButton;

	[SerializeField]
	private List<GameObject> Title;
	[SerializeField]
	private List<GameObject> Difficulty;
	[SerializeField]
	private List<GameObject> Shop;

	[SerializeField]
	private MyStoreKitScript Store;
	[SerializeField]
	private GameObject selectIcon;
	[SerializeField]
	private string[] itemDetale1 = new string[4];
	[SerializeField]
	private string[] itemDetale2 = new string[4];
	[SerializeField]
	private Vector3[] selectIconPositions = new Vector3[4];

	/// <summary>
	/// Write-only shorthand for moving the shop cursor; Vector3.zero is its parked position
	/// whenever no item is selected.
	/// </summary>
	private Vector3 selectIconPosition{
		set { selectIcon.transform.position = value; }
	}
	
	private TitleStoreScript itemManager;
	private int mode;
	public bool shopHideFlag;
	public bool rankingHideFlag;
	private bool helpFlg;
	public bool debugFlag;
	/// <summary>
	/// Ownership flags, copied from itemManager only when a purchase is attempted.
	/// </summary>
	private bool[] ItemBought = new bool[4];
	private bsSound sound = new bsSound ();

	[SerializeField]
	private TextMesh[] shopText = new TextMesh[2];
	/// <summary>
	/// Selection state for the two-tap shop: at most one entry is true, marking the item whose
	/// description is on screen.
	/// </summary>
	private bool[] itemFlg = new bool[4];
	
	private enum SCREEN_MODE{
		TITLE,
		HELP,
		SELECT_MODE,
		SHOP,
	}
	
	void Start () {

		GameObject storeManager = GameObject.Find ("TitleStore");
		if (storeManager != null) {
			itemManager = storeManager.GetComponent<TitleStoreScript> ();
		}

		sound.gameObject = bsWindow.FindObject("Sound");
		sound.Mute = UserData.Sound;
		sound.GetSound ("Bgm").Play ();

		// Hard stays grey with its collider off until the normal-clear key is set in PlayerPrefs;
		// this relies on the hard button being element 3 of Difficulty.
		if (PlayerPrefs.GetInt (ConstUtil.KEY_NORMAL_CLEAR) == 0) {
			GameObject hardButton = Difficulty [3];
			hardButton.GetComponent<TextMesh>().color = Color.gray;
			hardButton.GetComponent<BoxCollider2D>().enabled = false;
		}
		selectIconPosition = Vector3.zero;
		for (int i = 0; i < 4; i++)
			itemFlg [i] = false;
		initScreen ();
	}

	void Update () {

		switch (mode) {
		case (int)SCREEN_MODE.TITLE:
			if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Start"))==bsTouchStatus.End){
				foreach(GameObject o in Title){
					o.SetActive(false);
				}
				foreach(GameObject o in Difficulty){
					o.SetActive(true);
				}
				mode = (int)SCREEN_MODE.SELECT_MODE;
			}
			if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Runking"))==bsTouchStatus.End)
            {
                //ランキング
                GameObject.Find ("ScoreManager").GetComponent<MyGooglePlayGamesScript>().ShowScore();
			}
			if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Help"))==bsTouchStatus.End){
				mode = (int)SCREEN_MODE.HELP;
				bsWindow.FindGuiObject("Help1").SetActive(true);
			}
			if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Shop"))==bsTouchStatus.End){
				foreach(GameObject o in Title){
					o.SetActive(false);
				}
				foreach(GameObject o in Shop){
					o.SetActive(true);
				}
				selectIcon.SetActive (true);
				shopText [0].text = "いらっしゃい。なににするかい？";
				mode = (int)SCREEN_MODE.SHOP;
			}
			break;
		case (int)SCREEN_MODE.HELP:
			// Any touch on the full screen advances help: the first shows page 2, the second hides
			// it and returns to the title, with helpFlg tracking which page is showing.
			if(bsTouch.GetRectStatus(new Rect(0,0,bsWindow.width,bsWindow.height))==bsTouchStatus.End){
				if(helpFlg){
					bsWindow.FindGuiObject("Help2").SetActive(false);
					helpFlg = false;
					mode = (int)SCREEN_MODE.TITLE;
				}else{
					bsWindow.FindGuiObject("Help1").SetActive(false);
					bsWindow.FindGuiObject("Help2").SetActive(true);
					helpFlg = true;
				}
			}
			break;
		case (int)SCREEN_MODE.SELECT_MODE:
			if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Easy"))==bsTouchStatus.End){
				// The next scene reads the difficulty from the PlayerPrefs key difficulty: 0 easy,
				// 1 normal, 2 hard.
				PlayerPrefs.SetInt("difficulty",0);
				bsGame.LoadScene("Scene_GameStart");
			}
			else if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Nomal"))==bsTouchStatus.End){
				PlayerPrefs.SetInt("difficulty",1);
				bsGame.LoadScene("Scene_GameStart");
			}
			else if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Hard"))==bsTouchStatus.End){
				PlayerPrefs.SetInt("difficulty",2);
				bsGame.LoadScene("Scene_GameStart");
			}
			else if(bsTouch.GetTouchObject(bsWindow.FindGuiObject("Button_Back"))==bsTouchStatus.End){
				foreach(GameObject o in Difficulty){
					o.SetActive(false);
				}
				foreach(GameObject o in Title){
					bool flag = true;
					// Title buttons come back under the same hide flags that initScreen applies,
					// so a hidden shop or ranking button stays hidden after returning.
					if(shopHideFlag&&o.gameObject.name == "Button_Shop"){
						flag = false;
					}
					if(rankingHideFlag&&o.gameObject.name == "Button_Runking"){
						flag = false;
					}
					o.SetActive(flag);
				}
				mode = (int)SCREEN_MODE.TITLE;
			}
			break;
		case (int)SCREEN_MODE.SHOP:

			for (int i = 0; i < 4; i++) {
				if (bsTouch.GetTouchObject (bsWindow.FindGuiObject ("Shop_Item" + (i + 1).ToString ())) == bsTouchStatus.End) {
						// A first tap only selects an item; a second tap on the already selected
						// item buys it. Example: tapping item 2 twice first shows its two
						// description lines, then calls Store.Store(1) unless IsKabuto reports it
						// owned.
						if (itemFlg [i]) {
						ItemBought [0] = itemManager.IsDeleteNend;
						ItemBought [1] = itemManager.IsKabuto;
						ItemBought [2] = itemManager.IsYoroi;
						ItemBought [3] = itemManager.IsTate;

						if (ItemBought [i]) {
							shopText [0].text = "すでにもっているぞ！";
							shopText [1].text = string.Empty;
						} else {
							Store.Store (i);
						}
					} else {
						for (int j = 0; j < 4; j++) {
							itemFlg [j] = false;
						}
						itemFlg [i] = true;
						selectIconPosition = selectIconPositions [i];
						print ("Store:" + (i + 1).ToString ());
						shopText [0].text = itemDetale1 [i];
						shopText [1].text = itemDetale2 [i];
					}
				}
			}
			// Restore clears the selection, so the next item tap starts a fresh two-tap sequence.
			if (bsTouch.GetTouchObject (bsWindow.FindGuiObject ("Shop_Restore")) == bsTouchStatus.End) {
				Store.ReStore ();
				print ("Restore");

                selectIconPosition = Vector3.zero;
				for (int i = 0; i < 4; i++)
					itemFlg [i] = false;
			}
			if (bsTouch.GetTouchObject (bsWindow.FindGuiObject ("Shop_Back")) == bsTouchStatus.End) {
				selectIconPosition = Vector3.zero;
				for (int i = 0; i < 4; i++)
					itemFlg [i] = false;
					foreach (GameObject o in Shop) {
							o.SetActive(false);
					}
					foreach (GameObject o in Title) {
						bool flag = true;
						if (shopHideFlag && o.gameObject.name == "Button_Shop") 
								flag = false;
						if (rankingHideFlag && o.gameObject.name == "Button_Runking")
								flag = false;
						o.SetActive (flag);
					}
					selectIcon.SetActive (false);
					foreach (TextMesh s in shopText)
						s.text = string.Empty;
				mode = (int)SCREEN_MODE.TITLE;
	
			}


			break;
		}
	}

	/// <summary>
	/// Marks item index as owned in PlayerPrefs (0 DeleteNend, 1 Kabuto, 2 Yoroi, 3 Tate) and shows
	/// a confirmation; any other index only clears the second line.
	/// </summary>
	private void OnStoreCompletion(int index){

		switch (index) {
		case 0:
			PlayerPrefs.SetInt("DeleteNend",1);
			shopText[0].text = "こうこくをさくじょしたぞ";
			break;
			
		case 1:
			PlayerPrefs.SetInt("Kabuto",1);
			shopText[0].text = "ひかりのかぶとをこうにゅうしたぞ";
			break;
			
		case 2:
			PlayerPrefs.SetInt("Yoroi",1);
			shopText[0].text = "ひかりのよろいをこうにゅうしたぞ";
			break;
			
		case 3:
			PlayerPrefs.SetInt("Tate",1);
			shopText[0].text = "ひかりのたてをこうにゅうしたぞ";
			break;

		default:
			break;

		}
		shopText[1].text = string.Empty;
	}
	private void OnStoreCansel(){
		
		shopText [0].text = "こうにゅうをちゅうだんしたぞ";
		shopText[1].text = string.Empty;
		
	}
	private void OnStoreFail(){
		
		shopText [0].text = "こうにゅうにしっぱいしたぞ";
		shopText[1].text = string.Empty;
		
	}
	
	/// <summary>
	/// Hides the shop and ranking buttons at startup when their flags are set. GameObject.Find
	/// returns only active objects, so a button that is already inactive is skipped.
	/// </summary>
	private void initScreen(){
		GameObject shopButton = GameObject.Find("Button_Shop");
		if(shopButton != null && shopHideFlag){
			shopButton.SetActive(false);
		}
		GameObject rankingButton = GameObject.Find("Button_Runking");
		if(rankingButton != null && rankingHideFlag){
			rankingButton.SetActive(false);
		}
	}

	//バナー広告
	private void showAdBannerStart() {

	}

	private void OnDestroy(){
	}

	// デバッグ用メソッド
	private void setDebugDisableAdOn() {

		Debug.Log ("setDebugDisableAdOn");
		// Goes through the normal completion path for index 0, so the flag and the message match a
		// real purchase.
		OnStoreCompletion(0);
	}
	
	// デバッグ用
	private void setDebugDisableAdOff() {
		Debug.Log ("setDebugDisableAdOff");
		// Clears only the PlayerPrefs flag and leaves the shop text as it is.
		PlayerPrefs.SetInt("DeleteNend",0);


	}
}
