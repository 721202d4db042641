/*
 * Wraps one GameObject, which CreateObject makes under a parent. Position reads and writes go
 * through its bsGameObjectScript when there is one, so that script's local/world choice applies;
 * otherwise they use the transform's world position.
 */
using UnityEngine;

// GameObject を包むクラス。位置はウィンドウ座標
public class bsGameObject {
	GameObject obj;

	public GameObject gameObject {
		get { return obj; }
		set { obj = value; }
	}
	public bsGameObjectScript GameObjectScript { get { return obj.GetComponent<bsGameObjectScript>(); } }

	public void CreateObject( GameObject parent ) {
		obj = new GameObject( "bsGameObject" );
		obj.transform.SetParent( parent.transform, false );
	}

	// 非アクティブな子も探す
	public GameObject Find( string path ) {
		// Transform.Find takes a path such as "A/B" and returns null when nothing matches, passed
		// on here as null.
		Transform t = obj.transform.Find( path );
		return t == null ? null : t.gameObject;
	}

	public Vector3 position {
		get {
			bsGameObjectScript script = GameObjectScript;
			return script != null ? script.position : obj.transform.position;
		}
		set {
			bsGameObjectScript script = GameObjectScript;
			if( script != null ) script.position = value;
			else obj.transform.position = value;
		}
	}
	public Vector2 xy {
		get { return position; }
		set { position = new Vector3( value.x, value.y, position.z ); }
	}
	public int x {
		get { return (int)position.x; }
		// x and y truncate toward zero through the int cast, e.g. 12.7 reads as 12.
		set { xy = new Vector2( value, position.y ); }
	}
	public int y {
		get { return (int)position.y; }
		set { xy = new Vector2( position.x, value ); }
	}

	public bool ActiveObject {
		get { return obj.activeSelf; }
		set { obj.SetActive( value ); }
	}

	public void Delete() {
		if( obj != null ) Object.Destroy( obj );
	}
}
