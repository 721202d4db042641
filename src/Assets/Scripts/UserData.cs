/*
 * Exposes the player's persistent stats and settings as static properties over one bsSaveData file
 * named UserData, loaded lazily and set to auto-save. Each property reads or writes a single key.
 * CoinCount and the per-job item counts are clamped on write, while the other setters store values
 * as given.
 */
using UnityEngine;

public static class UserData {

	private static bsSaveData saveData = null;

	private static bsSaveData SaveData{
		get{ 
			// Every property goes through this getter, so the file loads on whichever access comes
			// first, and isAutoSave is set right after loading.
			if( saveData == null ){
				saveData = new bsSaveData ();
				saveData.LoadFile ("UserData",bsFolderType.Data,true);
				saveData.isAutoSave = true;
			}
			return saveData;
		}
	}

	/// <summary>
	/// Forwards to SaveUpdate on the shared file; it also triggers the lazy load if nothing has
	/// touched UserData yet.
	/// </summary>
	public static void SaveUpdate(){
		SaveData.SaveUpdate ();
	}

	/// <summary>
	/// ユーザ名.
	/// </summary>
	/// <value>The user name.</value>
	public static string UserName{
		get{ return SaveData.LoadString("UserName"); }
		set{ SaveData.SaveString("UserName",value); }
	}

	/// <summary>
	/// サウンド（ON/OFF）
	/// </summary>
	/// <value><c>true</c> if sound; otherwise, <c>false</c>.</value>
	public static bool Sound{
		// The title scene passes this value straight to bsSound.Mute.
		get{ return SaveData.LoadBool("Sound"); }
		set{ SaveData.SaveBool("Sound",value); }
	}

	/// <summary>
	/// 魔王撃破フラグ.
	/// </summary>
	/// <value><c>true</c> if defeat maou; otherwise, <c>false</c>.</value>
	public static bool DefeatMaou{
		get{ return SaveData.LoadBool("DefeatMaou"); }
		set{ SaveData.SaveBool("DefeatMaou",value); }
	}

	public static bool DefeatWisp{
		get{ return SaveData.LoadBool("DefeatWisp"); }
		set{ SaveData.SaveBool("DefeatWisp",value); }
	}


	public static bool ClearWithoutItem{
		get{ return SaveData.LoadBool("ClearWithoutItem"); }
		set{ SaveData.SaveBool("ClearWithoutItem",value); }
	}

	public static bool ClearWithoutSkill{
		get{ return SaveData.LoadBool("ClearWithoutSkill"); }
		set{ SaveData.SaveBool("ClearWithoutSkill",value); }
	}	

	/// <summary>
	/// 最大プレイヤー階層.
	/// </summary>
	/// <value>The max floor.</value>
	public static int MaxFloor{
		get{ return SaveData.LoadInt("MaxFloor"); }
		set{ SaveData.SaveInt("MaxFloor",value); }
	}



	/// <summary>
	/// コイン枚数.
	/// </summary>
	/// <value>The coin count.</value>
	public static int CoinCount{
		get{ return SaveData.LoadInt("CoinCount"); }
		set{ 
			// Clamps to 0..999999: setting -5 stores 0, and setting 1000010 stores 999999.
			if(value < 0){
				value = 0;
			}
			if(value > 999999){
				value = 999999;
			}
			SaveData.SaveInt("CoinCount",value); 
		}
	}
	/// <summary>
	/// プレイ回数.
	/// </summary>
	/// <value>The play count.</value>
	public static int PlayCount{
		get{ return SaveData.LoadInt("PlayCount"); }
		set{ SaveData.SaveInt("PlayCount",value); }
	}
	/// <summary>
	/// 転職回数.
	/// </summary>
	/// <value>The job change count.</value>
	public static int JobChangeCount{
		get{ return SaveData.LoadInt("JobChangeCount"); }
		set{ SaveData.SaveInt("JobChangeCount",value); }
	}
	/// <summary>
	/// アイテム個数、所持している数
	/// </summary>
	/// <value>The job item count.</value>
	public static int getJobItemCount(int jobID){
		return SaveData.LoadInt ("Job" + jobID.ToString() + "ItemCount");
	}

	/// <summary>
	/// Clamps to 0..99 before saving. The key is built as Job&lt;id&gt;ItemCount, the same key the
	/// Job2ItemCount to Job8ItemCount properties use, so setJobItemCount(3, 150) stores 99, which
	/// Job3ItemCount then reads. Those properties write without clamping.
	/// </summary>
	public static void setJobItemCount(int jobID,int val){
		if(val < 0){
			val = 0;
		}
		if(val > 99){
			val = 99;
		}
		SaveData.SaveInt ("Job" + jobID.ToString() + "ItemCount",val); 
	}

	public static int Job2ItemCount{
		get{ return SaveData.LoadInt("Job2ItemCount"); }
		set{ SaveData.SaveInt("Job2ItemCount",value); }
	}
	public static int Job3ItemCount{
		get{ return SaveData.LoadInt("Job3ItemCount"); }
		set{ SaveData.SaveInt("Job3ItemCount",value); }
	}
	public static int Job4ItemCount{
		get{ return SaveData.LoadInt("Job4ItemCount"); }
		set{ SaveData.SaveInt("Job4ItemCount",value); }
	}
	public static int Job5ItemCount{
		get{ return SaveData.LoadInt("Job5ItemCount"); }
		set{ SaveData.SaveInt("Job5ItemCount",value); }
	}

	public static int Job6ItemCount{
		get{ return SaveData.LoadInt("Job6ItemCount"); }
		set{ SaveData.SaveInt("Job6ItemCount",value); }
	}
	public static int Job7ItemCount{
		get{ return SaveData.LoadInt("Job7ItemCount"); }
		set{ SaveData.SaveInt("Job7ItemCount",value); }
	}
	public static int Job8ItemCount{
		get{ return SaveData.LoadInt("Job8ItemCount"); }
		set{ SaveData.SaveInt("Job8ItemCount",value); }
	}

	public static int ClearCount{
		get{ return SaveData.LoadInt("ClearCount"); }
		set{ SaveData.SaveInt("ClearCount",value); }
	}
	/// <summary>
	/// The setter stores the value with no comparison, so keeping only the lowest clear turn is
	/// left to the caller.
	/// </summary>
	public static int MinTurn{
		get{ return SaveData.LoadInt("MinTurn"); }
		set{ SaveData.SaveInt("MinTurn",value); }
	}
	public static int EnemyKillCount{
		get{ return SaveData.LoadInt("EnemyKillCount"); }
		set{ SaveData.SaveInt("EnemyKillCount",value); }
	}
	public static int SurvivalTurn{
		get{ return SaveData.LoadInt("SurvivalTurn"); }
		set{ SaveData.SaveInt("SurvivalTurn",value); }
	}
	public static int KeyType{
		get{ return SaveData.LoadInt("KeyType"); }
		set{ SaveData.SaveInt("KeyType",value); }
	}

}
