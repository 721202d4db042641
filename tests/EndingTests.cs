/*
 * Drives the opening, ending, staff-roll, help, mail and fairy components through the test host,
 * building each scene's objects by hand when the scene loads. The scene builders create an
 * inactive canvas, attach the controller under test and activate the canvas last, so the
 * controller starts with every named child already in place. Each test then advances time with
 * Frames or Seconds and checks labels, audio, saved prefs, logged URLs and the active scene name.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class EndingTests : GameTest
{
	static AudioSource Bgm { get { return BgmManager.Instance.GetComponent<AudioSource>(); } }
	static Text Label(string name) { return GameObject.Find(name).GetComponent<Text>(); }

	// uGUI のキャンバス（スタート文字と、タグ op_text の流れる文）。最後に SetActive(true)
	static GameObject Canvas(bool scroll)
	{
		GameObject canvas = Child(null, "Canvas");
		canvas.SetActive(false);
		if (scroll) {
			Child(canvas, "txt_start").AddComponent<Text>();
			GameObject text = Child(canvas, "Story");
			text.tag = "op_text";
			// The text starts 140 units below -200, where the opening and staff-roll tests expect
			// it to stop, so a test can see it still moving just before the 2 s mark.
			text.transform.localPosition = new Vector3(0, -340, 0);
		}
		return canvas;
	}

	static void OpeningScene()
	{
		GameObject canvas = Canvas(true);
		Child(canvas, "OpeningControl").AddComponent<OpeningControl>();
		canvas.SetActive(true);
	}

	static void EndingScene()
	{
		GameObject canvas = Canvas(false);
		// The ending controller finds these labels by name, so the names must match exactly.
		foreach (string n in new[] { "text_username", "text_bonus", "newrecord", "txt_turn" }) Child(canvas, n).AddComponent<Text>();
		GameObject player = Child(canvas, "image_player");
		player.AddComponent<Image>();
		player.AddComponent<EndingEffect>();
		for (int i = 0; i < 5; i++) {
			GameObject firework = Child(canvas, "2D_Firework_" + i);
			firework.AddComponent<ParticleSystem>();
			// 44100 × 60 samples at 44100 Hz make a one-minute clip, which outlasts every wait
			// here, so once a firework's sound starts, isPlaying stays true whenever Fireworks
			// counts.
			firework.AddComponent<AudioSource>().clip = AudioClip.Create("Sound/firework", 44100 * 60, 1, 44100, false);
		}
		Child(canvas, "SocialObject").AddComponent<SocialControl>();
		Child(canvas, "EndingControl").AddComponent<EndingControl>();
		canvas.SetActive(true);
	}

	static void StaffRollScene()
	{
		GameObject canvas = Canvas(true), staff = Child(canvas, "staffroll");
		Ending2Control control = Child(canvas, "Ending2Control").AddComponent<Ending2Control>();
		foreach (string n in new[] { "text1", "text2", "text3", "logo" }) {
			// The logo sits directly under the canvas while the three texts sit under staffroll,
			// so the test's GameObject.Find("logo") succeeds only once the logo is made active.
			// Only text1 starts active.
			GameObject obj = Child(n == "logo" ? canvas : staff, n);
			obj.SetActive(n == "text1");
			// The controller reads these private fields instead of looking the objects up, so
			// reflection fills them before the canvas is activated.
			typeof(Ending2Control).GetField(n, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, obj);
		}
		typeof(Ending2Control).GetField("staffroll", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(control, staff);
		// staffroll is hidden only after its field is set; the timing test expects it to appear at
		// about 7 s.
		staff.SetActive(false);
		canvas.SetActive(true);
	}

	static int Fireworks()
	{
		int playing = 0;
		for (int i = 0; i < 5; i++) {
			GameObject firework = GameObject.Find("2D_Firework_" + i);
			// A firework counts only if both its particles and its sound are playing.
			if (firework.GetComponent<ParticleSystem>().isPlaying && firework.GetComponent<AudioSource>().isPlaying) playing++;
		}
		return playing;
	}

	[Fact]
	public void OpeningScrollsThenStartGoesToNameSettingOrCamp()
	{
		LoadScene(ConstUtil.SCENE_OPENING, OpeningScene);
		Frames(1);
		Assert.Equal("BGM/Story", Bgm.clip.name);
		Assert.True(Bgm.isPlaying);
		Transform text = GameObject.FindGameObjectWithTag("op_text").transform;
		// 1.9 s is about 114 frames: the text must have left -340 but not reached -200, and
		// neither the start label nor the viewed flag may exist yet.
		Seconds(1.9f);
		Assert.InRange(text.localPosition.y, -339f, -201f);
		Assert.False(Label("txt_start").enabled);
		Assert.False(PlayerPrefs.HasKey(ConstUtil.PREF_OP_VIEWED));
		Seconds(0.2f);
		// By about 2.1 s the text has stopped exactly at -200, and the label and the viewed flag
		// appear together.
		Assert.Equal(-200f, text.localPosition.y);
		Assert.True(Label("txt_start").enabled);
		Assert.Equal(1, PlayerPrefs.GetInt(ConstUtil.PREF_OP_VIEWED));
		UnityEngine.Object.FindObjectOfType<OpeningControl>().btnStart();
		Frames(1);
		Assert.Equal("Scene_UserNameSetting", Scene);
		Assert.False(Bgm.isPlaying);
		UserData.UserName = "ゆうしゃ";
		// Reloading rebuilds the objects through LoadScene's sceneLoaded handler; once a user name
		// is set, the same button skips name entry.
		SceneManager.LoadScene(ConstUtil.SCENE_OPENING);
		Frames(2);
		UnityEngine.Object.FindObjectOfType<OpeningControl>().btnStart();
		Frames(1);
		Assert.Equal("camp_new", Scene);
	}

	[Fact]
	public void EndingShowsTheClearGivesDiamondsFiresAndShares()
	{
		PlayerPrefs.SetString(ConstUtil.USER_NAME, "ゆうしゃ");
		PlayerPrefs.SetInt(ConstUtil.JOB, 3);
		PlayerPrefs.SetInt(ConstUtil.CLEAR_TURN_NOW, 250);
		PlayerPrefs.SetInt(ConstUtil.NEW_RECORD, 1);
		LoadScene(ConstUtil.SCENE_ENDING, EndingScene);
		Frames(1);
		Assert.Equal("BGM/bgm_gameclear", Bgm.clip.name);
		Assert.Equal("ゆうしゃ", Label("text_username").text);
		// Job 3 selects the sprite named images/player3.
		Assert.Equal("images/player3", GameObject.Find("image_player").GetComponent<Image>().sprite.name);
		// A clear that was not continued, with a new record, grants 30 coins and shows both the
		// bonus and the record labels.
		Assert.Equal(30, UserData.CoinCount);
		Assert.True(Label("text_bonus").enabled && Label("newrecord").enabled);
		Assert.Equal("250", Label("txt_turn").text);
		// Fireworks start staggered: after one frame some but not all five play, and after 4.5 s
		// (270 frames) all five do.
		Assert.InRange(Fireworks(), 1, 4);
		Seconds(4.5f);
		Assert.Equal(5, Fireworks());
		GameObject.Find("EndingControl").GetComponent<EndingControl>().btnShare();
		string url = Assert.Single(EngineHost.OpenedURLs);
		Assert.StartsWith("https://twitter.com/intent/tweet?text=", url);
		// The URL is percent-encoded, so the message is checked after unescaping; it carries the
		// name and the turn count of 250.
		Assert.Contains("勇者ゆうしゃは250ターン", Uri.UnescapeDataString(url));
		GameObject.Find("EndingControl").GetComponent<EndingControl>().btnStart();
		Frames(1);
		// With no hard-clear flag saved, the start button returns to title2 and stops the music.
		Assert.Equal("title2", Scene);
		Assert.False(Bgm.isPlaying);
	}

	[Fact]
	public void ContinuedClearHasNoBonusNoFireworksAndHardClearGoesToStaffRoll()
	{
		PlayerPrefs.SetInt(ConstUtil.IS_CONTINUED, 1);
		PlayerPrefs.SetInt(ConstUtil.KEY_HARD_CLEAR, 1);
		LoadScene(ConstUtil.SCENE_ENDING, EndingScene);
		// 5 s is 300 frames, past the 270 at which a normal clear has all five fireworks, so zero
		// here shows none were started.
		Seconds(5);
		Assert.Equal(0, UserData.CoinCount);
		Assert.False(Label("text_bonus").enabled || Label("newrecord").enabled);
		// With no clear turn stored, the turn label reads 999.
		Assert.Equal("999", Label("txt_turn").text);
		Assert.Equal(0, Fireworks());
		GameObject.Find("EndingControl").GetComponent<EndingControl>().btnStart();
		Frames(1);
		// The hard-clear flag sends the start button to the staff roll instead of the title.
		Assert.Equal("ending_2", Scene);
	}

	[Fact]
	public void StaffRollRunsOnItsTimings()
	{
		LoadScene(ConstUtil.SCENE_ENDING2, StaffRollScene);
		Frames(1);
		Assert.Equal("BGM/maintheme", Bgm.clip.name);
		GameObject text = GameObject.FindGameObjectWithTag("op_text");
		GameObject staff = Find(GameObject.Find("Canvas"), "staffroll");
		Func<string, bool> on = n => staff.transform.Find(n).gameObject.activeSelf;
		Func<bool>[] steps = {
			() => text.transform.localPosition.y == -200f,
			() => staff.activeSelf && !text.activeSelf && on("text1"),
			() => on("text2") && !on("text1"),
			() => on("text3") && !on("text2"),
			() => GameObject.Find("logo") != null && !on("text3"),
			() => Label("txt_start").enabled,
		};
		float[] at = { 2, 7, 12, 17, 20, 23 };
		float now = 0;
		for (int i = 0; i < steps.Length; i++) {
			// Each step must be false 0.2 s before its time and true 0.2 s after. For step 1 the
			// wait is 7 − 2.2 − 0.2 = 4.6 s from the 2.2 s mark, so the staff roll is checked
			// hidden at 6.8 s and shown at 7.2 s. The margin absorbs Seconds rounding up to whole
			// frames.
			Seconds(at[i] - now - 0.2f);
			Assert.False(steps[i](), "step " + i);
			Seconds(0.4f);
			Assert.True(steps[i](), "step " + i);
			// now is the elapsed time after this step's second check.
			now = at[i] + 0.2f;
		}
		GameObject.Find("Ending2Control").GetComponent<Ending2Control>().btnStart();
		Frames(1);
		Assert.Equal("title2", Scene);
		Assert.False(Bgm.isPlaying);
	}

	static int Page(GameObject[] pages)
	{
		// shown holds the 1-based number of the active page, so 0 means the help is closed.
		int shown = 0;
		for (int i = 0; i < 3; i++) {
			if (!pages[i].activeSelf) continue;
			// A second active page would find shown already set and fail, so at most one page may
			// be visible.
			Assert.Equal(0, shown);
			Assert.Equal(1f, pages[i].GetComponent<CanvasGroup>().alpha);
			shown = i + 1;
		}
		return shown;
	}

	[Fact]
	public void HowToPlayPagesAndClosingAsksForBanner()
	{
		GameObject canvas = Canvas(false);
		GameObject[] pages = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			pages[i] = Child(canvas, "panel_how" + (i + 1));
			pages[i].tag = "howto" + (i + 1);
			pages[i].AddComponent<CanvasGroup>();
		}
		Child(canvas, "AdMob").AddComponent<AdMob>();
		HelpManager help = Child(canvas, "HelpManager").AddComponent<HelpManager>();
		canvas.SetActive(true);
		Assert.Equal(0, Page(pages));
		help.btnHowToPlay();
		Assert.Equal(1, Page(pages));
		help.btn1_next();
		Assert.Equal(2, Page(pages));
		help.btn2_next();
		Assert.Equal(3, Page(pages));
		help.btn3_back();
		Assert.Equal(2, Page(pages));
		help.btn2_back();
		Assert.Equal(1, Page(pages));
		help.btn1_back();
		Assert.Equal(0, Page(pages));
		help.btnHowToPlay();
		help.btn1_next();
		help.btn2_next();
		help.btn3_next();
		Assert.Equal(0, Page(pages));
		// Two closings happened, the back from page 1 and the next from page 3, and each must
		// request the banner once.
		Assert.Equal(2, EngineHost.Log.Count(l => l.StartsWith("AdMob: banner requested")));
	}

	[Fact]
	public void SupportMailOpensMailtoWithDeviceOsAndLanguage()
	{
		Child(null, "Mailer").AddComponent<OpenMailer>().OpenMail();
		string url = Assert.Single(EngineHost.OpenedURLs);
		Assert.StartsWith("mailto:support@mail.example?subject=" + Uri.EscapeDataString("ぎゅうぎゅうモンスターズ") + "&body=", url);
		// Adding 6, the length of "&body=", skips the marker, and the remainder is unescaped
		// before its lines are checked.
		string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
		Assert.Contains("Device   : " + SystemInfo.deviceModel + "\n", body);
		Assert.Contains("OS       : " + SystemInfo.operatingSystem + "\n", body);
		Assert.Contains("Language : " + Application.systemLanguage + "\n", body);
	}

	[Fact]
	public void FairyBobsOnASineEveryOtherFixedFrame()
	{
		GameObject fairy = Child(null, "Fairy");
		fairy.transform.position = new Vector3(3, 1, 0);
		float amplitude = fairy.AddComponent<FairyControl>().amplitude, y = 1;
		for (int frame = 1; frame <= 200; frame++) {
			Frames(1);
			// Only even frames move the fairy, by amplitude · sin(2π·(frame mod 200)/199). Frame 2
			// adds amplitude · sin(4π/199), and frame 200 wraps to 0 and adds sin 0 = 0.
			if (frame % 2 == 0) y += amplitude * Mathf.Sin(Mathf.PI * 2 * (frame % 200) / 199);
			// Four decimal places tolerate float error accumulating over 100 steps.
			Assert.Equal(y, fairy.transform.position.y, 4);
		}
		// The bobbing must leave x at its starting 3.
		Assert.Equal(3f, fairy.transform.position.x);
	}
}
