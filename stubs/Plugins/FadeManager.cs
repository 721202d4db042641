// Stand-in for FadeManager (outside asset): creates itself, lives across scenes; LoadLevel fades out
// over the interval (fadeAlpha 0 to 1), loads the scene, then fades back in. Nothing is drawn.
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FadeManager : MonoBehaviour {

	static FadeManager instance;

	public static FadeManager Instance {
		get {
			if (instance == null) {
				GameObject go = new GameObject("FadeManager");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<FadeManager>();
			}
			return instance;
		}
	}

	public float fadeAlpha;
	bool isFading;

	public void LoadLevel(string scene, float interval) {
		if (isFading) return;
		StartCoroutine(TransScene(scene, interval));
	}

	IEnumerator TransScene(string scene, float interval) {
		isFading = true;
		for (float time = 0f; time < interval; time += Time.deltaTime) {
			fadeAlpha = Mathf.Clamp01(time / interval);
			yield return null;
		}
		fadeAlpha = 1f;
		SceneManager.LoadScene(scene);
		for (float time = 0f; time < interval; time += Time.deltaTime) {
			fadeAlpha = 1f - Mathf.Clamp01(time / interval);
			yield return null;
		}
		fadeAlpha = 0f;
		isFading = false;
	}
}
