/*
 * Lazily creates one object with an AudioSource and this script, kept across scene loads. playSE
 * loads a Resources clip by path and plays it, restarting that single source.
 */
using UnityEngine;

// 効果音（ConstUtil.SE_*）を鳴らす。無ければ自分で作り、シーンをまたいで残る
public class SoundControl : MonoBehaviour {

	private static SoundControl instance;

	public static SoundControl Instance {
		get {
			if (instance == null) {
				GameObject obj = new GameObject("SoundControl");
				DontDestroyOnLoad(obj);
				obj.AddComponent<AudioSource>();
				instance = obj.AddComponent<SoundControl>();
			}
			return instance;
		}
	}

	public void playSE(string name)
	{
		AudioSource source = GetComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>(name);
		source.Play();
	}
}
