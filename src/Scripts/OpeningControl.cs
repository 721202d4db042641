/*
 * Plays the opening story. The text scrolls up, and when the scroll ends a start prompt appears
 * and the opening is marked as viewed in saved preferences. The start button stops the music and
 * goes to name setup if no user name is stored, or otherwise to the camp scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpeningControl : MonoBehaviour {

    private GameObject obj_text;
    private Text txt_start;

    void Awake()
    {
        txt_start = GameObject.Find("txt_start").GetComponent<Text>();
        txt_start.enabled = false;
    }

	// Use this for initialization
	void Start () {
		// BGM
		BgmManager.Instance.Play("Story");

		obj_text = GameObject.FindGameObjectWithTag("op_text");
        // iTween calls "completeOP" on this gameObject by name when the scroll reaches y = -200.
        iTween.MoveTo(obj_text, iTween.Hash(
            "y", -200,
            "islocal", true,
            "speed", 70.0f,
            "easeType", "linear",
            "oncomplete", "completeOP",
            "oncompletetarget", gameObject
        ));
	}

    /// <summary>
    /// The viewed flag is saved only here, so the opening counts as seen only once the scroll has
    /// finished.
    /// </summary>
    void completeOP()
    {
        // スタートボタンを表示する
        txt_start.enabled = true;

        // オープニングの既読管理
        PlayerPrefsPlus.SetBool(ConstUtil.PREF_OP_VIEWED, true);
    }

    public void btnStart()
    {

		// ユーザー名が記録されていなければ
		if (UserData.UserName == null || UserData.UserName.Length == 0) {
			// ユーザー名を登録するシーンへ
			BgmManager.Instance.StopImmediately();
			bsGame.LoadScene(ConstUtil.SCENE_NAME);
		} else {
			// 村シーンへ
			BgmManager.Instance.StopImmediately();
			bsGame.LoadScene(ConstUtil.SCENE_CAMP);
		}
    }

	// Update is called once per frame
	void Update () {
	}
}
