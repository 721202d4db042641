/*
 * Tracks which title tiers the player has earned from UserData and marks their conditions on the
 * title screen. Each isFameTierN method checks UserData thresholds and sets flags that stay true
 * once set. The matching updateFameTextTierN reads only those flags, so the check must run before
 * the update for a tier to show anything. Condition Text objects are found by name on first use
 * and cached in fields. A tier heading turns green only when all of its conditions are met. Awake
 * removes this component when it is not Instance, and Start clears every flag.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FameChecker : SingletonMonoBehaviour<FameChecker> {

	// 称号獲得フラグ群
	private Boolean isFame00;	// 100匹
	private Boolean isFame10;	// 500ターン以内
	private Boolean isFame20;	// 400ターン以内
	private Boolean isFame21;	// 300ターン以内NG＆2週目で400ターン以内 => 400か300使い分けで達成
	private Boolean isFame30;	// 300ターン以内
	private Boolean isFame40;	// 200ターン以内
	private Boolean isFame41;	// アイテムを一度も使わない
	private Boolean isFame50;	// 100ターン以内
	private Boolean isFame51;	// スキルを一度も使わない
	private Boolean isFame52;	// 隊列を一度も変更しない => 使わないでクリア（アイテムを一度も使わない）。ビギナーのゲージ表示で良し

	// 称号条件の達成状況を表示するためのText
	private Text txt_cond00;
	private Text txt_cond01;
	private Text txt_cond10;
	private Text txt_cond11;
	private Text txt_cond12;
	private Text txt_cond20;
	private Text txt_cond21;
	private Text txt_cond22;
	private Text txt_cond23;
	private Text txt_cond30;
	private Text txt_cond31;
	private Text txt_cond32;
	private Text txt_cond33;
	private Text txt_cond34;
	private Text txt_cond40;
	private Text txt_cond41;
	private Text txt_cond42;
	private Text txt_cond43;
	private Text txt_cond44;
	private Text txt_cond45;
	private Text txt_cond50;
	private Text txt_cond51;
	private Text txt_cond52;
	private Text txt_cond53;
	private Text txt_cond54;
	private Text txt_cond55;

	/// <summary>
	/// Latched: once EnemyKillCount reaches 100 the flag stays true on later calls even if the
	/// count reads lower. The method returns the flag, not the current comparison.
	/// </summary>
	public Boolean isFameTier0()
	{
		if (UserData.EnemyKillCount >= 100) {
			isFame00 = true;
		}
		return isFame00;
	}

	public Boolean isFameTier1 ()
	{
		// The <= comparison means a best of exactly 500 qualifies. A 350-turn best sets this tier
		// and tier 2, but not tier 3.
		if (UserData.MinTurn <= 500) {
			isFame10 = true;
		}
		return isFame10;
	}

	public Boolean isFameTier2 ()
	{
		if (UserData.MinTurn <= 400) {
			isFame20 = true;
		}
		return isFame20;
	}

	public Boolean isFameTier3()
	{
		if (UserData.MinTurn <= 300) {
			isFame30 = true;
		}
		return isFame30;
	}

	/// <summary>
	/// Sets both tier-4 flags but returns only the no-item flag. The heading in updateFameTextTier4
	/// needs both flags.
	/// </summary>
	public Boolean isFameTier4()
	{
		if (UserData.MinTurn <= 200) {
			isFame40 = true;
		}
		if (UserData.ClearWithoutItem) {
			isFame41 = true;
		}
		return isFame41;
	}

	/// <summary>
	/// Sets three flags, with isFame52 read from ClearWithoutItem, the same source as isFame41.
	/// Only the no-skill flag is returned.
	/// </summary>
	public Boolean isFameTier5()
	{
		if (UserData.MinTurn <= 100) {
			isFame50 = true;
		}
		if (UserData.ClearWithoutSkill) {
			isFame51 = true;
		}
		if (UserData.ClearWithoutItem) {
			isFame52 = true;
		}
		return isFame51;
	}

	// 称号獲得画面の一番上のタイトルの表示
	private void updateMedalTextHead(Text titleText)
	{
		// 称号獲得ならば緑色
		titleText.text = "称号獲得！";
		titleText.color = Color.green;
	}

	// 獲得済みの条件をに表示を更新する
	public void updateFameTextTier0()
	{
		// 100匹討伐
		if (isFame00)
		{
			// 条件１
			if (this.txt_cond00 == null) this.txt_cond00 = GameObject.Find("condition00").GetComponent<Text>();
			setConditionGreen(this.txt_cond00);
		}

		// 称号ステージクリア
		if (isFame00) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head0").GetComponent<Text>());}
	}

	/// <summary>
	/// Like the other update methods, this reads only the flags, so nothing changes unless
	/// isFameTier1 has run first. The heading is looked up by tag on every call and is not cached.
	/// </summary>
	public void updateFameTextTier1()
	{
		// 500ターン以内
		if (isFame10)
		{
			// 条件１
			if (this.txt_cond10 == null) this.txt_cond10 = GameObject.Find("condition10").GetComponent<Text>();
			setConditionGreen(this.txt_cond10);
		}

		// 称号ステージクリア
		if (isFame10) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head1").GetComponent<Text>());}
	}

	public void updateFameTextTier2()
	{
		// 400ターン以内
		if (isFame20)
		{
			// 条件１
			if (this.txt_cond20 == null) this.txt_cond20 = GameObject.Find("condition20").GetComponent<Text>();
			setConditionGreen(this.txt_cond20);
		}

		// 称号ステージクリア
		if (isFame20) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head2").GetComponent<Text>());}
	}

	public void updateFameTextTier3()
	{
		// 300ターン以内
		if (isFame30)
		{
			// 条件１
			if (this.txt_cond30 == null) this.txt_cond30 = GameObject.Find("condition30").GetComponent<Text>();
			setConditionGreen(this.txt_cond30);
		}

		// 称号ステージクリア
		if (isFame30) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head3").GetComponent<Text>());}
	}

	public void updateFameTextTier4()
	{
		// Each condition turns green on its own, but the heading needs both flags. For example, a
		// 150-turn clear that used items greens only the first condition.
		if (isFame40)
		{
			// 条件１
			if (this.txt_cond40 == null) this.txt_cond40 = GameObject.Find("condition40").GetComponent<Text>();
			setConditionGreen(this.txt_cond40);
		}
		if (isFame41)
		{
			// 条件２
			if (this.txt_cond41 == null) this.txt_cond41 = GameObject.Find("condition41").GetComponent<Text>();
			setConditionGreen(this.txt_cond41);
		}

		// 称号ステージクリア
		if (isFame40 && isFame41) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head4").GetComponent<Text>());}
	}

	public void updateFameTextTier5()
	{
		// 100ターン以内
		if (isFame50)
		{
			// 条件１
			if (this.txt_cond50 == null) this.txt_cond50 = GameObject.Find("condition50").GetComponent<Text>();
			setConditionGreen(this.txt_cond50);
		}
		if (isFame51)
		{
			// 条件２
			if (this.txt_cond51 == null) this.txt_cond51 = GameObject.Find("condition51").GetComponent<Text>();
			setConditionGreen(this.txt_cond51);
		}
		// The heading check after this block needs all three tier-5 flags.
		if (isFame52)
		{
			// 条件３
			if (this.txt_cond52 == null) this.txt_cond52 = GameObject.Find("condition52").GetComponent<Text>();
			setConditionGreen(this.txt_cond52);
		}

		// 称号ステージクリア
		if (isFame50 && isFame51 && isFame52) {updateMedalTextHead(GameObject.FindGameObjectWithTag("title_head5").GetComponent<Text>());}
	}

	/// <summary>
	/// 称号画面の条件成功を緑文字にする
	/// </summary>
	/// <param name="txt">条件表示のText</param>
	private void setConditionGreen(Text txt)
	{
		// Writes a fixed achieved label; no method here sets the text back.
		txt.text = "達成";
		txt.color = Color.green;
	}

	void Awake()
	{
		// Destroys only this component, not its GameObject, and returns before any other setup.
		if (this != Instance) {Destroy(this);return;}
	}

	// Use this for initialization
	void Start()
	{
		initFame();
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Resets only the flags; cached Text references are kept.
	/// </summary>
	private void initFame()
	{
		isFame00 = false;
		isFame10 = false;
		isFame20 = false;
		isFame30 = false;
		isFame40 = isFame41 = false;
		isFame50 = isFame51 = isFame52 = false;
	}
}
