/*
 * Plays the ending fireworks once unless the stored continue flag is set. It fires five named
 * particle-and-sound objects in turn with random gaps, while Update keeps a looping iTween move on
 * this object.
 */
using System.Collections;
using UnityEngine;

public class EndingEffect : MonoBehaviour
{

	private GameObject firework;

	// Use this for initialization
	void Start ()
	{
		int isContinued = PlayerPrefs.GetInt(ConstUtil.IS_CONTINUED, 0);
		if (isContinued == 0) {StartCoroutine (doParticle ());}
	}

	IEnumerator doParticle ()
	{
		// Waits until the end of the first frame before looking up the firework objects.
		yield return new WaitForEndOfFrame ();

		for (int i = 0; i < 5; i++) {
			firework = GameObject.Find ("2D_Firework_" + i);
			firework.GetComponent<ParticleSystem> ().Play ();
			firework.GetComponent<AudioSource> ().Play ();
			yield return new WaitForSeconds (Random.Range (0.3f, 1.0f));
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// 海中プレイヤーアニメーション（ループするので一度だけ）
		if (GetComponent<iTween>() == null) iTween.MoveAdd (gameObject, iTween.Hash (
			"x", 2,
			"y", 5,
			"easeType", "linear",
			"loopType", iTween.LoopType.loop));
	}

}
