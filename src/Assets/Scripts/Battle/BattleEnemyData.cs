/*
 * Static table of regular enemies and bosses, filled by LoadEnemyData from the Resources key/value
 * list Battle/EnemyData/enemy. Keys are a prefix plus the index, e.g. lv5, name5, bosslv2.
 * LoadEnemyData must run before any getter, since the arrays hold null until then. An id outside
 * 0–99 or a boss outside 0–9 throws IndexOutOfRangeException.
 */
using UnityEngine;

public static class BattleEnemyData
{
	public const int ENEMYDATA_MAX = 100;//  通常エネミーのID（＝レベル）0〜99
	public const int BOSSDATA_MAX = 10;//  ボス番号 1〜9（0は未使用）
	
	private class EnemyData
	{
		public int lv;
		public string name = string.Empty;
		public int textureID;//  0 はレアエネミー（出現時にID30になる）
	}
	
	private class BossData
	{
		public int lv;
		public string name = string.Empty;
		public int textureID;
		public string startText = string.Empty;//  出現時のセリフ
		public string endText = string.Empty;//  撃破時のセリフ
	}
	
	private static EnemyData[] data = new EnemyData[ENEMYDATA_MAX];
	private static BossData[] bossData = new BossData[BOSSDATA_MAX];
	
	//  ボス出現メッセージを表示済みか（セーブデータと相互に引き継ぐ）
	public static bool IsShowedSummonText1;
	public static bool IsShowedSummonText2;
	public static bool IsShowedSummonText3;
	public static bool IsShowedSummonText4;
	
	public static void LoadEnemyData()
	{
		bsFileReader fileRead = new bsFileReader();
		// If the list fails to load, the ReadList calls find no keys, so every entry gets 0 or an
		// empty string.
		fileRead.LoadList("Battle/EnemyData/enemy");
		
		//  通常エネミー
		for(int i = 0; i < data.Length; i++) {
			data[i] = new EnemyData();
			data[i].lv = fileRead.ReadListInt("lv" + i);
			data[i].name = fileRead.ReadListString("name" + i);
			data[i].textureID = fileRead.ReadListInt("tex" + i);
		}
		
		//  ボス
		for(int i = 0; i < bossData.Length; i++) {
			bossData[i] = new BossData();
			bossData[i].lv = fileRead.ReadListInt("bosslv" + i);
			bossData[i].name = fileRead.ReadListString("bossname" + i);
			bossData[i].textureID = fileRead.ReadListInt("bosstex" + i);
			bossData[i].startText = fileRead.ReadListString("bossstart" + i);
			bossData[i].endText = fileRead.ReadListString("bossend" + i);
		}
		fileRead.Close();
		
		//  新しいバトルは未表示から（中断データからの再開時はBattleMapがセーブの値で上書き）
		IsShowedSummonText1 = false;
		IsShowedSummonText2 = false;
		IsShowedSummonText3 = false;
		IsShowedSummonText4 = false;
	}
	
	//  通常エネミー
	public static int GetLv(int id)
	{
		// Throws NullReferenceException until LoadEnemyData has filled the array.
		return data[id].lv;
	}
	
	public static string GetName(int id)
	{
		return data[id].name;
	}
	
	public static int GetTextureID(int id)
	{
		return data[id].textureID;
	}
	
	//  ボス
	public static int GetBossLv(int boss)
	{
		return bossData[boss].lv;
	}
	
	public static string GetBossName(int boss)
	{
		return bossData[boss].name;
	}
	
	public static int GetBossTextureID(int boss)
	{
		return bossData[boss].textureID;
	}
	
	public static string GetEnemyStartText(int boss)
	{
		return bossData[boss].startText;
	}
	
	public static string GetEnemyEndText(int boss)
	{
		return bossData[boss].endText;
	}
}
