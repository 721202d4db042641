/*
 * Holds item data and difficulty-based trap chances for battle item boxes. LoadItemData must run
 * before any getter, since the getters index the array it fills.
 */
using UnityEngine;

public static class BattleItemData
{
	public const int ITEMDATA_MAX = 13;
	
	private class ItemData
	{
		public string name;
		public int gold;//  未使用
		public int dropEasy;//  未使用
		public int dropElse;//  未使用
		public string[] text = new string[2];
	}
	
	public enum TrapItemID
	{
		trap1 = 4,	// 床のトラップ
	}
	
	enum difficulty
	{
		easy,
		nomal,
		hard,
	}
	
	/// <summary>
	/// Percent chance of a trapped box, compared with a 0–99 roll in CreateItemBox: 20 on hard, 10
	/// otherwise.
	/// </summary>
	public static int GetTrap{
		get{
			if(BattleMap.isHard) {
				return 20;//20%
			}
			return 10;//10     10%
		}
	}
	
	/// <summary>
	/// Percent chance of a floor trap, checked before the box-trap roll: 50 on hard, 25 otherwise.
	/// </summary>
	public static int GetFloorTrap{
		get{
			if(BattleMap.isHard) {
				return 50;//50%
			}
			return 25;//25%
		}
	}
	
	private static ItemData[] data = new ItemData[ITEMDATA_MAX];
	
	/// <summary>
	/// Each slot gets a default entry before loading, so a missing file leaves a null name and null
	/// texts rather than a null slot. Fields are read in the order name, two texts, dropEasy,
	/// dropElse, gold.
	/// </summary>
	public static void LoadItemData()
	{
		bsFileReader fileRead = new bsFileReader();
		
		for(int i = 0; i < data.Length; i++) {
			fileRead = new bsFileReader();
			data[i] = new ItemData();//デフォルト値用に別にデータ作成
			
			if(!fileRead.LoadFile("Battle/ItemData/item" + i)) {
				continue;
			}
			
			data[i].name = fileRead.ReadString();
			for(int j = 0; j < 2; j++) {
				data[i].text[j] = fileRead.ReadString();
			}
			data[i].dropEasy = fileRead.ReadInt();
			data[i].dropElse = fileRead.ReadInt();
			data[i].gold = fileRead.ReadInt();
		}
		fileRead.Close();
	}
	
	/// <summary>
	/// Indexes the array directly, so an ID outside 0–12 throws IndexOutOfRangeException.
	/// </summary>
	public static string GetName(int id)
	{
		return data[id].name;
	}
	
	public static string GetText(int id, int index)
	{
		return data[id].text[index];
	}
	
	//  以下未使用
	public static int GetDrop(int id)
	{
		return data[id].dropEasy;
	}
	
	public static int GetGold(int id)
	{
		return data[id].gold;
	}
}
