/*
 * Reports a press or release of the left mouse button inside a rectangle, flipping mouse y by
 * bsWindow.height into window coordinates.
 */
using UnityEngine;

public enum bsTouchStatus {
	None,
	Start,	// 押した
	End,	// 離した
}

// タッチ判定。ウィンドウ座標（左上が原点）で見る
public static class bsTouch {
	static Vector2 Position {
		get {
			Vector3 mouse = Input.mousePosition;
			// E.g. with height 1136, a mouse y of 100 becomes 1036.
			return new Vector2( mouse.x, bsWindow.height - mouse.y );
		}
	}

	public static bsTouchStatus GetRectStatus( Rect rect ) {
		if( !rect.Contains( Position ) ) return bsTouchStatus.None;
		if( Input.GetMouseButtonDown( 0 ) ) return bsTouchStatus.Start;
		if( Input.GetMouseButtonUp( 0 ) ) return bsTouchStatus.End;
		return bsTouchStatus.None;
	}

	// 非アクティブ、コライダーが無効のオブジェクトは触れない
	public static bsTouchStatus GetTouchObject( GameObject obj ) {
		if( obj == null || !obj.activeInHierarchy ) return bsTouchStatus.None;
		BoxCollider2D collider = obj.GetComponent<BoxCollider2D>();
		// An object with no collider can still be touched; only a disabled one blocks.
		if( collider != null && !collider.enabled ) return bsTouchStatus.None;
		bsSpriteScript sprite = obj.GetComponent<bsSpriteScript>();
		if( sprite == null ) return bsTouchStatus.None;
		return GetRectStatus( sprite.rect );
	}
}
