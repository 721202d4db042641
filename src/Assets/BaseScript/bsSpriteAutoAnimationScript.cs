/*
 * Each Update sets uvX from a frame counter and needs a bsSpriteScript on the object.
 */
using UnityEngine;

// スプライトの UV を横に送るアニメーション。ループしないなら最後のコマで消える
public class bsSpriteAutoAnimationScript : MonoBehaviour {
	public int AnimationSpeed = 4;	// 1コマのフレーム数
	public bool isLoop;
	int startX;
	int count = 1;
	int frameCount;

	public void SetAutoAnimationX( int startX, int count, bool loop ) {
		this.startX = startX;
		this.count = Mathf.Max( count, 1 );
		isLoop = loop;
		frameCount = 0;
	}

	void Update () {
		if( !isLoop && frameCount >= count * AnimationSpeed ) {
			Destroy( gameObject );
			return;
		}
		// E.g. startX 2, count 3, speed 4: frames 0–3 show 2, 4–7 show 3, 8–11 show 4, then 2
		// again when looping.
		GetComponent<bsSpriteScript>().SetUV( startX + frameCount / AnimationSpeed % count );
		frameCount++;
	}
}
