/*
 * Holds one text with CRLF turned into LF, plus a cursor (seek) that ReadString, ReadInt,
 * ReadBlock and the seek methods move forward. LoadList instead fills a key/value dictionary that
 * the ReadList methods read. LoadFile or LoadString must come first, and Close empties the text,
 * the cursor and the list.
 */
using UnityEngine;
using System.Collections.Generic;

// Resources のテキストを読む。トークン、ブロック、ラベルへのシーク、キーと値のリスト
public class bsFileReader {
	string text = string.Empty;
	int seek;
	string filePath = string.Empty;
	Dictionary<string, string> list = new Dictionary<string, string>();

	public string LoadFilePath { get { return filePath; } }
	// 今読んでいる行（1 から）
	public int ReadLineNo {
		get {
			int line = 1;
			// Recounted on each read by scanning the newlines before seek.
			for( int i = 0; i < seek && i < text.Length; i++ ) {
				if( text[i] == '\n' ) line++;
			}
			return line;
		}
	}

	public bool LoadFile( string path ) {
		TextAsset asset = Resources.Load<TextAsset>( path );
		filePath = path;
		// filePath changes even on failure, while text and seek keep their old values.
		if( asset == null ) return false;
		LoadString( asset.text );
		return true;
	}
	public void LoadString( string str ) {
		text = str.Replace( "\r\n", "\n" );
		seek = 0;
	}
	public void Close() {
		text = string.Empty;
		seek = 0;
		list.Clear();
	}

	// 空白で区切った次のトークン。最後なら空文字
	public string ReadString() {
		while( seek < text.Length && char.IsWhiteSpace( text[seek] ) ) seek++;
		int start = seek;
		while( seek < text.Length && !char.IsWhiteSpace( text[seek] ) ) seek++;
		// At the end start equals seek, so an empty string comes back, which ReadInt turns into 0.
		return text.Substring( start, seek - start );
	}
	public int ReadInt() {
		int value;
		int.TryParse( ReadString(), out value );
		return value;
	}

	// 最初の区切りまで（区切りを含む）。空の区切りは使わない
	public string ReadBlock( string[] breaks ) {
		int end = -1;
		string found = string.Empty;
		foreach( string b in breaks ) {
			if( string.IsNullOrEmpty( b ) ) continue;
			int pos = text.IndexOf( b, seek, System.StringComparison.Ordinal );
			// The earliest match wins, and the first listed wins a tie; e.g. "a,b;c" with {";",
			// ","} returns "a," and leaves seek at "b".
			if( pos != -1 && ( end == -1 || pos < end ) ) {
				end = pos;
				found = b;
			}
		}
		int start = seek;
		seek = end == -1 ? text.Length : end + found.Length;
		return text.Substring( start, seek - start );
	}

	// ラベルを探してその後ろ（isNext が false なら前）へ。今の位置から探す
	public bool SetSeek( string label, bool isNext ) { return SeekFrom( seek, label, isNext ); }
	// 最初から探す
	public bool SetSeekFront( string label, bool isNext ) { return SeekFrom( 0, label, isNext ); }
	bool SeekFrom( int from, string label, bool isNext ) {
		int pos = text.IndexOf( label, from, System.StringComparison.Ordinal );
		if( pos == -1 ) return false;
		seek = isNext ? pos + label.Length : pos;
		return true;
	}

	// 1 行 1 件「キー 値」。空行と // の行は読まない
	public bool LoadList( string path ) {
		list.Clear();
		if( !LoadFile( path ) ) return false;
		foreach( string raw in text.Split( '\n' ) ) {
			string line = raw.Trim();
			if( line.Length == 0 || line.StartsWith( "//" ) ) continue;
			int space = 0;
			while( space < line.Length && !char.IsWhiteSpace( line[space] ) ) space++;
			// The key runs to the first whitespace and the trimmed rest is the value; a repeated
			// key keeps its last line.
			list[line.Substring( 0, space )] = line.Substring( space ).Trim();
		}
		return true;
	}
	public string ReadListString( string key ) {
		string value;
		return list.TryGetValue( key, out value ) ? value : string.Empty;
	}
	public int ReadListInt( string key ) {
		int value;
		int.TryParse( ReadListString( key ), out value );
		return value;
	}
	public bool ReadListBool( string key ) {
		string value = ReadListString( key );
		return value == "true" || value == "1";
	}
}
