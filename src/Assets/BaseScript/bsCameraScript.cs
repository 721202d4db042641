/*
 * Each LateUpdate moves the camera to the target's x and y, keeping its own z.
 */
using UnityEngine;

// 追いかける対象があればその位置に合わせる
public class bsCameraScript : MonoBehaviour {
	public bsGameObjectScript TargetObject;

	void LateUpdate () {
		if( TargetObject == null ) return;
		Vector3 target = TargetObject.transform.position;
		transform.position = new Vector3( target.x, target.y, transform.position.z );
	}
}
