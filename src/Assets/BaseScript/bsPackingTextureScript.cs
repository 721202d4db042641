/*
 * Groups texture settings as child objects and holds a bsPackingTexture, which UpdatePackTexture
 * creates once unless forced.
 */
using UnityEngine;

// テクスチャのグループ。子の bsTextureSettingScript を名前で引く
public class bsPackingTextureScript : MonoBehaviour {
	public bool isAutoPacking = true;
	bsPackingTexture packTexture;

	public bool isPacking { get { return packTexture != null; } }
	public bsPackingTexture PackTexture { get { return packTexture; } }

	public void UpdatePackTexture( bool isForce ) {
		if( packTexture != null && !isForce ) return;
		packTexture = new bsPackingTexture();
	}

	// 絵が無いときは 1 コマの空の設定を作る
	public bsTextureSettingScript GetTextureSetting( string name ) {
		foreach( Transform child in transform ) {
			if( child.name == name && child.GetComponent<bsTextureSettingScript>() != null ) {
				return child.GetComponent<bsTextureSettingScript>();
			}
		}
		// A missing name adds a new child with default 1×1 counts, so later lookups by that name
		// find it.
		GameObject blank = new GameObject( name );
		blank.transform.SetParent( transform, false );
		return blank.AddComponent<bsTextureSettingScript>();
	}
}
