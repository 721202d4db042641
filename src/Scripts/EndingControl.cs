/*
 * Shows the game-clear results, all read from PlayerPrefs: the user name, a sprite for the job,
 * the clear turn count and the new-record label. Start grants the 30-coin bonus unless the run was
 * continued, so it is granted each time the scene loads without that flag. The start button goes
 * to the title, or to the second ending once a hard clear is stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndingControl : MonoBehaviour
{

    private GameObject obj_text;
    private Text txt_start;
    private Image img_player;
	private Text txt_bonus;
	private Text txt_new;
	private Text txt_turn;

    void Awake()
    {
		txt_bonus = GameObject.Find("text_bonus").GetComponent<Text>();
		txt_new = GameObject.Find("newrecord").GetComponent<Text>();
		txt_turn = GameObject.Find("txt_turn").GetComponent<Text>();
    }

    // Use this for initialization
    void Start()
    {
		// BGM
		BgmManager.Instance.Play("bgm_gameclear");

		GameObject username = GameObject.Find("text_username");
        username.GetComponent<Text>().text = PlayerPrefs.GetString(ConstUtil.USER_NAME);

        img_player = GameObject.Find("image_player").GetComponent<Image>();
		// The job id defaults to 1, so a missing key shows "images/player1".
		img_player.sprite = Resources.Load<Sprite>("images/player" + PlayerPrefs.GetInt(ConstUtil.JOB, 1));

		int isContinued = PlayerPrefs.GetInt(ConstUtil.IS_CONTINUED, 0);
		if (isContinued == 1) {
			// ボーナスゴールドが出ない表示へ
			txt_bonus.enabled = false;
		} else {
			// 30ゴールド付与
			UserData.CoinCount += 30;
		}

		int isNewRecord = PlayerPrefs.GetInt(ConstUtil.NEW_RECORD, 0);
		if (isNewRecord != 1) {
			// 新記録が出ない表示へ
			txt_new.enabled = false;
		}
		// 999 is what gets shown when no clear turn count has been stored.
		txt_turn.text = PlayerPrefs.GetInt(ConstUtil.CLEAR_TURN_NOW,999).ToString();
	}

	public void btnStart()
	{
		BgmManager.Instance.StopImmediately();

        int isClearHard = PlayerPrefs.GetInt(ConstUtil.KEY_HARD_CLEAR, 0);
        // Only 0 or a missing key leads to the title; any other value goes to "ending_2".
        if (isClearHard == 0)
        {
		    // タイトル画面
		    bsGame.LoadScene("title2");
        }
        else
        {
            // ２週目用暗転エンディング画面
            bsGame.LoadScene("ending_2");
        }
	}

	public void btnShare()
	{
		SocialControl socialControl = GameObject.Find("SocialObject").GetComponent<SocialControl>();
		socialControl._shareEnding();
	}
}
