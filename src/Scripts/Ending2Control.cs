/*
 * Plays the second ending. The story text scrolls up, then a timed staff roll runs, and a start
 * prompt finally appears that leads back to the title. iTween calls completeOP when the scroll
 * ends, and that method starts the doStaffRoll coroutine; the prompt text stays hidden from Awake
 * until that coroutine's last step.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ending2Control : MonoBehaviour {

    private GameObject obj_text;
    private Text txt_start;

    [SerializeField]
    private GameObject staffroll;
    [SerializeField]
    private GameObject text1;
    [SerializeField]
    private GameObject text2;
    [SerializeField]
    private GameObject text3;
    [SerializeField]
    private GameObject logo;

    void Awake()
    {
        txt_start = GameObject.Find("txt_start").GetComponent<Text>();
        txt_start.enabled = false;
    }

	// Use this for initialization
	void Start () {
        // BGM
        BgmManager.Instance.Play("maintheme");

        obj_text = GameObject.FindGameObjectWithTag("op_text");
        // iTween calls "completeOP" by name on this gameObject, so renaming that method quietly
        // stops the staff roll; at speed 70 the scroll time depends on the distance to y = -200.
        iTween.MoveTo(obj_text, iTween.Hash(
            "y", -200,
            "islocal", true,
            "speed", 70.0f,
            "easeType", "linear",
            "oncomplete", "completeOP",
            "oncompletetarget", gameObject
        ));
	}

    void completeOP()
    {
        // スタッフロールを開始する
        StartCoroutine(doStaffRoll());
    }

    /// <summary>
    /// The steps fire 5, 10, 15, 18 and 21 seconds after the scroll ends; text1 is assumed to be
    /// showing inside staffroll when it gets hidden at the second step.
    /// </summary>
    IEnumerator doStaffRoll()
    {
        yield return new WaitForSeconds(5f);
        obj_text.SetActive(false);
        staffroll.SetActive(true);

        yield return new WaitForSeconds(5f);
        text1.SetActive(false);
        text2.SetActive(true);

        yield return new WaitForSeconds(5f);
        text2.SetActive(false);
        text3.SetActive(true);

        yield return new WaitForSeconds(3f);
        text3.SetActive(false);
        logo.SetActive(true);

        yield return new WaitForSeconds(3f);
        txt_start.enabled = true;
    }

    public void btnStart()
    {
        BgmManager.Instance.StopImmediately();

        // タイトル画面
        bsGame.LoadScene("title2");
    }

	// Update is called once per frame
	void Update () {
	}
}
