/*
 * Frame counts per texture, read through bsSpriteScript.TextureCountX/Y.
 */
using UnityEngine;

// テクスチャ 1 枚の設定（名前はオブジェクト名、コマ数）
public class bsTextureSettingScript : MonoBehaviour {
	public int TextureCountX = 1;
	public int TextureCountY = 1;
}
