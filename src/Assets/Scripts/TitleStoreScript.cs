/*
 * Persistent holder of purchase flags: the object survives scene loads, and each property reads a
 * PlayerPrefs integer, true only when it equals 1.
 */
using UnityEngine;

public class TitleStoreScript : MonoBehaviour
{
	public TitleStoreScript ()
	{
	}
	
	private void Start(){
		
		DontDestroyOnLoad(this.gameObject);
	}
	
	public bool IsDeleteNend{
		// A missing key reads as 0, so a flag never saved counts as false.
		get{ bool ret = PlayerPrefs.GetInt ("DeleteNend") == 1 ? true : false; 
			return ret;}
	}
	
	public bool IsKabuto{
		get{ bool ret = PlayerPrefs.GetInt ("Kabuto") == 1 ? true : false; 
			return ret;}
	}
	public bool IsYoroi{
		get{ bool ret = PlayerPrefs.GetInt ("Yoroi") == 1 ? true : false; 
			return ret;}
	}
	public bool IsTate{
		get{ bool ret = PlayerPrefs.GetInt ("Tate") == 1 ? true : false; 
			return ret;}
	}
}
