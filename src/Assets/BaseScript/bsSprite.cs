/*
 * Wraps a GameObject whose bsSpriteScript holds all sprite state. Every setter forwards to
 * SpriteScript, which adds the script the first time it is missing. Subclasses override AddScript
 * to attach a derived script.
 */
using UnityEngine;

public class bsSprite : bsGameObject {
	public bsSpriteScript SpriteScript {
		get {
			bsSpriteScript script = gameObject.GetComponent<bsSpriteScript>();
			return script != null ? script : AddScript();
		}
	}
	protected virtual bsSpriteScript AddScript() { return gameObject.AddComponent<bsSpriteScript>(); }

	public void CreateSprite( GameObject parent, bsTextureSettingScript texture ) {
		CreateObject( parent );
		gameObject.name = "bsSprite";
		// SetTexture reaches SpriteScript, which attaches the script on this first use.
		SetTexture( texture );
	}

	public void SetTexture( bsTextureSettingScript texture ) { SpriteScript.SetTexture( texture ); }
	/// <summary>
	/// A single size makes a square, e.g. SetSize(32) sets 32×32.
	/// </summary>
	public void SetSize( int size ) { SetSize( size, size ); }
	public void SetSize( int width, int height ) {
		SpriteScript.width = width;
		SpriteScript.height = height;
	}
	public void SetUV( int x, int y = 0 ) { SpriteScript.SetUV( x, y ); }
	public void SetSpin( float angle ) { SpriteScript.spin = angle; }

	public Vector2 TexturePivot {
		get { return SpriteScript.TexturePivot; }
		set { SpriteScript.TexturePivot = value; }
	}
	public Color color {
		get { return SpriteScript.color; }
		set { SpriteScript.color = value; }
	}
	public int SortingOrder {
		get { return SpriteScript.SortingOrder; }
		set { SpriteScript.SortingOrder = value; }
	}
}
