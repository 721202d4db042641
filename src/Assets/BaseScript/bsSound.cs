/*
 * Looks up child AudioSources by path and sets mute on all of them at once.
 */
using UnityEngine;

// 子オブジェクトの AudioSource を名前で引く
public class bsSound : bsGameObject {
	bool mute;

	public AudioSource GetSound( string name ) {
		return Find( name ).GetComponent<AudioSource>();
	}

	public bool Mute {
		get { return mute; }
		set {
			mute = value;
			foreach( AudioSource source in gameObject.GetComponentsInChildren<AudioSource>() ) {
				source.mute = value;
			}
		}
	}
}
