/*
 * Keeps a sprite's text in a TextMesh added on first use, and mirrors every text change to a black
 * shadow TextMesh once CreateShadow has made one.
 */
using UnityEngine;

// 文字は TextMesh が持つ。影は黒い文字の子オブジェクト
public class bsFontSpriteScript : bsSpriteScript {
	TextMesh shadow;

	public TextMesh TextMeshData {
		get {
			TextMesh mesh = GetComponent<TextMesh>();
			return mesh != null ? mesh : gameObject.AddComponent<TextMesh>();
		}
	}
	public string text {
		get { return TextMeshData.text; }
		set {
			TextMeshData.text = value;
			if( shadow != null ) shadow.text = value;
		}
	}

	public void CreateShadow( Vector2 offset ) {
		GameObject obj = new GameObject( "Shadow" );
		obj.transform.SetParent( transform, false );
		obj.transform.localPosition = offset;
		shadow = obj.AddComponent<TextMesh>();
		shadow.color = Color.black;
		// Copies the current text so the shadow matches at once.
		shadow.text = text;
	}
}
