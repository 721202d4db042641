/*
 * State-only sprite component read by other code. SetTexture takes either a settings object, whose
 * frame counts TextureCountX/Y report (1 without one), or a bsTexture, which clears the settings.
 */
using UnityEngine;

// スプライトの状態（テクスチャ設定、サイズ、UV、回転、ピボット、色、表示順）
public class bsSpriteScript : bsGameObjectScript {
	bsTextureSettingScript setting;
	bsTexture texture;

	public int width;
	public int height;
	public int uvX;
	public int uvY;
	public float spin;
	public Vector2 TexturePivot = new Vector2( 0.5f, 0.5f );
	public Color color = Color.white;
	public int SortingOrder;

	public int TextureCountX { get { return setting != null ? setting.TextureCountX : 1; } }
	public int TextureCountY { get { return setting != null ? setting.TextureCountY : 1; } }

	public void SetTexture( bsTextureSettingScript texture ) { setting = texture; }
	public void SetTexture( bsTexture texture ) {
		this.texture = texture;
		setting = null;
	}
	public void SetUV( int x, int y = 0 ) {
		uvX = x;
		uvY = y;
	}

	// ウィンドウ上の矩形（タッチ判定用）
	public Rect rect {
		get {
			Vector3 p = transform.position;
			// The corner is offset by the pivot's share of the size; e.g. at x 100 with width 40
			// and pivot 0.5, x runs from 80 to 120.
			return new Rect( p.x - width * TexturePivot.x, p.y - height * TexturePivot.y, width, height );
		}
	}

	protected virtual void Awake () {
	}
	protected virtual void Start () {
	}
	protected virtual void Update () {
	}
}
