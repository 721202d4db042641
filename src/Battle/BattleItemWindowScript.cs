/*
 * A battle menu with an item column and a skill column, all held in static state. Awake builds the
 * row prefabs, using a skill count chosen from the saved job, and fills both columns. Open
 * refreshes both lists, selects the first entry and turns off the text window's auto text, and
 * Close restores it. While the window is active, Update turns touches and keys into assignments to
 * the SelectIndex and ItemOrSkill setters, which wrap the index, redraw the description text and
 * move the cursor sprite. Confirming closes the window before the chosen item or skill is used.
 */
using UnityEngine;
using System.Collections.Generic;

//===== スキルウィンドウクラス =====
public class BattleItemWindowScript : MonoBehaviour {
	/// <summary>
	/// Builds the wrapper for the "ItemWindow/Window" GUI object on first use, and again whenever
	/// the wrapper or its object is null.
	/// </summary>
	public static bsSprite WindowObject {
		get {
			if(windowObject == null || windowObject.gameObject == null) {
				windowObject = new bsSprite();
				windowObject.gameObject = bsWindow.FindGuiObject("ItemWindow/Window");
			}
			return windowObject;
		}
	}
	
	//===== 各プロパティー =====
	//-- 選択中スキル
	enum itemOrSkill {Item, Skill};
	private static bsSprite windowObject = null;
	private static itemOrSkill iors = itemOrSkill.Item;
	private static int selectIndex = 0;
	private static List<int> itemList = new List<int>();
	private static int SKILL_NUM = BattleSkillData.SKILLDATA_MAX;
	private static bsSprite selectSprite = new bsSprite();
	private static int copyAutoText = 0;
	private static itemOrSkill ItemOrSkill {
		get { return iors; }
		// Switching column re-applies SelectIndex so the index is wrapped into the new column's
		// range and the text refreshes. For example, skill index 8 becomes item index 0 when there
		// are three item entries. The cursor position set here is then overwritten by that call.
		set { 
			iors = value;
			float x = (iors == itemOrSkill.Item ? 30 : 350);
			float y = (iors == itemOrSkill.Item ? 0 : 40);
			selectSprite.xy = new Vector2(x, 100 + y + SelectIndex*40);
			SelectIndex = SelectIndex;
		}
	}
	
	private static int SelectIndex {
		get { return selectIndex; }
		set { 
			// With no items, the item column is skipped by forcing the skill column. That
			// assignment re-enters this setter once with the skill range, and then this call
			// carries on.
			if(itemList.Count == 0 && ItemOrSkill == itemOrSkill.Item) {
				ItemOrSkill = itemOrSkill.Skill;
			}
			selectSprite.ActiveObject = true;
			
			selectIndex = value;
			// Any negative value becomes the last index of the current column, and any value at or
			// past its end becomes 0. With six skills, -1 becomes 5.
			if(ItemOrSkill == itemOrSkill.Item) {
				if(selectIndex < 0) {
					selectIndex = itemList.Count-1;
				}
				else if(selectIndex >= itemList.Count) {
					selectIndex = 0;
				}
			}
			else {
				if(selectIndex < 0) {
					selectIndex = SKILL_NUM-1;
				}
				else if(selectIndex >= SKILL_NUM) {
					selectIndex = 0;
				}
			}
			
			//--- テキスト ---
			BattleMainScript.TextWindow.InitText();
			// Up to two description lines are shown for the selected entry, and a line whose text
			// is "NONE" is left out.
			for(int n=0; n<2; n++) {
				if(ItemOrSkill == itemOrSkill.Item) {
					if(BattleItemData.GetText(itemList[selectIndex], n) == "NONE") { continue; }
					BattleMainScript.TextWindow.SetText(BattleItemData.GetText(itemList[selectIndex], n));
				}
				else {
					if(BattleSkillData.GetText(selectIndex, n) == "NONE") {continue;}
					BattleMainScript.TextWindow.SetText(BattleSkillData.GetText(selectIndex, n));
				}
			}
			
			//--- カーソル ---
			float x = (iors == itemOrSkill.Item ? 30 : 350);
			float y = (iors == itemOrSkill.Item ? -35 : 0+5);
			// Cursor y is 100 plus a column offset plus 40 per row. Item row 2 gives 100 - 35 + 80
			// = 145, and skill row 2 gives 100 + 5 + 80 = 185.
			selectSprite.xy = new Vector2(x, 100 + y + selectIndex*40);
		}

	}

	//===== 状態プロパティー =====
	public static bool isOpen {
		get {
			return WindowObject.ActiveObject;
		}
	}
	
	//===== プロパティーメソッド =====
	//--- ウィンドウを開く ---
	public static void Open () {
		WindowObject.ActiveObject = true;
		UpdateItemList();
		UpdateSkillList();
		SelectIndex = 0;
		
		// The text window's auto-text time is saved here and set to -1 while the menu is open, and
		// Close puts the saved value back.
		copyAutoText = BattleMainScript.TextWindow.AutoTextTime;
		BattleMainScript.TextWindow.AutoTextTime = -1;
	}

	//--- ウィンドウを閉じる ---
	public static void Close () {
		WindowObject.ActiveObject = false;
		BattleMainScript.TextWindow.AutoTextTime = copyAutoText;
		BattleMainScript.TextWindow.InitText();
	}
		
	/// <summary>
	/// Adds one entry per unit held, so an item type with count 3 fills three consecutive rows.
	/// Only the first ten entries get a visible row, and rows past the end of the list are hidden.
	/// </summary>
	private static void UpdateItemList() {
		itemList.Clear();
		for(int i=0; i<ConstUtil.ITEM_TYPE_MAX; i++) {
			for(int j=0; j<UserItemData.GetItemCount(i); j++) {
				itemList.Add(i);
			}
		}

		for(int i=0; i<10; i++) {
			if(i >= itemList.Count) {
				WindowObject.Find("Item" + i).SetActive(false);
			}
			else {
				WindowObject.Find("Item" + i).SetActive(true);
				WindowObject.Find("Item" + i + "/Name").GetComponent<bsFontSpriteScript>().text = BattleItemData.GetName(itemList[i]);
			}
		}
	}
	
	/// <summary>
	/// Shows each skill's name and its SP cost right-aligned to three characters. Both are greyed
	/// when the player's current SP is below the cost.
	/// </summary>
	private static void UpdateSkillList() {
		for(int i=0; i<SKILL_NUM; i++) {
			WindowObject.Find("Skill" + i).SetActive(true);
			bsFontSpriteScript nameSprite = WindowObject.Find("Skill" + i + "/Name").GetComponent<bsFontSpriteScript>();
			bsFontSpriteScript costSprite = WindowObject.Find("Skill" + i + "/SP").GetComponent<bsFontSpriteScript>();

			nameSprite.text = BattleSkillData.GetName(i);
			costSprite.text = string.Format("{0,3}", BattleSkillData.GetCostSP(i));

			if(BattlePlayerScript.player.Sp < BattleSkillData.GetCostSP(i)) {
				nameSprite.color = Color.gray;
				costSprite.color = Color.gray;
			}
			else {
				nameSprite.color = Color.white;
				costSprite.color = Color.white;
			}
		}
	}

	//-- 初期化処理 --
	void Awake () {
		selectSprite.gameObject = WindowObject.Find("Select");

		// The saved job sets how many skills appear: six for the two listed jobs, SKILLDATA_MAX
		// for others. This must run before the prefab loop and UpdateSkillList, which both count
		// up to SKILL_NUM.
		int jobid = PlayerPrefs.GetInt("JOB");
		if(jobid == ConstUtil.Job_Adventure || jobid == ConstUtil.JOB_Thief) {
			SKILL_NUM = 6;
		}
		else {
			SKILL_NUM = BattleSkillData.SKILLDATA_MAX;
		}
		
		// Item rows are stacked 40 pixels apart from y 65, and skill rows sit at x 370, one row
		// lower.
		for(int i=0; i<10; i++) {
			bsWindow.CreatePrefab(WindowObject.gameObject, 
				new Vector2(50, 65 + i*40), 
				"Battle/Prefab/ItemMenu", "Item" + i);
		}

		for(int i=0; i<SKILL_NUM ; i++) {
			bsWindow.CreatePrefab(windowObject.gameObject, 
				new Vector2(370, 65 + i*40 + 40), 
				"Battle/Prefab/SkillMenu", "Skill" + i);
		}

		UpdateItemList();
		UpdateSkillList();

	}
	
	//-- スクリプト開始 --
	void Start () 
	{
	
	}
	
	//-- 毎フレーム更新 --
	void Update () 
	{
		if(!isOpen) { return; }

		//--- タッチによるコマンド選択 ---
		for(int i=0; i<itemList.Count; i++) {
			if(bsTouch.GetTouchObject(WindowObject.Find("Item" + i)) == bsTouchStatus.End) {
				ItemOrSkill = itemOrSkill.Item;
				SelectIndex = i;
			}
		}
		
		for(int i=0; i<SKILL_NUM; i++) {
			if(bsTouch.GetTouchObject(WindowObject.Find("Skill" + i)) == bsTouchStatus.End) {
				ItemOrSkill = itemOrSkill.Skill;
				SelectIndex = i;
			}
		}
		
		//--- 十字キーによるコマンド選択 ---
		if(BattleKey.GetKeyStatus(BattleKeyType.Up) == bsTouchStatus.End) {
			// Up and Down step the index by one, and the setter wraps it at either end.
			SelectIndex--;
		}
		if(BattleKey.GetKeyStatus(BattleKeyType.Down) == bsTouchStatus.End) {
			SelectIndex++;
		}
		
		if(BattleKey.GetKeyStatus(BattleKeyType.Right) == bsTouchStatus.End
				|| BattleKey.GetKeyStatus(BattleKeyType.Left) == bsTouchStatus.End) {
			if(ItemOrSkill == itemOrSkill.Item) {
				ItemOrSkill = itemOrSkill.Skill;
			}
			else {
				ItemOrSkill = itemOrSkill.Item;
			}
		}

		//--- 選択の決定 ---
		if(BattleKey.GetKeyStatus(BattleKeyType.ButtonA) == bsTouchStatus.End) {
			// Close runs first, so the auto-text time is restored before the item or skill takes
			// effect.
			Close();

			if(ItemOrSkill == itemOrSkill.Item) {
				BattlePlayerScript.player.UseItem(itemList[SelectIndex], false);
			}
			else {
				BattlePlayerScript.player.UseSkill(SelectIndex);
			}
		}
	}
}
