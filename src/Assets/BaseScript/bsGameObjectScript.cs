/*
 * Position that is local or world depending on isLocalPosition.
 */
using UnityEngine;

public class bsGameObjectScript : MonoBehaviour {
	// true なら position は親からの相対位置
	public bool isLocalPosition;

	public Vector3 position {
		get { return isLocalPosition ? transform.localPosition : transform.position; }
		set {
			if( isLocalPosition ) transform.localPosition = value;
			else transform.position = value;
		}
	}

	// 位置を GUI（親）からの相対位置として扱う
	public void PositiontoUI() {
		Vector3 pos = position;
		// Reading in the old space first keeps the object where it is while the flag flips.
		isLocalPosition = true;
		position = pos;
	}
}
