// Stand-in for BgmManager (outside asset): creates itself, lives across scenes and plays the clip
// Resources "BGM/<name>" on its looping AudioSource.
using UnityEngine;

public class BgmManager : MonoBehaviour {

	static BgmManager instance;

	public static BgmManager Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("BgmManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<BgmManager>();
			}
			return instance;
		}
	}

	AudioSource source;

	AudioSource Source {
		get {
			if (source == null) {
				source = gameObject.AddComponent<AudioSource>();
				source.loop = true;
			}
			return source;
		}
	}

	void Awake() { source = Source; }

	public void Play(string name) {
		Source.clip = Resources.Load<AudioClip>("BGM/" + name);
		Source.Play();
	}

	public void StopImmediately() { Source.Stop(); }
}
