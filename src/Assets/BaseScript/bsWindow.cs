/*
 * Static registry for the current scene. bsRootScript.Awake stores the root, and gui, MainCamera
 * and the Find helpers search below it, caching GUI and the camera after the first lookup. The
 * window size is only what SetWindowSize was given, and CreatePrefab instantiates a Resources
 * prefab under a parent.
 */
using UnityEngine;

// ウィンドウ（左上が原点、下向きが y のピクセル座標）とシーンの主なオブジェクト
public static class bsWindow {
	static GameObject rootObject;
	static GameObject guiObject;
	static bsGameObject mainCamera = new bsGameObject();
	static int windowWidth;
	static int windowHeight;

	public static GameObject root {
		get { return rootObject; }
		set { rootObject = value; }
	}
	public static bsRootScript RootScript { get { return rootObject.GetComponent<bsRootScript>(); } }
	public static GameObject gui {
		get {
			// Unity's null test is true for a destroyed object, so a destroyed GUI is looked up
			// again on the next read.
			if( guiObject == null ) guiObject = FindObject( "GUI" );
			return guiObject;
		}
	}
	public static bsGameObject MainCamera {
		get {
			if( mainCamera.gameObject == null ) mainCamera.gameObject = GameObject.FindGameObjectWithTag( "MainCamera" );
			return mainCamera;
		}
	}
	public static int width { get { return windowWidth; } }
	public static int height { get { return windowHeight; } }

	public static void SetWindowSize( int width, int height ) {
		windowWidth = width;
		windowHeight = height;
	}

	static GameObject Find( GameObject parent, string path ) {
		// A missing root or parent, e.g. no World child, yields null rather than an exception.
		if( parent == null ) return null;
		Transform t = parent.transform.Find( path );
		return t == null ? null : t.gameObject;
	}
	// 非アクティブなオブジェクトも探す
	public static GameObject FindObject( string path ) { return Find( rootObject, path ); }
	public static GameObject FindGuiObject( string path ) { return Find( gui, path ); }
	public static GameObject FindWorldObject( string path ) { return Find( FindObject( "World" ), path ); }

	public static GameObject CreatePrefab( GameObject parent, string path, string name ) {
		GameObject obj = Object.Instantiate( (GameObject)Resources.Load( path ) );
		obj.name = name;
		obj.transform.SetParent( parent.transform, false );
		return obj;
	}
	public static GameObject CreatePrefab( GameObject parent, Vector2 position, string path, string name ) {
		GameObject obj = CreatePrefab( parent, path, name );
		obj.transform.localPosition = position;
		return obj;
	}
}
