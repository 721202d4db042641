/*
 * Sprite wrapper whose script is a bsFontSpriteScript, so text and font size go to that script's
 * TextMesh and its optional shadow.
 */
using UnityEngine;

public class bsFontSprite : bsSprite {
	public bsFontSpriteScript FontScript { get { return (bsFontSpriteScript)SpriteScript; } }
	protected override bsSpriteScript AddScript() { return gameObject.AddComponent<bsFontSpriteScript>(); }

	public void CreateFontSprite( GameObject parent ) {
		CreateObject( parent );
		gameObject.name = "bsFontSprite";
		// Attaches the font script at creation; the overridden AddScript makes SpriteScript's lazy
		// path add this same type.
		AddScript();
	}
	public void CreateShadowFontSprite( Vector2 offset ) { FontScript.CreateShadow( offset ); }

	public string text {
		get { return FontScript.text; }
		set { FontScript.text = value; }
	}
	public int FontSize {
		get { return TextMeshData.fontSize; }
		set { TextMeshData.fontSize = value; }
	}
	public TextMesh TextMeshData { get { return FontScript.TextMeshData; } }
}
