/*
 * Shows a growing list of lines as one newline-joined string and reveals characters by elapsed
 * frames, not a stored counter. Drawn is drawnBase plus the frames since drawFrame divided by
 * AutoTextTime, capped at the full length. Restart rebases the count whenever the lines or the
 * speed change.
 */
using UnityEngine;
using System.Collections.Generic;

// メッセージウィンドウ。行を足していき、AutoTextTime フレームに 1 文字ずつ表示する（0 以下なら一度に）
public class bsTextWindow : bsGameObject {
	List<string> lines = new List<string>();
	bsSprite backSprite = new bsSprite();
	int drawnBase;
	int drawFrame;
	int autoTextTime = 1;
	bool autoTextEnd;
	Color fontColor = Color.white;

	public bsSprite BackSprite {
		get {
			// Points the background sprite at this window's own GameObject.
			backSprite.gameObject = gameObject;
			return backSprite;
		}
	}
	public Color FontColor {
		get { return fontColor; }
		set { fontColor = value; }
	}
	public bool AutoTextEnd {
		get { return autoTextEnd; }
		set { autoTextEnd = value; }
	}
	public int AutoTextTime {
		get { return autoTextTime; }
		set {
			// Rebasing before the speed changes keeps what is already shown; e.g. with 10 shown
			// and speed going from 1 to 3, later characters come every 3 frames after those 10.
			Restart( Drawn );
			autoTextTime = value;
		}
	}

	string AllText { get { return string.Join( "\n", lines ); } }
	int Drawn {
		get {
			int length = AllText.Length;
			if( autoTextTime <= 0 ) return length;
			return Mathf.Min( length, drawnBase + ( Time.frameCount - drawFrame ) / autoTextTime );
		}
	}
	void Restart( int drawn ) {
		drawnBase = drawn;
		drawFrame = Time.frameCount;
	}

	// 表示されている文字
	public string text { get { return AllText.Substring( 0, Drawn ); } }
	public bool isTextDrawAll { get { return Drawn >= AllText.Length; } }

	public void setAlpha( float alpha ) {
		Color c = BackSprite.color;
		BackSprite.color = new Color( c.r, c.g, c.b, alpha );
	}

	public void SetText( string text ) {
		Restart( Drawn );
		lines.Add( text );
	}
	public void InitText() {
		lines.Clear();
		Restart( 0 );
	}
	// 空行を入れる
	public void NextLine() { SetText( string.Empty ); }
	// 今の文を一度に出す
	public void NextText() { Restart( AllText.Length ); }
}
