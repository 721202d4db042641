/*
 * Serializable record of an interrupted battle: position, floor, stats, turn counters, use flags,
 * items, boss defeat and summon-text flags, special enemies and boss coordinates.
 */
using System;
using System.Collections.Generic;

// バトルの中断セーブ（ES2 で保存）
[Serializable]
public class BattleSaveData
{
	public int iLastMapID;
	public int iPlayerX;
	public int iPlayerY;
	public int iNextX;
	public int iNextY;
	public int iFloor;
	public int iLV;
	public int iExp;
	public int iHP;
	public int iSP;
	public int iMAX_HP;
	public int iMAX_SP;
	public bool Poison;
	public int iBattleTurn;
	public int iWispTurn;
	public int iStopCount;
	public bool isUsedItem;
	public bool isUsedSkill;
	/// <summary>
	/// itemsList starts null, unlike specialEnemmyList, which starts as an empty list.
	/// </summary>
	public int[] itemsList;

	public bool iBossDefeat1;
	public bool iBossDefeat2;
	public bool iBossDefeat3;
	public bool iBossDefeat4;
	public bool iBossDefeatLast;
	public bool IsShowedSummonText1;
	public bool IsShowedSummonText2;
	public bool IsShowedSummonText3;
	public bool IsShowedSummonText4;
	public bool isShowBossSiren;
	public List<string> specialEnemmyList = new List<string>();

	// ボスの位置（-1 はまだ置かれていない）
	public int iBoss1_x = -1;
	public int iBoss1_y = -1;
	public int iBoss2_x = -1;
	public int iBoss2_y = -1;
	public int iBoss3_x = -1;
	public int iBoss3_y = -1;
	public int iBoss4_x = -1;
	public int iBoss4_y = -1;
	public int iBossLast_x = -1;
	public int iBossLast_y = -1;
}
