using UnityEngine;

public class FairyControl : MonoBehaviour {

	int frameCnt;

	// 振幅
	public float amplitude = 0.2f;

	// 移動
	void FixedUpdate() {

		// カウントアップ
		frameCnt++;
		if (10000 <= frameCnt) frameCnt = 0;

		// 実行頻度を低下させる
		// - 実行しない場合は差分ゼロを追加する事で
		//   AnimationCurve の共有を維持させる
		// - キーフレーム登録で AnimationCurve を圧迫しないよう0秒指定
		if (frameCnt % 2 == 0) {
			// 回数はフレーム数で動的に変更し、最終フレームで帳尻が合うようにする
			float _ratio = Mathf.Sin( Mathf.PI * 2 * (frameCnt % 200) / (200-1) );
			iTween.MoveAdd( this.gameObject, new Vector3( 0.0f, amplitude * _ratio, 0.0f ), 0.0f );
		}

	}

}
