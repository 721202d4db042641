/*
 * Runs the camp scene. Awake clears leftover battle prefs, finds the tagged list buttons and named
 * canvases, and shows the stored job's sprite. Start requests a banner, binds the message text,
 * sets the player's title and shows the prologue on first play. The job change, item shop, diamond
 * purchase, option and fortune-teller panels each open from a button handler that enables one
 * canvas and sets its isOpen flag. btnUp, btnDown and the select methods move the shared cursor
 * iSelectIndex, btnA acts on it and btnB steps back. Coins, job items, job and title persist
 * through UserData and PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CampControl : MonoBehaviour
{

    /// <summary>
    /// Shown only while the prologue runs on first play and hidden again after its last click;
    /// btnGo is hidden for the same span.
    /// </summary>
    [SerializeField]
    private GameObject canvasPrologue;
    [SerializeField]
    private GameObject btnGo;

    /// <summary>
    /// Number of job buttons, tags btnjob0 to btnjob7; the job id written to the JOB pref is the
    /// list index plus one, so 1 to 8.
    /// </summary>
    private const int JOB_CHANGE_TYPE = 8;
    /// <summary>
    /// Number of shop items, tags btn_item1 to btn_item7; shop index i sells the item for job id i
    /// + 2, so the seven items cover jobs 2 to 8.
    /// </summary>
    private const int JOB_ITEM_MAX = 7;
    
    /// <summary>
    /// Number of entries in the diamond list, tags btn_gold0 to btn_gold6; the last index, 6, is a
    /// back entry that btnA turns into a return to the shop instead of a purchase.
    /// </summary>
    private const int GOLD_TYPE = 7;

    private Text txt_main;
    private GameObject main_window;
    private string[] job_str;

    private GameObject btn_mugen;

    /// <summary>
    /// Single cursor shared by the job, shop and gold lists. Their lengths differ (8, 7, 7), so
    /// every handler that opens one of them resets it to 0.
    /// </summary>
    private int iSelectIndex;
    private int iMsgIndex;

    // Job用
    private Canvas cv_Job;
    private GameObject[] btn_job;
    /// <summary>
    /// The four isOpen flags decide which panel btnA, btnB and the arrow buttons act on; the job,
    /// shop and gold open handlers set one flag and clear the other three.
    /// </summary>
    private bool isOpenJob;
    private Text txt_job;
    private Text[] JobInfoTexts;
    private GameObject jobArrow;
       
    // ショップ
    private Canvas cv_Mer;
    private GameObject[] btn_items;
    private bool isOpenShop;
    private Text txt_shop;
    private GameObject shopArrow;


    // 購入
    private Canvas cv_gold;
    private GameObject[] btn_golds;
    private bool isOpenGold;
    private Text CoinInfo;
    private GameObject goldArrow;

    // オプション
    private Canvas cv_option;
    private GameObject[] panel_medal;

    private Text txt_title;

    // 占い師
    private Canvas cv_fairy;
    private bool isOpenFairy;

    [SerializeField]
    private GameObject msgWindowAds;
    /// <summary>
    /// Set by the ad callbacks, or by ShowFairyAds when SHOWED_ADS is already non-zero; while true,
    /// btnA no longer starts the fortune-teller ad. Only Awake sets it back to false.
    /// </summary>
    private bool isShowedAds;


    /// <summary>
    /// Keys 0 to 18 are reward ids passed with their values to Probability.DetermineFromDict.
    /// setReward then uses the returned id to index ConstUtil.RewardItems: ids above 11 become job
    /// items and the rest are stored as REWARD_ITEM.
    /// </summary>
    private Dictionary<int, int> RewardDict = new Dictionary<int, int>()
        {
            { 0,10 }
            ,   { 1,10 }
            ,   { 2,0 }
            ,   { 3,0 }
            ,   { 4,5 }
            ,   { 5,5 }
            ,   { 6,10 }
            ,   { 7,10 }
            ,   { 8,5 }
            ,   { 9,10 }
            ,   { 10,10 }
            ,   { 11,10 }
            ,   { 12,4 }
            ,   { 13,0 }
            ,   { 14,3 }
            ,   { 15,3 }
            ,   { 16,2 }
            ,   { 17,2 }
            ,   { 18,1 }

          };

    private Image img_soundOn;
    private Image img_soundOff;
    /// <summary>
    /// PlayerPrefs key that stays 0 until the last prologue click writes 1, so the prologue appears
    /// until it has been clicked through once.
    /// </summary>
    private const string FIRST_PLAY = "FIRST_PLAY";
    private bool isFirstTime;

    /// <summary>
    /// Copy of the DEBUG_LIFE pref, read by debug_muteki just before it flips the pref.
    /// </summary>
    private int iMuteki;

    /// <summary>
    /// Indexed by job id minus one in changeSprite, so it needs an entry for each job id from 1 to
    /// 8.
    /// </summary>
    [SerializeField]
    private Sprite[] playerSprites;
    [SerializeField]
    private Image playerImage;

    /// <summary>
    /// Diamond cost of each job, indexed by the list cursor, so index 0 (job 1) is free and index 2
    /// (job 3) costs 20; jobchange compares it with UserData.CoinCount.
    /// </summary>
    private int[] goldForJobChange = { 0, 100, 20, 20, 100, 250, 250, 500 };

    /// <summary>
    /// Counts prologue clicks: values 0 to 2 advance the text and 3 or more ends it. msgDelay can
    /// also raise it once.
    /// </summary>
    private int clickCount = 0;
    /// <summary>
    /// Latch for msgDelay so its delayed increment happens only once.
    /// </summary>
    private bool isClicked = false;

    // Use this for initialization
    void Awake()
    {

        // A missing FIRST_PLAY key reads as 0, so a fresh install counts as first play; Start uses
        // the flag to decide whether to show the prologue.
        if (PlayerPrefs.GetInt(FIRST_PLAY, 0) == 0)
        {
            isFirstTime = true;
        }
        else
        {
            isFirstTime = false;
        }

        // ロードされたら中断していたセーブデータを消す?
        if (ES2.Exists("battleSave"))
        {
            // Entering the camp discards the suspended battle save stored through ES2 under the
            // key battleSave.
            ES2.Delete("battleSave");
        }

        // Battle-related prefs are reset each time the camp loads; CLEAR_TURN_NOW is reset to 999
        // rather than 0.
        PlayerPrefs.SetInt("IS_CONTINUED",0);
        PlayerPrefs.SetInt("NEW_RECORD", 0);
        PlayerPrefs.SetInt("CLEAR_TURN_NOW",999);



        iSelectIndex = 0;

        btn_job = new GameObject[JOB_CHANGE_TYPE];
        for (int i = 0; i < JOB_CHANGE_TYPE; i++)
        {
            // Job tags start at 0, while the shop item tags below start at 1;
            // FindGameObjectWithTag returns one active object with the tag, which later fixes the
            // arrow's y position.
            btn_job[i] = GameObject.FindGameObjectWithTag("btnjob"+i);
        }

        btn_items = new GameObject[JOB_ITEM_MAX];
        for (int i = 0; i < JOB_ITEM_MAX; i++)
        {
            // Item tags start at btn_item1, so slot i holds the object tagged btn_item(i+1).
            btn_items[i] = GameObject.FindGameObjectWithTag("btn_item" + (i+1));
        }

        btn_golds = new GameObject[GOLD_TYPE];
        for (int i = 0; i < GOLD_TYPE; i++)
        {
            btn_golds[i] = GameObject.FindGameObjectWithTag("btn_gold" + i);
        }

             
        // Each canvas is found by object name and only its Canvas component is disabled, so the
        // object stays active and the handlers can re-enable it through the cached reference.
        cv_Job = GameObject.Find("Canvas_Job").GetComponent<Canvas>();
        cv_Job.enabled = false;

        cv_Mer = GameObject.Find("Canvas_merchant").GetComponent<Canvas>();
        cv_Mer.enabled = false;

        cv_gold = GameObject.Find("Canvas_gold").GetComponent<Canvas>();
        cv_gold.enabled = false;

        cv_fairy = GameObject.Find("Canvas_fairy").GetComponent<Canvas>();
        cv_fairy.enabled = false;

        cv_option = GameObject.Find("Canvas_option").GetComponent<Canvas>();
        cv_option.enabled = false;

        // SoundConfig shows one of these two images and hides the other by setting its alpha.
        img_soundOn = GameObject.Find("image_soundOn").GetComponent<Image>();
        img_soundOff = GameObject.Find("image_soundOff").GetComponent<Image>();
             

        // Markers whose y is moved to the selected button's local y by the update and select
        // methods; their x and z stay as placed.
        jobArrow = GameObject.Find("text_arrow");
        shopArrow = GameObject.Find("text_shop_arrow");
        goldArrow = GameObject.Find("text_gold_arrow");


        // updateCoinCount looks up the coin_info text lazily, so it can run here in Awake.
        updateJobItemCount();
        updateCoinCount();

        isOpenJob = false;
        isOpenShop = false;
        isOpenGold = false;
        isOpenFairy = false;
        isShowedAds = false;

        txt_title = GameObject.Find("txt_title").GetComponent<Text>();
        

        // Shows the sprite of the stored job, default job 1, as soon as the scene wakes.
        changeSprite();

    }


    /// <summary>
    /// Depends on txt_main, which is bound only in Start, so it is called from Start after that
    /// assignment. Shows the greeting with the stored USER_NAME followed by MsgPrologue[0].
    /// </summary>
    private void showPrologue()
    {
        btnGo.SetActive(false);

        canvasPrologue.SetActive(true);
        txt_main.text = "王様\n「よくぞ参った！勇者" + PlayerPrefs.GetString("USER_NAME",string.Empty) +"よ。\n" + ConstUtil.MsgPrologue[0];

    }

    /// <summary>
    /// Each click advances the prologue: with clickCount 0, 1 or 2 it shows MsgPrologue[1], [2] or
    /// [3] and counts up. The next click, with clickCount 3, writes FIRST_PLAY = 1, hides the
    /// prologue canvas and brings btnGo back.
    /// </summary>
    public void OnclickPrologue()
    {
        Debug.Log(clickCount);
        if (clickCount == 0 || clickCount == 1 || clickCount == 2)
        {
            txt_main.text = ConstUtil.MsgPrologue[clickCount + 1];
            clickCount++;
        }
        else
        {
            PlayerPrefs.SetInt(FIRST_PLAY, 1);
            canvasPrologue.SetActive(false);
            btnGo.SetActive(true);
            txt_main.text = "王様\n「ダンジョンへ行く前に城内の者たちと話を　して役に立つ情報を聞いておくがよい」";

        }
    }

    /// <summary>
    /// On its first run this coroutine waits one second and then advances clickCount once;
    /// isClicked keeps later runs from waiting or counting again.
    /// </summary>
    IEnumerator msgDelay()
    {

        if (!isClicked)
        {
            yield return new WaitForSeconds(1f);
            clickCount++;
            isClicked = true;
        }

    }

    void OnDestroy()
    {
        // Calls AdMob's destroy when this object is destroyed, the counterpart to RequestBanner in
        // Start.
        SingletonMonoBehaviour<AdMob>.Instance.destroy();
    }

    // Use this for initialization
    void Start()
    {

        // Start runs after Awake, so the canvases and coin text are already set up when the banner
        // is requested here.
        SingletonMonoBehaviour<AdMob>.Instance.RequestBanner();



        // UserData.Sound works as a mute flag: the castle BGM starts only when it is false,
        // matching SoundConfig.
        if (!UserData.Sound)
        {
            BgmManager.Instance.Play("castle");
        }
        else
        {

        }


        // txt_main and main_window are bound only here, so handlers that write messages need Start
        // to have run; showPrologue below relies on this order.
        txt_main = GameObject.Find("txt_main").GetComponent<Text>();
        main_window = GameObject.Find("image_msg_window");
        txt_main.text = "王様\n「ダンジョンは魔物でぎゅうぎゅうと聞く。\n　ここで役に立つ情報を聞いておくがよい。\n　話したい者にタッチするのじゃ」";

        // 称号のタイトルテキストを変更。
        checkFameAll();


        if (isFirstTime)
        {
            showPrologue();
        }
        else
        {
            canvasPrologue.SetActive(false);
        }

    }

    /// <summary>
    /// 動画広告非表示 キャンセル
    /// </summary>
    public void cancelAd()
    {
        // Closes the fortune-teller canvas and brings the main window back with a message;
        // resultAds also ends here, whatever the ad result was.
        cv_fairy.enabled = false;

        setMainWindow(true);

        txt_main.text = "王様\n「魔王をたおして無事に帰って来られたら\n   お主が望むだけのほうびを授けようぞ」";
    }

    /// <summary>
    /// Execute to ShowButton
    /// </summary>
    public void ShowRewardedAd()
    {
        

        Debug.Log("showrewardedAD");

        // AddReward is passed as the callback, so diamonds are added only when AdMob calls it
        // back. The lines below run at once and show the fortune teller's text whatever the
        // outcome.
        SingletonMonoBehaviour<AdMob>.Instance.ShowRewardVideo(AddReward);

        txt_main.text = string.Empty;
        cv_fairy.enabled = false;

        setMainWindow(true);
        msgWindowAds.SetActive(false);

        txt_main.text = "占い師\n「えっと、こんなんでましたけど・・・」\n占い師は申し訳なさそうにダイヤをくれた。";
    }

    public void AddReward()
    {
        // Random.Range with int bounds excludes the upper bound, so rand is 0, 1 or 2 and the
        // prize is 5, 10 or 15 diamonds; rand 1 adds 10. SHOWED_ADS = 1 then persists, and
        // ShowFairyAds reads it on later visits.
        int[] prize = new int[] { 5, 10, 15 };
        int rand = Random.Range(0,3);
        UserData.CoinCount = UserData.CoinCount + prize[rand];
        updateCoinCount();
        PlayerPrefs.SetInt("SHOWED_ADS", 1);
        isShowedAds = true;
    }

    void resultAds(ShowResult result)
    {
        // Unity Ads result handler: only a Finished ad pays the same 5, 10 or 15 prize as
        // AddReward, but every result writes SHOWED_ADS and closes the panel through cancelAd.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                int[] prize = new int[] { 5, 10, 15 };
                int rand = Random.Range(0, 3);
                UserData.CoinCount = UserData.CoinCount + prize[rand];
                updateCoinCount();

                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }

        PlayerPrefs.SetInt("SHOWED_ADS", 1);
        cancelAd();
        isShowedAds = true;

        

    }

    private void updateJobItemCount()
    {

    }



    private void updateJobWindow()
    {
        // Restores full alpha on every job button, then moves jobArrow to the y of
        // btn_job[iSelectIndex].
        for (int i = 0; i < JOB_CHANGE_TYPE; i++)
        {
            btn_job[i].GetComponent<CanvasGroup>().alpha = 1f;
        }

        Vector3 arrowVec = jobArrow.transform.localPosition;
        jobArrow.transform.localPosition = new Vector3(arrowVec.x, btn_job[iSelectIndex].transform.localPosition.y, arrowVec.z);

    }

    public void btnJobChange(int job)
    {
        // Stores the 1-based job id and increments UserData.JobChangeCount; coins, items and the
        // sprite are left to the callers.
        PlayerPrefs.SetInt("JOB",job);
        UserData.JobChangeCount++;
    }

    public void btn_option()
    {
        // Runs before the toggle so panel_medal is filled before showOptionPanel(0) indexes it.
        // The canvas uses sortingOrder 1 when shown and -1 when hidden.
        initOptionPanel();

        

        if (cv_option.enabled)
        {
            cv_option.enabled = false;
            cv_option.sortingOrder = -1;
        }
        else
        {
            cv_option.enabled = true;
            cv_option.sortingOrder = 1;
            showOptionPanel(0);
            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier0();
        }

    }

    public void showOptionPanel(int index)
    {
        // Hides the main window and every other canvas, then shows only the medal panel at index
        // (0 to 5) at alpha 1 and hides the rest at alpha 0. Any other index hides all six. The
        // matching FameChecker tier is refreshed afterwards; index 3 calls isFameTier3 and
        // updateFameTextTier3.
        setMainWindow(false);
        cv_fairy.enabled = false;
        cv_gold.enabled = false;
        cv_Job.enabled = false;
        cv_Mer.enabled = false;

        for (int i = 0; i < 6; i++)
        {
            if (i == index)
            {
                panel_medal[i].SetActive(true);
                panel_medal[i].GetComponent<CanvasGroup>().alpha = 1f;
            }
            else
            {
                panel_medal[i].SetActive(false);
                panel_medal[i].GetComponent<CanvasGroup>().alpha = 0f;
            }
        }
       

        if (index == 0)
        {
            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier0();
        }
        else if (index == 1)
        {
            
            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier1();
        }
        else if (index == 2)
        {
            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier2();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier2();
        }
        else if (index == 3)
        {

            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier3();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier3();
        }
        else if (index == 4)
        {

            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier4();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier4();
        }
        else if (index == 5)
        {
            SingletonMonoBehaviour<FameChecker>.Instance.isFameTier5();
            SingletonMonoBehaviour<FameChecker>.Instance.updateFameTextTier5();
        }
    }

    private void checkFameAll()
    {
        

        // Picks the highest title whose tiers are all met, counting from tier 0 upward, and writes
        // it to txt_title and USER_TITLE (0 to 6). Tiers 0 and 1 met but tier 2 not gives 2. Tiers
        // 0, 2 and 3 met without tier 1 gives only 1, because each && chain stops at the first
        // unmet tier.
        if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0()&& SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1()
             && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier2() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier3() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier4() 
             && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier5())
        {
            txt_title.text = "レジェンド";
            PlayerPrefs.SetInt("USER_TITLE", 6);
        }
        else if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0()&& SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1()
            && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier2() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier3() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier4())
        {
            txt_title.text = "ダンジョンキング";
            PlayerPrefs.SetInt("USER_TITLE", 5);
        }
        else if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0()&& SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1()
            && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier2() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier3())
        {
            txt_title.text = "ダンジョンマスター";
            PlayerPrefs.SetInt("USER_TITLE", 4);
        }
        else if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0()&& SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1()
             && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier2())
        {
            txt_title.text = "プロ";
            PlayerPrefs.SetInt("USER_TITLE", 3);
        }
        else if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0() && SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1())
        {
            txt_title.text = "ベテラン";
            PlayerPrefs.SetInt("USER_TITLE", 2);
        }
        else if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier0())
        {
            txt_title.text = "ビギナー";
            PlayerPrefs.SetInt("USER_TITLE", 1);
        }
        else
        {
            txt_title.text = "かけだし";
            PlayerPrefs.SetInt("USER_TITLE", 0);
        }
    }

    private void updateMedalTextHead(Text medalText)
    {
        // Marks a medal heading as achieved with fixed text in green.
        medalText.text = "称号達成！";
        medalText.color = Color.green;
    }


    private void initOptionPanel()
    {
        // Fills panel_medal lazily: the array is created once with 6 slots and each null slot is
        // looked up by the name panel_medal0 to panel_medal5. GameObject.Find skips inactive
        // objects, and showOptionPanel deactivates panels, so only cached references keep the
        // hidden panels reachable.
        if (panel_medal == null || panel_medal.Length == 0)
        {
            
            panel_medal = new GameObject[6];
        }

        for (int i = 0; i < 6; i++)
        {
            if (panel_medal[i] == null)
            {
                panel_medal[i] = GameObject.Find("panel_medal" + i);
            }

        }
    }

    public void btn_gold()
    {
        // Opens the purchase list with the cursor on entry 0 and the main window shown but empty;
        // the fairy canvas is also pushed back with sortingOrder -1.
        cv_gold.enabled = true;
        cv_gold.sortingOrder = 1;
        cv_Job.enabled = false;
        cv_Mer.enabled = false;
        cv_fairy.enabled = false;
        cv_fairy.sortingOrder = -1;

        isOpenGold = true; isOpenFairy = false; isOpenJob = false; isOpenShop = false;

        iSelectIndex = 0;
        txt_main.text = string.Empty;

        setMainWindow(true);
        updateBuyGoldWindow();
    }

    private void updateBuyGoldWindow()
    {
        // Moves goldArrow to the y of btn_golds[iSelectIndex].
        Vector3 arrowVec = goldArrow.transform.localPosition;
        goldArrow.transform.localPosition = new Vector3(arrowVec.x, btn_golds[iSelectIndex].transform.localPosition.y, arrowVec.z);
    }

    public void btn_shop()
    {
        // Opens the item shop with the cursor on item 0; updateItemWindow then writes item 0's
        // description into the main text.
        cv_Mer.enabled = true;
        cv_Mer.sortingOrder = 1;
        cv_fairy.enabled = false;
        cv_fairy.sortingOrder = -1;

        isOpenShop = true; isOpenGold = false; isOpenJob = false; isOpenFairy = false;
        iSelectIndex = 0;

        setMainWindow(true);
        updateItemWindow();
    }

    private void updateItemWindow()
    {
        // Moves the arrow and shows ConstUtil.ItemProp for the same index.
        Vector3 arrowVec = shopArrow.transform.localPosition;
        shopArrow.transform.localPosition = new Vector3(arrowVec.x, btn_items[iSelectIndex].transform.localPosition.y, arrowVec.z);

        updateShopItemMsg(iSelectIndex);
    }

    public void btn_change()
    {
        // Opens the job list with the cursor on index 0, job id 1, and no text in the message
        // window.
        cv_Job.enabled = true;
        cv_Job.sortingOrder = 1;
        cv_fairy.enabled = false;
        cv_fairy.sortingOrder = -1;

        iSelectIndex = 0;
        isOpenJob = true; isOpenGold = false; isOpenShop = false; isOpenFairy = false;
        txt_main.text = string.Empty;

        setMainWindow(true);
        updateJobWindow();

    }

    public void changeSprite()
    {
        // Maps the stored job id to a sprite: JOB defaults to 1, and id 3 shows playerSprites[2].
        // The stored id must lie between 1 and playerSprites.Length.
        int job = PlayerPrefs.GetInt("JOB", 1);
        playerImage.sprite = playerSprites[job - 1];
    }


    public void btn_jobcancel()
    {
        // Closes the job list, clears isOpenJob and writes the farewell text; it leaves the main
        // window as it was, and callers overwrite the text when they need another message.
        cv_Job.enabled = false;
        isOpenJob = false;
        txt_main.text = "王様\n「さぁ行くのだ！勇者" + PlayerPrefs.GetString("USER_NAME", string.Empty) + "よ！\n   良い知らせを信じて待っておるぞ！」";

    }

    private void doPurchase(int index)
    {
        // Entries 0 to 3 call the matching BuyConsumable method on the Purchaser component of the
        // object named GameObject. Any other index, including 4 and 5, closes the gold list and
        // reopens the shop as btnB does.
        GameObject go = GameObject.Find("GameObject");
        switch (index)
        {
            case 0:
                go.GetComponent<CompleteProject.Purchaser>().BuyConsumable_0();


                break;

            case 1:
                go.GetComponent<CompleteProject.Purchaser>().BuyConsumable_1();
                break;

            case 2:
                go.GetComponent<CompleteProject.Purchaser>().BuyConsumable_2();

                break;

            case 3:
                go.GetComponent<CompleteProject.Purchaser>().BuyConsumable_3();
                break;

            default:
                cv_gold.enabled = false;
                cv_Mer.enabled = true;
                isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = true;

                setMainWindow(true);
                break;

        }
    }


    public void btnB()
    {
        // Steps back from the open panel. The checks are separate ifs, so their order matters: the
        // job and shop branches clear every flag. The gold branch reopens the shop by setting
        // isOpenShop but comes after the shop check, so one press moves from gold to shop without
        // also closing the shop.
        txt_main.text = "王様\n「さぁ行くのだ！勇者" + PlayerPrefs.GetString("USER_NAME", string.Empty) + "よ！\n   良い知らせを信じて待っておるぞ！」";

        if (isOpenJob)
        {
            btn_jobcancel();
            isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = false;
            setMainWindow(false);
        }
        if (isOpenShop)
        {
            cv_Mer.enabled = false;
            isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = false;
            setMainWindow(false);
        }
        if (isOpenGold)
        {
            cv_gold.enabled = false;
            cv_Mer.enabled = true;
            isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = true;

            setMainWindow(true);
        }
        if (isOpenFairy)
        {
            cv_fairy.enabled = false;
            isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = false;

            setMainWindow(false);
        }

    }

    public void jobchange()
    {
        // Diamond-based job change. Picking the current job only shows a notice; otherwise
        // goldForJobChange[iSelectIndex] must not exceed CoinCount. Cursor 2 means job id 3 at 20
        // diamonds: with 15 coins the change is refused, and with 30 it goes through, redraws the
        // sprite and leaves 10.
        updateJobWindow();

        if (PlayerPrefs.GetInt("JOB") == (iSelectIndex + 1))
        {
            btn_jobcancel();
            setMainWindow(true);
            txt_main.text = "大臣\n「もう"+ ConstUtil.JobName[iSelectIndex] + "に転職していますぞ。」";
        }
        else
        {
            int cost = goldForJobChange[iSelectIndex];

            if (UserData.CoinCount < cost)
            {
                btn_jobcancel();
                setMainWindow(true);
                txt_main.text = "大臣\n「ダイヤがたりないようですぞ。」";

                updateCoinCount();
            }
            else
            {
                btnJobChange(iSelectIndex + 1);
                btn_jobcancel();
                setMainWindow(true);
                txt_main.text = "大臣\n「" + ConstUtil.JobName[iSelectIndex] + "に転職しましたぞ。」";

                changeSprite();


                UserData.CoinCount -= goldForJobChange[iSelectIndex];

                updateCoinCount();

            }


        }
    }

    public void btnA()
    {

        // Confirms the cursor entry of the open panel with separate ifs, as btnB does. The shop
        // branch clears isOpenShop itself, and the gold back entry sets isOpenShop only after the
        // shop check has run, so one press never both leaves the gold list and buys an item.
        if (isOpenJob)
        {
            // 転職
            if (iSelectIndex != 0 && UserData.getJobItemCount(iSelectIndex + 1) < 1)
            {
                btn_jobcancel();
                setMainWindow(true);
                txt_main.text = ConstUtil.JobName[iSelectIndex] + "に転職するアイテムをもっていないぞ";
            }
            else if (PlayerPrefs.GetInt("JOB") == (iSelectIndex + 1))
            {
                btn_jobcancel();
                setMainWindow(true);
                txt_main.text = "もう" + ConstUtil.JobName[iSelectIndex] + "に転職しましたぞ";
            }
            else
            {
                // Item-based job change: cursor 0 (job 1) needs no item, and every other job needs
                // at least one job item under id cursor + 1. A successful change uses up one item,
                // so cursor 4 spends one item of job id 5.
                btnJobChange(iSelectIndex + 1);
                btn_jobcancel();
                setMainWindow(true);
                txt_main.text = "大臣\n" + ConstUtil.JobName[iSelectIndex] + "に転職しましたぞ";

                int count = UserData.getJobItemCount(iSelectIndex + 1);

                count--;

                UserData.setJobItemCount(iSelectIndex + 1, count);

                updateJobItemCount();

                changeSprite();
            }

        }
        if (isOpenShop)
        {
            // 転職アイテムのショップ

            if ((UserData.CoinCount < ConstUtil.ItemCost[iSelectIndex]))
            {
                cv_Mer.enabled = false;
                setMainWindow(true);
                txt_main.text = "残念だがお金がたりないようだ";
            }
            else
            {
                // Shop index i charges ItemCost[i] and adds one job item under job id i + 2, so
                // shop item 0 supplies job 2, matching the fact that job 1 needs no item.
                UserData.CoinCount -= ConstUtil.ItemCost[iSelectIndex];

                int jobItemCount = UserData.getJobItemCount((iSelectIndex + 1) + 1);

                jobItemCount = jobItemCount + 1;

                UserData.setJobItemCount(iSelectIndex + 1 + 1, jobItemCount);

                updateJobItemCount();

                updateCoinCount();

                cv_Mer.enabled = false;
                setMainWindow(true);
                txt_main.text = ConstUtil.ItemName[iSelectIndex] + "を購入した。";
            }
            // The shop closes after every purchase attempt, paid or refused, so the flag is
            // cleared once here.
            isOpenShop = false;

        }
        if (isOpenGold)
        {

            // Index 6 is the back entry; it returns to the shop instead of buying.
            if (iSelectIndex == GOLD_TYPE - 1)
            {
                cv_gold.enabled = false;
                cv_Mer.enabled = true;
                isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = true;
                setMainWindow(true);
            }
            else
            {
                doPurchase(iSelectIndex);
            }


        }
        // isShowedAds stops repeat presses from starting the ad again once a result has been
        // recorded.
        if (isOpenFairy && !isShowedAds)
        {
            ShowRewardedAd();
        }



    }
    public void btnRight()
    {
        
    }

    public void btnLeft()
    {
        
    }


    public void btnDown()
    {

        // Moves the cursor down the open list and wraps past the end to 0, so 7 becomes 0 in the
        // job list and 6 becomes 0 in the shop. Because of the else-if chain, only the first open
        // flag is served.
        if (isOpenJob)
        {
            iSelectIndex++;
            if (iSelectIndex > JOB_CHANGE_TYPE - 1)
            {
                iSelectIndex = 0;
            }
            updateJobWindow();
        }
        else if (isOpenShop)
        {
            iSelectIndex++;
            if (iSelectIndex > JOB_ITEM_MAX - 1)
            {
                iSelectIndex = 0;
            }
            updateItemWindow();
        }
        else if (isOpenGold)
        {
            iSelectIndex++;
            if (iSelectIndex > GOLD_TYPE - 1)
            {
                iSelectIndex = 0;
            }
            updateBuyGoldWindow();
        }


    }

    public void btnUp()
    {

        // Mirror of btnDown: below 0 the cursor wraps to the last index of the open list, 7 for
        // jobs and 6 for the shop or gold list.
        if (isOpenJob)
        {
            iSelectIndex--;
            if (iSelectIndex < 0)
            {
                iSelectIndex = JOB_CHANGE_TYPE - 1;
            }
            updateJobWindow();
        }
        else if (isOpenShop)
        {
            iSelectIndex--;
            if (iSelectIndex < 0)
            {
                iSelectIndex = JOB_ITEM_MAX - 1;
            }
            updateItemWindow();
        }
        else if (isOpenGold)
        {
            iSelectIndex--;
            if (iSelectIndex < 0)
            {
                iSelectIndex = GOLD_TYPE - 1;
            }
            updateBuyGoldWindow();
        }
    }

    public void selectGold(int index)
    {
        // Touch selection in the gold list: sets the shared cursor so a later btnA acts on this
        // entry, and updateBuyGoldWindow places the arrow again from that cursor.
        Vector3 arrowVec = goldArrow.transform.localPosition;
        goldArrow.transform.localPosition = new Vector3(arrowVec.x, btn_golds[index].transform.localPosition.y, arrowVec.z);

        iSelectIndex = index;

        updateBuyGoldWindow();
    }

    public void selectItem(int index)
    {
        // Touch selection in the shop: sets the cursor and shows ItemProp[index] for the chosen
        // item.
        Vector3 arrowVec = shopArrow.transform.localPosition;
        shopArrow.transform.localPosition = new Vector3(arrowVec.x, btn_items[index].transform.localPosition.y, arrowVec.z);

        iSelectIndex = index;
        updateShopItemMsg(index);
    }

    private void updateShopItemMsg(int index)
    {
        txt_main.text = ConstUtil.ItemProp[index];
    }


    public void selectJob(int index)
    {
        // Touch selection in the job list: sets the cursor and shows JobSpec[index], leaving
        // button alpha unchanged, unlike updateJobWindow.
        Vector3 arrowVec = jobArrow.transform.localPosition;
        jobArrow.transform.localPosition = new Vector3(arrowVec.x, btn_job[index].transform.localPosition.y, arrowVec.z);

        iSelectIndex = index;

        txt_main.text = ConstUtil.JobSpec[index];

    }

    public void btn_princess()
    {

        // Talk handler whose line depends on the saved title: USER_TITLE from checkFameAll, 0 to
        // 6, picks ConstUtil.MsgFigther0[title], and negative values are clamped to 0. The array
        // needs an entry for each title.
        cv_fairy.enabled = false;
        cv_fairy.sortingOrder = -1;

        isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = false;
        setMainWindow(true);
        int fameIndex = PlayerPrefs.GetInt("USER_TITLE", 0);

        if (fameIndex < 0)
        {
            fameIndex = 0;
        }

        txt_main.text = "姫様\n" + ConstUtil.MsgFigther0[fameIndex];
        iMsgIndex++;
    }

    public void btn_fighter()
    {
        // Same flow as btn_princess, but the line comes from MsgFigther1.
        cv_fairy.enabled = false;
        cv_fairy.sortingOrder = -1;

        isOpenGold = false; isOpenFairy = false; isOpenJob = false; isOpenShop = false;
        setMainWindow(true);

        int fameIndex = PlayerPrefs.GetInt("USER_TITLE", 0);

        if (fameIndex < 0)
        {
            fameIndex = 0;
        }

        txt_main.text = "兵士\n" + ConstUtil.MsgFigther1[fameIndex];
        iMsgIndex++;
    }

    public void btn_cave()
    {
        // Sets the game mode from the difficulty pref (2 means hard and anything else normal),
        // stops the BGM at once and loads the battle scene through FadeManager.
        PlayerPrefs.SetInt(ConstUtil.KEY_GAME_MODE, PlayerPrefs.GetInt("difficulty") == 2 ? ConstUtil.GAME_HARD : ConstUtil.GAME_NORMAL);
        BgmManager.Instance.StopImmediately();
        FadeManager.Instance.LoadLevel("Scene_Battle", 0.70f);
    }

    public void startMugenDungeon()
    {


        // The endless mode opens only when FameChecker reports tier 1 as met; otherwise the scene
        // stays in the camp and shows a refusal.
        if (SingletonMonoBehaviour<FameChecker>.Instance.isFameTier1())
        {
            PlayerPrefs.SetInt("KEY_GAME_MODE", ConstUtil.GAME_MUGEN);
            BgmManager.Instance.StopImmediately();
            FadeManager.Instance.LoadLevel("Scene_Battle", 0.70f);
        }
        else
        {
            setMainWindow(true);

            txt_main.text = "戦士バルデス\n「お前のような初心者にはそこはまだ早いぜ。\nオレくらいのベテランになってから挑戦するんだな」";
        }
    }


    public void ShowFairyAds()
    {

        // A non-zero SHOWED_ADS from an earlier visit sets isShowedAds, which hides the ad prompt
        // and writes the come-back text into the object named ads_text2.
        int showedAds = PlayerPrefs.GetInt("SHOWED_ADS", 0);
        if (showedAds != 0)
        {
            isShowedAds = true;
        }
        txt_main.text = string.Empty;

        cv_fairy.enabled = true;
        cv_fairy.sortingOrder = 1;

        setMainWindow(true);
        isOpenFairy = true;

        if (isShowedAds)
        {
            msgWindowAds.SetActive(false);
            GameObject.Find("ads_text2").GetComponent<Text>().text = "占い師\n「ここに戻ってきたらまた見せてやるぞ」";
        }
        else
        {
            msgWindowAds.SetActive(true);
        }

    }

    public void ShowFairyRewardedAd()
    {
        Debug.Log("ShowFairyRewardedAd");
        // Starts the rewarded video with AddReward as the callback and leaves the UI untouched.
        SingletonMonoBehaviour<AdMob>.Instance.ShowRewardVideo(AddReward);
    }

    void HandleShowResult(ShowResult result)
    {
        // Unity Ads result handler for the fairy reward: Finished draws a prize through
        // getFairyReward, while Skipped and Failed only mark the ad as shown. Whatever a branch
        // set, the last line leaves the fairy canvas disabled.
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                getFairyReward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                cv_fairy.enabled = true;
                isShowedAds = true;
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                cv_fairy.enabled = true;
                isShowedAds = true;
                break;
        }

        cv_fairy.enabled = false;

    }

    private void getFairyReward()
    {
        cv_fairy.enabled = true;
        isShowedAds = true;

        // Draws a reward id from RewardDict and hands it to setReward.
        int iReward = Probability.DetermineFromDict(RewardDict);
        setReward(iReward);

    }

    private void setReward(int iReward)
    {
        // Ids 12 to 18 add one job item for job id iReward - 10, so 12 gives job 2 and 18 gives
        // job 8. Ids 0 to 11 are saved as REWARD_ITEM, replacing any earlier one. In both cases
        // ConstUtil.RewardItems[iReward] names the prize.
        if (iReward > 11)
        {
            int count = UserData.getJobItemCount(iReward - 10);
            count++;
            UserData.setJobItemCount(iReward - 10, count);
            updateJobItemCount();
        }
        else
        {
            PlayerPrefs.SetInt("REWARD_ITEM", iReward);
        }

        setMainWindow(true);

        txt_main.text = "妖精の宝箱から" + ConstUtil.RewardItems[iReward] + "を手に入れた！";
    }


    public void SoundConfig()
    {
        // Toggles the BGM, with UserData.Sound true meaning muted, as in Start. When muted, the on
        // image gets alpha 1, the flag is cleared and the castle music plays; otherwise the off
        // image shows and the music stops.
        if (UserData.Sound)
        {
            img_soundOn.color = new Color(1f, 1f, 1f, 1f);
            img_soundOff.color = new Color(1f, 1f, 1f, 0f);

            UserData.Sound = false;
            BgmManager.Instance.Play("castle");
        }
        else
        {
            img_soundOn.color = new Color(1f, 1f, 1f, 0f);
            img_soundOff.color = new Color(1f, 1f, 1f, 1f);

            UserData.Sound = true;
            BgmManager.Instance.StopImmediately();
        }
    }


    private void setMainWindow(bool modeActive)
    {

        // Shows or hides the message window object and the text component together.
        main_window.SetActive(modeActive);
        txt_main.enabled = modeActive;

    }

    public void DebugJob()
    {
        // Debug helper: sets the job item count to 1 for job ids 2 to 8, the same ids the shop
        // sells.
        for (int i = 0; i < JOB_ITEM_MAX; i++)
        {
            UserData.setJobItemCount(i + 2, 1);
        }
        updateJobItemCount();
    }

    public void DebugCoin()
    {

        // Debug helpers that change the diamond count by 500 inside a coroutine.
        StartCoroutine(coinplus());

    }

    public void DebugCoinMinus()
    {

        StartCoroutine(coinminus());

    }

    IEnumerator coinplus()
    {
        // Waits for the end of the frame, adds 500 to UserData.CoinCount, then waits for another
        // frame end before redrawing the count.
        yield return new WaitForEndOfFrame();

        UserData.CoinCount = UserData.CoinCount + 500;

        yield return new WaitForEndOfFrame();

        updateCoinCount();

    }

    IEnumerator coinminus()
    {
        // Same as coinplus but subtracts 500.
        yield return new WaitForEndOfFrame();

        UserData.CoinCount = UserData.CoinCount - 500;

        yield return new WaitForEndOfFrame();

        updateCoinCount();

    }

    private void updateCoinCount()
    {
        // Finds the coin_info text on first use and keeps the reference, so Awake can call this
        // before Start; it then shows CoinCount as plain digits.
        if(CoinInfo == null) {
            CoinInfo = GameObject.FindGameObjectWithTag("coin_info").GetComponent<Text>();
        }

        CoinInfo.text = UserData.CoinCount.ToString();

        
    }



    public void debug_muteki()
    {
        // Debug toggle: flips the DEBUG_LIFE pref between 0 and 1 and sets the txt_muteki label to
        // match the new state.
        iMuteki = PlayerPrefs.GetInt("DEBUG_LIFE", 0);
        if (iMuteki == 0)
        {
            GameObject.Find("txt_muteki").GetComponent<Text>().text = "無敵中";
            PlayerPrefs.SetInt("DEBUG_LIFE", 1);
        }
        else
        {
            GameObject.Find("txt_muteki").GetComponent<Text>().text = "無敵OFF";
            PlayerPrefs.SetInt("DEBUG_LIFE", 0);
        }
    }


    private void debug_fame()
    {

    }
}
