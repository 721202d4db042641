using UnityEngine;

// シーンのルート。子に GUI、World、MainCamera タグのカメラ、テクスチャグループを置く
public class bsRootScript : MonoBehaviour {
	public int WindowWidth = 640;
	public int WindowHeight = 1136;
	// テクスチャ生成中に OnbsCreateTexture を受け取るオブジェクト
	public GameObject MessageObject;

	void Awake () {
		bsWindow.root = gameObject;
		bsGame.Init();
	}
}
