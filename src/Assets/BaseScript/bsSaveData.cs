/*
 * Persists a string dictionary as JSON under Application.persistentDataPath, in a folder named by
 * bsFolderType. LoadFile, or SaveFile with a name, sets the file that SaveUpdate and auto-save
 * reuse. Typed Load methods parse the stored strings, and Save methods store ToString forms,
 * writing to disk each time when isAutoSave is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public enum bsFolderType {
	Data,
}

public static class bsFile {
	public static string GetPath( bsFolderType type ) {
		return Path.Combine( Application.persistentDataPath, type.ToString() );
	}
	// isAllFolder は全部の種類のフォルダに（種類は Data だけ）
	public static void CreateDirectory( string path, bool isAllFolder ) {
		Directory.CreateDirectory( Path.Combine( GetPath( bsFolderType.Data ), path ) );
	}
}

// キーと値のセーブファイル。isAutoSave なら書き換えるたびに保存する
public class bsSaveData {
	Dictionary<string, string> data = new Dictionary<string, string>();
	string fileName;
	bsFolderType folderType;
	public bool isAutoSave;

	string FilePath { get { return Path.Combine( bsFile.GetPath( folderType ), fileName ); } }

	public bool LoadFile( string name, bsFolderType type, bool isCreate ) {
		fileName = name;
		folderType = type;
		data.Clear();
		if( !File.Exists( FilePath ) ) {
			// With isCreate, a missing file is written as an empty JSON object after its folder is
			// made; the result is still false.
			if( isCreate ) SaveUpdate();
			return false;
		}
		data = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>( File.ReadAllText( FilePath ) );
		return true;
	}
	public void SaveFile( string name, bsFolderType type, bool isCreate ) {
		if( name != null ) fileName = name;
		folderType = type;
		if( isCreate ) Directory.CreateDirectory( bsFile.GetPath( type ) );
		File.WriteAllText( FilePath, System.Text.Json.JsonSerializer.Serialize( data ) );
	}
	public void SaveUpdate() { SaveFile( null, folderType, true ); }

	void Set( string key, string value ) {
		data[key] = value;
		if( isAutoSave ) SaveUpdate();
	}
	public void DeleteData( string key ) {
		data.Remove( key );
		if( isAutoSave ) SaveUpdate();
	}

	public string LoadString( string key ) {
		string value;
		return data.TryGetValue( key, out value ) ? value : string.Empty;
	}
	public int LoadInt( string key ) {
		int value;
		int.TryParse( LoadString( key ), out value );
		// Missing or non-numeric values read as 0.
		return value;
	}
	/// <summary>
	/// bool.ToString stores "True" or "False", so only "True" reads back as true.
	/// </summary>
	public bool LoadBool( string key ) { return LoadString( key ) == "True"; }

	public void SaveString( string key, string value ) { Set( key, value ); }
	public void SaveInt( string key, int value ) { Set( key, value.ToString() ); }
	public void SaveBool( string key, bool value ) { Set( key, value.ToString() ); }
}
