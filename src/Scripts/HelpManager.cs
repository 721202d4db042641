/*
 * Drives a three-page how-to-play overlay. Awake finds the pages by tag and then hides them. Each
 * button turns its own page off and the next or previous page on, setting both the CanvasGroup
 * alpha and the active state. Leaving the overlay, by going back from page 1 or forward from page
 * 3, requests the AdMob banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpManager : MonoBehaviour {

	// ヘルパー画面（説明書）のオブジェクト
	private GameObject panel_how1;
	private GameObject panel_how2;
	private GameObject panel_how3;

	void Awake()
	{
		// ヘルパー画面（説明書）の初期化
		panel_how1 = GameObject.FindGameObjectWithTag("howto1");
		// FindGameObjectWithTag only finds active objects, so all three panels must be active when
		// the scene loads; once Awake has hidden them, these cached references are the only way
		// they are reached.
		panel_how2 = GameObject.FindGameObjectWithTag("howto2");
		panel_how3 = GameObject.FindGameObjectWithTag("howto3");

		// 説明画面の非表示にする
		panel_how1.SetActive(false);
		panel_how2.SetActive(false);
		panel_how3.SetActive(false);
	}

	// 画面情報：遊び方
	public void btnHowToPlay()
	{
		// 第一画面を表示する
		panel_how1.SetActive(true);
		// Alpha is set back to 1 because leaving a page sets it to 0.
		panel_how1.GetComponent<CanvasGroup>().alpha = 1.0f;
	}

	// 遊び方説明画面１の戻るボタン
	public void btn1_back()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 0.0f;
		panel_how1.SetActive(false);

		//--- AdMobバナー表示 2018.06.11
		AdMob admob = SingletonMonoBehaviour<AdMob>.Instance;
		// Going back from the first page closes the overlay, so the banner is requested again
		// here.
		admob.RequestBanner();
	}
	// 遊び方説明画面１の次へボタン
	public void btn1_next()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 0.0f;

		// 第二画面を表示する
		panel_how2.GetComponent<CanvasGroup>().alpha = 1.0f;

		panel_how1.SetActive(false);
		// Alpha and the active state are changed together on every page change, so any page that
		// is shown has alpha 1.
		panel_how2.SetActive(true);
	}
	// 遊び方説明画面２の戻るボタン
	public void btn2_back()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 1.0f;
		panel_how2.GetComponent<CanvasGroup>().alpha = 0.0f;

		// Page 1 comes back with alpha 1 restored, since btn1_next had set it to 0.
		panel_how1.SetActive(true);
		panel_how2.SetActive(false);
	}
	// 遊び方説明画面２の次へボタン
	public void btn2_next()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 0.0f;
		panel_how2.GetComponent<CanvasGroup>().alpha = 0.0f;

		// 第三画面を表示する
		panel_how3.GetComponent<CanvasGroup>().alpha = 1.0f;

		// Page 1 is turned off again even though btn1_next already hid it.
		panel_how1.SetActive(false);
		panel_how2.SetActive(false);
		panel_how3.SetActive(true);
	}
	// 遊び方説明画面３の戻るボタン
	public void btn3_back()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 0.0f;
		panel_how2.GetComponent<CanvasGroup>().alpha = 1.0f;
		panel_how3.GetComponent<CanvasGroup>().alpha = 0.0f;


		panel_how1.SetActive(false);
		// Going back from page 3 leaves only page 2 showing.
		panel_how2.SetActive(true);
		panel_how3.SetActive(false);
	}
	// 遊び方説明画面３の次へボタン
	public void btn3_next()
	{
		// 非表示
		panel_how1.GetComponent<CanvasGroup>().alpha = 0.0f;
		panel_how2.GetComponent<CanvasGroup>().alpha = 0.0f;
		panel_how3.GetComponent<CanvasGroup>().alpha = 0.0f;

		panel_how1.SetActive(false);
		panel_how2.SetActive(false);
		// Finishing the last page closes every page, like the back button on page 1.
		panel_how3.SetActive(false);

		//--- AdMobバナー表示 2018.06.11
		AdMob admob = SingletonMonoBehaviour<AdMob>.Instance;
		admob.RequestBanner();
	}
}
