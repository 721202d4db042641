/*
 * Raises alpha toward 1 over fadeTime seconds in a coroutine, one step per frame.
 */
using System.Collections;
using UnityEngine;

// 画面を黒にフェードする。呼び出し側は 0.7 秒待ってから次のシーンを読む
public class ScreenFader : SingletonMonoBehaviour<ScreenFader> {

	public float fadeTime = 0.5f;
	public float alpha;

	public void StartFade()
	{
		StartCoroutine(fadeOut());
	}

	IEnumerator fadeOut()
	{
		while (alpha < 1f) {
			// E.g. fadeTime 0.5 at 60 fps adds about 0.033 per frame.
			alpha = Mathf.Min(1f, alpha + Time.deltaTime / fadeTime);
			yield return null;
		}
	}
}
