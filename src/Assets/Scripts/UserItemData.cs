/*
 * Tracks how many of each item type the player holds, in its own bsSaveData file named ItemSave.
 * The file is loaded lazily and, unlike UserData, is not set to auto-save; SaveFile writes it
 * explicitly. Counts live under Item<i>_Count keys, and isItemMax compares their total over
 * ConstUtil.ITEM_TYPE_MAX types against ITEM_MAX, which is 10.
 */
using System;
using UnityEngine;


public static class UserItemData {

	private static bsSaveData itemSaveData = null;
	public const int ITEM_MAX=10;

	private static bsSaveData ItemSaveData{
		get{ 

			if( itemSaveData == null )
			{
				itemSaveData = new bsSaveData ();
				itemSaveData.LoadFile ("ItemSave",bsFolderType.Data,true);
			}
			return itemSaveData;
		}
	}

	public static bool isItemMax{
		get{ return GetItemCount() >= ITEM_MAX; }
	}

	public static void SaveFile(){

		ItemSaveData.SaveFile (null, bsFolderType.Data, true);
	}

	public static void InitItemCount(){
		for(int i=0;i<ConstUtil.ITEM_TYPE_MAX;i++){
			ItemSaveData.DeleteData("Item"+i+"_Count");
		}
	}

	/// <summary>
	/// アイテム所有数の合計値表示
	/// </summary>
	/// <returns>The item count.</returns>
	public static int GetItemCount(){
		int count = 0;
		for(int i=0;i<ConstUtil.ITEM_TYPE_MAX;i++){
			count += GetItemCount(i);
		}
		return count;
	}
	/// <summary>
	/// インデックス（indexの数）持っているアイテムの数を表示
	/// </summary>
	/// <returns>The item count.</returns>
	/// <param name="index">Index.</param>
	public static int GetItemCount(int index){
		return ItemSaveData.LoadInt("Item"+index+"_Count");
	}

	/// <summary>
	/// インデックス（indexの数）持っているアイテムの数を増やす
	/// </summary>
	/// <returns>The item count.</returns>
	/// <param name="index">Index.</param>
	public static void AddItemCount(int index,int count=1){
		// Adds without clamping, so the total can pass ITEM_MAX unless callers check isItemMax
		// first.
		ItemSaveData.SaveInt("Item"+index+"_Count",GetItemCount(index)+count);
	}
}
