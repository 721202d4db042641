/*
 * Runs a small line-based script language, and in the same file keeps a frame-rate limiter, game
 * startup with packed-texture lookup, and frame-by-frame sprite animations. For the script part,
 * call LoadFile or LoadFileString first. LoadComand then reads one command token and runs built-in
 * commands itself (jumps, flags, defines, conditional jumps, variable assignment), handing any
 * other name back to the caller. While isArgumentFlag is true, the caller reads arguments with
 * LoadArgument or its typed variants, or skips them with NextComand. Each argument is rewritten
 * before it is returned: defines, flags, variables, &(…) lookups and ?(…) checks are substituted.
 * Flags, defines, function names and global variables are static and shared by every reader; local
 * variables belong to one reader.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class bsScriptReader {
	/// <summary>
	/// Replaced on every LoadFile/LoadFileString, and dereferenced by nearly every member, so a
	/// load must come before LoadComand, LoadArgument or ComandError.
	/// </summary>
	bsFileReader file;
	/// <summary>
	/// Set by the ScriptEnd command; from then on LoadComand returns null until the next load
	/// resets it.
	/// </summary>
	bool scriptEnd = false;
	/// <summary>
	/// Counts arguments read for the current command, so the first argument reports 1 in error
	/// messages. LoadComand resets it only when the command has arguments.
	/// </summary>
	int ArgumentCount = 0;
	/// <summary>
	/// True while the current command still has unread arguments. It is cleared when the command
	/// token or an argument ends with ';'.
	/// </summary>
	bool IsArgumentFlag = false;
	/// <summary>
	/// Static and shared by all readers. None of the Init methods clears it, so flags survive
	/// reloads.
	/// </summary>
	static List<FlagData> FlagList = new List<FlagData>();

	class FlagData
	{
		public string FlagName;
		public int data;
	}
	/// <summary>
	/// Names registered by the SetFunction command. LoadComand returns a matching command name to
	/// the caller instead of treating it as external.
	/// </summary>
	public static List<string> FunctionName = new List<string>();
	static List<DefineData> DefineList = new List<DefineData>();
	/// <summary>
	/// Local variable names are stored with their leading '$'. Global names start with "$$",
	/// because SetVariable() tests the second character.
	/// </summary>
	List<VariableData> VariavleList = new List<VariableData>();
	static List<VariableData> GlobalVariavleList = new List<VariableData>();

	class VariableData
	{
		public string name;
		public string data;
	}

	class DefineData
	{
		public string name;
		public string data;
	}
	public string LoadFilePath { get { return file.LoadFilePath; } }
	/// <summary>
	/// The last command token with any trailing ';' removed. SetFlag() and SetVariable() take their
	/// target name from it, and ComandError prints it.
	/// </summary>
	string lastLoadComand = string.Empty;
	string LastLoadComand { get { return lastLoadComand; } }

	public bool isArgumentFlag { get { return IsArgumentFlag; } }

	#region 初期化

	// ヘッダファイル読み込み
	public bool LoadFile( string path ) {
		// Resetting scriptEnd lets one reader be reused. Flags, defines and variables are left as
		// they are.
		scriptEnd = false;
		file = new bsFileReader();
		return file.LoadFile( path ); 
	}
	public void LoadFileString( string str ) {
		scriptEnd = false;
		file = new bsFileReader();
		file.LoadString( str );
	}

	// コマンドエラー
	public void ComandError( string text )
	{
		// Only logs; callers keep going with fallback values such as 0, false or empty.
		Debug.LogError( "ScriptError! " + LoadFilePath + " [Line:" + file.ReadLineNo + "] \"" + LastLoadComand + "\" " + text );
	}
	// ローカル変数リスト初期化
	public void InitVariavleList() {
		VariavleList.Clear();
	}
	public static void InitGlobalVariavleList() {
		GlobalVariavleList.Clear();
	}
	// ローカル定数リスト初期化
	public static void InitDefineList() {
		DefineList.Clear();
	}
	// 関数リスト初期化
	public static void InitFunctionList() {
		FunctionName.Clear();
	}


	#endregion


	/// <summary>
	/// Handles a "*name" command whose first argument is an operator and whose second is a value.
	/// For example, with flag coins at 3, operator "+" and value 5, it stores 8 under "coins".
	/// Every '*' is stripped from the token to get the flag name.
	/// </summary>
	void SetFlag() {
		string op = LoadArgument();
		string flag = LastLoadComand.Replace("*",string.Empty);
		switch (op) {
			//加算
			case "+": SetFlag( flag, GetFlag( flag ) + LoadArgumentInt() ); break;
			//代入
			case "=": SetFlag( flag, LoadArgumentInt() ); break;
			default: ComandError( string.Empty ); break;
				
		}
	}

	#region Flag関連の処理
	//フラグ足し算
	int AddFlag(string name, int data ) {
		for( int a = 0; a < FlagList.Count; a++ ) {
			if( FlagList[a].FlagName == name ) {
				FlagList[a].data += data ;
				return FlagList[a].data;
			}
		}
		SetFlag( name, data );
		return data;
	}	
	//フラグ取得
	public int GetFlag( string name ) {
		for( int a = 0; a < FlagList.Count; a++ ) {
			if( FlagList[a].FlagName == name ) {
				return FlagList[a].data;
			}
		}
		return 0;
	}
	/// <summary>
	/// The return value tells whether an existing flag was updated (true) or a new one appended
	/// (false); it is not a success code.
	/// </summary>
	public bool SetFlag( string name, int data ) {
		for( int a = 0; a < FlagList.Count; a++ ) {
			if( FlagList[a].FlagName == name ) {
				FlagList[a].data = data;
				return true;
			}
		}
		FlagData flag = new FlagData();
		flag.FlagName = name;
		flag.data = data;
		FlagList.Add( flag );
		return false;
	}

	#endregion

	#region 定数系の関数 (リプレース関連)
	/// <summary>
	/// Same update-or-append rule as SetFlag. Define names have no prefix, and LoadArgument
	/// replaces them as raw substrings anywhere in an argument.
	/// </summary>
	public bool SetDefine( string name, string data ) {
		for( int a = 0; a < DefineList.Count; a++ ) {
			if( DefineList[a].name == name ) {
				DefineList[a].data = data;
				return true;
			}
		}
		DefineData define = new DefineData();
		define.name = name;
		define.data = data;
		DefineList.Add( define );
		return false;
	}
	//定数取得
	public string GetDefine( string name ) {
		for( int a = 0; a < DefineList.Count; a++ ) {
			if( DefineList[a].name == name ) {
				return DefineList[a].data;
			}
		}
		return null;
	}
	#endregion

	#region コマンドと引数関連の処理
	//次のコマンドまでシークする
	public void NextComand() {
		if( isArgumentFlag == false ) return;
		//引数を全部読み込んで消す
		string text = string.Empty ;
		while( true ) {
			text = file.ReadString();
			if( text == string.Empty ) { ComandError( ";?" ); break; }
			if( text.IndexOf(";") != -1 ) { break;}
		}
	}
	
	/// <summary>
	/// Resolver for &amp;(…) references inside arguments. It is static, so one resolver serves
	/// every reader; while it is null those references are left as written.
	/// </summary>
	public delegate string GetDataDelegate(string type, int index);
	public static GetDataDelegate GetData = null;

	/// <summary>
	/// Reads the next argument up to ',', ';' or AddBreak, strips quotes, then substitutes in this
	/// order: defines, flags, globals, locals, &amp;(…) lookups, ?(…) checks, and finally '=' and
	/// arithmetic handling. Defines go first, so a define whose value mentions a flag or variable
	/// is resolved further by the later passes. Globals go before locals, so a local "$a" can't
	/// rewrite part of "$$a".
	/// </summary>
	public string LoadArgument( string AddBreak = "" ) {
		// Called when the command has no arguments left: logs and returns empty without reading.
		if( isArgumentFlag == false ) {
			ComandError( string.Empty );
			return string.Empty;
		}
		ArgumentCount++;


		string text = file.ReadBlock( new string[] { "," , ";", AddBreak } );
		bool textInFlag = false;

		int pos = -1;	//文字列先頭の調査

		//;カンマ、AddBreakマッチング処理
		if( text.Length > 0 && text[text.Length-1] == ';' ) {
			IsArgumentFlag = false;
			text = text.Replace( ";", string.Empty );
		}
		if( text.Length > 0 && text[text.Length-1] == ',' ) {
			text = text.Replace( ",", string.Empty );	//次の引数があるフラグ
		}

		// An empty trim-character array makes TrimStart/TrimEnd remove whitespace.
		text = text.TrimEnd( new char[] { } );
		text = text.TrimStart( new char[] { } );
		
		if( text.Length == 0 ) return string.Empty;
		//文字列は置き換えない
		if( text[0] == '\"' ) {
			textInFlag = true;
		} else {
			textInFlag = false;
		}
		//文字列スタートを調査
		pos =text.IndexOf ('\"');



		//例外判定(文字列)
		text = text.Replace("\"",string.Empty);

		//Define置き換え（長い名前から：短い名前が長い名前の中で置き換わらないように）
		foreach ( DefineData item in DefineList.OrderByDescending( d => d.name.Length )) {
			text = text.Replace( item.name , item.data );
		}
		///フラグ置き換え
		foreach( FlagData item in FlagList.OrderByDescending( f => f.FlagName.Length ) ) {
			text = text.Replace( "*" + item.FlagName , string.Empty + item.data );
		}

		///グローバル変数置き換え
		foreach( VariableData item in GlobalVariavleList.OrderByDescending( v => v.name.Length ) ) {
			text = text.Replace( item.name, string.Empty + item.data );
		}

		///ローカル変数置き換え
		foreach (VariableData item in VariavleList.OrderByDescending( v => v.name.Length )) {
			text = text.Replace( item.name , string.Empty + item.data );
		}

		// Finds the first "&(", collects characters up to '.' as props (including the '(') and up
		// to ')' as index, then splices in GetData's result and rescans. For example, "a&(hp.2)b"
		// calls GetData("(hp", 2), giving "a" + result + "b". The loop stops when no complete
		// pattern with a non-empty index remains; an index that isn't numeric makes int.Parse
		// throw.
		if (GetData != null) {
			while (true) {
				string props = string.Empty;
				string index = string.Empty;
				int state = 0;
				int end = 0;
				int start = 0;
				for (int i = 0; i < text.Length; ++i) {
					switch (state) {
						case 0:
							if (i < text.Length - 2) {
								if (text[i] == '&' && text[i+1] == '(') {
									start = i;
									state = 1;
								}
							}
							break;
						case 1:
							if (text[i] == '.') {
								state = 2;
								break;
							}
							props += text[i];
							break;
						case 2:
							if (text[i] == ')') {
								end = i + 1;
								state = 3;
								break;
							}
							index += text[i];
							if (i >= text.Length - 1) {
								index = string.Empty;
							}
							break;
						default:
							break;
					}
				}
				if (string.Empty != props && string.Empty != index) {
					text = text.Substring(0, start) + GetData(props, int.Parse(index)) + text.Substring(end);
				} else {
					break;
				}
			}
		}

		///検索の引数=以上以下判定
		while( true ) {
			bool endFlag=false;
			for( int a = 0; a < text.Length-1; a++ ) {
				if( text[a] == '?' && text[a+1] == '(' ) {
					string checkText = string.Empty;
					int bracketCount = 0;	//括弧の深さ
					for( int b = (a+1); b < text.Length; b++ ) {
						checkText += text[b];
						if (text[b] == '(') {
							bracketCount++;
						}
						if( text[b] == ')' ) {
							bracketCount--;
							if (bracketCount <= 0) {						
								text = text.Substring( 0 , a ) + bsText.GetCheckString(checkText) + text.Substring(b+1);
								endFlag = true;
								break;
							}
						}
					}
					break;
				}
			}
			if( endFlag == false ) break;
		}

		#region 文字列変換
		if( textInFlag == false ) {
			//イコールがあったら消去（代入用）
			if( text.Length > 1 && text[0] =='=' && text[1] != '=') {
				text = text.Replace( "=", string.Empty ); 
				if (0 <= pos) {
					text = text.Substring(pos-1);
				} else {
					text = text.TrimStart( new char[] { } );
				}
			}
			
			// Searching from index 1 keeps a leading sign from counting as an operator. Spaced
			// arithmetic is evaluated by bsText.strtonum only when no '=', '>' or '<' is present,
			// so comparisons reach the caller as text.
			if( text.IndexOf(" + ",1) != -1 || text.IndexOf( " - ",1 ) != -1 ||
				text.IndexOf( " * ",1 ) != -1 || text.IndexOf( " / ",1 ) != -1 || text.IndexOf( " % ",1 ) != -1
			) {
				//条件式はそのまま残す
				if( text.IndexOf("=") == -1 && text.IndexOf(">") == -1 && text.IndexOf("<") == -1 ) {
					text = string.Empty + bsText.strtonum(text);
				}
			}
		}
		#endregion


		return bsText.GetString(text);
	}
	//Bool関連
	public bool LoadArgumentBool() {
		string t = LoadArgument();
		if( t == "true") return true;
		if( t == "false") return false;
		ComandError( ArgumentCount + "つ目の引数 true or false ?" );
		return false;
	}
	public int LoadArgumentInt() {
		//数値に変換できなかったらエラー
		int data = 0;
		// TryParse rejects values such as "3.5" or "", which then yield 0 after the error is
		// logged.
		if( int.TryParse( LoadArgument(), out data ) ) {
			return data;
		}
		ComandError( ArgumentCount + "つ目の引数 数値?" );
		return 0;

	}
	#endregion

	#region Goto類の関数
	//< > に囲んだシーク値にシーク
	public void Goto( string name ) {
		// Labels are written in the script as "<name>", the same form LoadComand skips over.
		file.SetSeek( "<" + name + ">", true );
	}
	//最初から検索していくシーク
	public void GotoFront( string name ) {
		file.SetSeekFront( "<" + name + ">" , true );
	}
	#endregion

	#region 変数の処理


	//変数の取得 見つからなかったらNULL
	public string GetVariable( string name ) {
		for (int i = 0; i < VariavleList.Count; i++) {
			if( VariavleList[i].name == name ) {
				return VariavleList[i].data;
			}
		}
		return null;
	}
	//変数設定
	public void SetVariable( string name , string data ) {
		for (int i = 0; i < VariavleList.Count; i++) {
			if (VariavleList[i].name == name) {
				VariavleList[i].data = data;
				return;
			}
		}
		VariableData variable = new VariableData();
		variable.name = name;
		variable.data = data;
		VariavleList.Add( variable );
	}
	public void SetGlobalVariable( string name , string data ) {
		for (int i = 0; i < GlobalVariavleList.Count; i++) {
			if (GlobalVariavleList[i].name == name) {
				GlobalVariavleList[i].data = data;
				return;
			}
		}
		VariableData variable = new VariableData();
		variable.name = name;
		variable.data = data;
		GlobalVariavleList.Add( variable );
	}
	public string GetGlobalVariable( string name ) {
		for (int i = 0; i < GlobalVariavleList.Count; i++) {
			if (GlobalVariavleList[i].name == name) {
				return GlobalVariavleList[i].data;
			}
		}
		return null;
	}
	//変数の代入
	void SetVariable() {
		string val = LoadArgument();

		if (LastLoadComand[1] == '$') {
			SetGlobalVariable( LastLoadComand , val );
		} else {
			SetVariable( LastLoadComand , val );
		}
	}
	#endregion
	//デバッグ用ログ出力
	public void DebugLog() {
		// Dumps defines, function names, locals, globals and flags, in that order.
		Debug.Log( "------------------------------------------------------" );

		for( int a = 0; a < DefineList.Count; a++ ) {
			Debug.Log ( "define:" + DefineList [a].name + " = " + DefineList [a].data );
		}
		for( int a = 0; a < FunctionName.Count; a++ ) {
			Debug.Log ( "SetFunction:" + FunctionName[a] );
		}
		for (int i = 0; i < VariavleList.Count; i++) {
			Debug.Log ( VariavleList [i].name + " = " + VariavleList [i].data );
		}
		for (int i = 0; i < GlobalVariavleList.Count; i++) {
			Debug.Log ( GlobalVariavleList [i].name + " = " + GlobalVariavleList [i].data );
		}
		for( int a = 0; a < FlagList.Count; a++ ) {
			Debug.Log ( FlagList [a].FlagName + " = " + FlagList [a].data );
		}

		Debug.Log( "------------------------------------------------------" );
	}

	#region スクリプト内コマンドの処理



	//次のスクリプトのコマンド(文字列)を取得 [;]を取り除く
	//引数フラグが立っているときはエラー
	public string LoadComand() {
		// Returns null when a built-in command was handled or the script has ended, and
		// "ScriptEnd" on that command. For a registered function or an unknown command it returns
		// the name, and the caller must then read its arguments. An empty read returns an empty
		// string without ending the script.
		if( scriptEnd ) return null;
		//引数フラグが立っているときはエラー
		if( isArgumentFlag ) ComandError( ";?" );
		lastLoadComand = file.ReadString();
		if( lastLoadComand.Length==0 ) return string.Empty;
		//最後の文字が ';' だったら引数無いので切り詰める...
		if (lastLoadComand [lastLoadComand.Length-1] == ';') {
			IsArgumentFlag = false;
			lastLoadComand = lastLoadComand.Substring( 0, lastLoadComand.Length - 1 );
		} else {
			IsArgumentFlag = true;
			ArgumentCount = 0;		//引数収集
		}

		switch( LastLoadComand ) {
		case "":
		case "ScriptEnd":	scriptEnd = true; return "ScriptEnd";//スクリプト終了
			case "Goto": Goto( LoadArgument() ); break;
			case "GotoFront": GotoFront( LoadArgument() ); break;
			// C# evaluates arguments left to right, so the name is read before the value.
			case "SetFlag": SetFlag( LoadArgument() , LoadArgumentInt() ); break;
			case "AddFlag": AddFlag( LoadArgument() , LoadArgumentInt() ); break;
			// The argument is substituted first: with flag stage at 2, "*stage" jumps to
			// "<GotoFlag_2>".
			case "GotoFlag": Goto("GotoFlag_"+LoadArgument() ); break;
			// The label is read before the condition; the jump happens only when bsText.Checkif
			// accepts the condition.
			case "if": string label = LoadArgument();
				if (bsText.Checkif(LoadArgument())) GotoFront(label);
				break;
			case "SetFunction" : FunctionName.Add ( LoadArgument() ); break;
			// Accepted and ignored here; no argument is read.
			case "SetFps": break;
			case "define" : SetDefine( LoadArgument() , LoadArgument() ); break;
			case "DebugLog" : DebugLog(); break;
		default:
			if (LastLoadComand[0] == '$') {
				SetVariable();
			} else if (LastLoadComand[0] == '*') {
				SetFlag();
			} else {
				if( FunctionName.IndexOf( LastLoadComand ) != -1 ) {
					return LastLoadComand;	//関数コールの可能性アリ
				} else if (LastLoadComand[0] == '<' && LastLoadComand[LastLoadComand.Length - 1] == '>' ) {
					// A label token normally has no ';', which would leave IsArgumentFlag set;
					// clearing it stops the next LoadComand from logging ";?".
					IsArgumentFlag = false;//ラベルだったら飛ばす
				} else {
					return LastLoadComand;	//外部コール
				}
			}
			break;
		}
		
		return null;
	}
	#endregion
	
}





/// <summary>
/// Frame limiter: Update spins until one frame time has passed since the previous call. It also
/// owns an on-screen FPS text sprite.
/// </summary>
public static class bsFps
{

static string text = string.Empty;
static float OldTime = 0;
static int FrameCount = 0;
static int FrameFPS = 0;
	static int fpsValue = 30;
	/// <summary>
	/// Ratio against 30 fps: FpsValue 60 gives 2.0.
	/// </summary>
	public static float speed {
		get {
			return (float) FpsValue / 30;
		}
	}
	public static int FpsValue {
		// Recomputes the frame length: 60 gives about 0.0167 s. Until this is set, oneFrameTime is
		// 0 and Update does not wait.
		set { fpsValue = value; oneFrameTime = 1.0f / fpsValue; }
		get { return fpsValue; }
	}
static float FrameTime = 0;
	static float oneFrameTime = 0f;

	#region 表示処理

	static bsFontSprite fontSprite;
	public static bsFontSprite FontSprite { get { return fontSprite; } }

/// <summary>
/// Needs Setting to have created the sprite. Setting true only logs a hint and hides the text, so
/// this property can only switch the display off.
/// </summary>
public static bool isDraw { 
		get {
			return FontSprite.ActiveObject;
		}
		set{
			if( value ){
				bsDebug.Log("FPS表示するには'BS_DRAW_FPS'を定義してください");
				FontSprite.ActiveObject = false;
			}else{
				FontSprite.ActiveObject = value;
			}
		}
	}
#endregion

/// <summary>
/// Must run before isDraw or FontSprite are used. After it, both timing stamps are 0, so the first
/// Update returns at once.
/// </summary>
public static void Setting( int _fps )
{
	FpsValue = _fps;


	#region 表示関連の設定

		fontSprite = new bsFontSprite ();
		
		fontSprite.CreateFontSprite ( bsWindow.gui );
		fontSprite.gameObject.name = text;
		// This second assignment is the name that remains.
		fontSprite.gameObject.name = "FpsText";
		fontSprite.position = new Vector3(0,0,0);
		fontSprite.SortingOrder =  1002;
		fontSprite.CreateShadowFontSprite ( new Vector2( 2, 2 ) );
		fontSprite.text = "FPS計測中";
		fontSprite.FontSize = 24;
		fontSprite.gameObject.transform.hideFlags = HideFlags.HideInHierarchy;

		fontSprite.GameObjectScript.PositiontoUI();

		FrameTime = OldTime;
		OldTime = FrameTime;
		OldTime = FrameCount;
		OldTime = 0;
		FrameTime = 0;
	#endregion
}

/// <summary>
/// Busy-waits on the calling thread. At 30 fps with the last stamp at 10.00 s, it loops until
/// realtimeSinceStartup reaches about 10.033 s.
/// </summary>
public static int Update() {
		do {
		} while( Time.realtimeSinceStartup - FrameTime < oneFrameTime);
		FrameTime = Time.realtimeSinceStartup;
	return FrameFPS;
}
}


public static class bsGame
{

#region 各種初期化関連
/// <summary>
/// Filled by CreatePackingTexture during Init; until then every lookup returns null.
/// </summary>
static bsPackingTextureScript[] packingGroup = null;

static Texture2D boxTexture;
/// <summary>
/// Loaded from Resources on first access and cached; a load is retried while the cached value is
/// still null.
/// </summary>
public static Texture2D BoxTexture {
	get {
		if( boxTexture == null ) {
			boxTexture = (Texture2D)Resources.Load( "BaseScript/Texture/BoxTexture" );
		}
		return boxTexture;
	}
}

/// <summary>
/// The directory and window size are set up before textures are packed.
/// </summary>
public static void Init() {
	bsFile.CreateDirectory( string.Empty , true );
	bsWindow.SetWindowSize( bsWindow.RootScript.WindowWidth , bsWindow.RootScript.WindowHeight );
	CreatePackingTexture ();
}


//パック済みテクスチャデータの取得
public static bsPackingTextureScript GetPackingTextureGroup( string name ) {
	if( packingGroup == null ) return null;

	for (int i = 0; i < packingGroup.Length; i++) {
		if( packingGroup[i].name == name ) {
			return packingGroup[i];
		}
	}
	return null;
}
/// <summary>
/// Groups with isPacking false are skipped even when the name matches.
/// </summary>
public static bsPackingTexture GetPackingTexture( string name ) {
	if( packingGroup == null ) return null;

	for (int i = 0; i < packingGroup.Length; i++) {
		if( packingGroup[i].isPacking == false ) continue;
		if( packingGroup[i].name == name ) {
			return packingGroup[i].PackTexture;
		}
	}
	return null;
}
/// <summary>
/// A missing group is logged and gives null; the texture name lookup is left to the group.
/// </summary>
public static bsTextureSettingScript GetTextureSetting( string group,string name ) {

	bsPackingTextureScript script = bsGame.GetPackingTextureGroup( group );
	if( script == null ) {
		bsDebug.LogError("Not Found TextureSettingGroup " + group);
		return null;
	}
	return script.GetTextureSetting( name );
}

static void CreatePackingTexture() {
	// Without the includeInactive argument, only components on active objects are found. With none
	// found, the method returns before any message is sent.
	packingGroup = bsWindow.root.GetComponentsInChildren<bsPackingTextureScript>();
	if( packingGroup.Length == 0 ) return ;

	//テクスチャ生成中に送るメッセージの送り主が設定されていたらメッセージ(HTMLのブロック扱いのテクスチャあるかも...)
	if( bsWindow.RootScript.MessageObject != null ) {
		// DontRequireReceiver avoids an error when the object has no handler for the message.
		bsWindow.RootScript.MessageObject
			.SendMessage( "OnbsCreateTexture", SendMessageOptions.DontRequireReceiver );
	}

	// Only groups marked for auto packing are built here.
	for( int a = 0; a < packingGroup.Length; a++ ) {
		if( packingGroup[a].isAutoPacking == false ) continue;
		packingGroup[a].UpdatePackTexture(false);
	}
	//リソース抹消
	Resources.UnloadUnusedAssets();
}


#endregion

#region 便利系処理
//タイム取得関数♪
public static long timeGetTime()
{
	// DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds on the local wall clock,
	// which moves with clock changes.
	return System.DateTime.Now.Ticks / 10000;
}

//sleep処理
public static void Sleep( int time )
{
	// Blocks the calling thread for the given number of milliseconds.
	System.Threading.Thread.Sleep( time );
}

public static void LoadScene( string SceneName )
{
	UnityEngine.SceneManagement.SceneManager.LoadScene( SceneName );
}

#endregion
}





/// <summary>
/// Creates animation sprites under a parent object and keeps a list of them so Play and Stop apply
/// to all. Each script removes itself through Delete when destroyed.
/// </summary>
public class bsAnimation{
	/// <summary>
	/// Static, so the prefab is loaded once and shared by every bsAnimation.
	/// </summary>
	static GameObject prefabCash = null;

	List<bsAnimationScript> animationList = new List<bsAnimationScript>();

	/// <summary>
	/// Created at the local origin first, then moved to position.
	/// </summary>
	public bsAnimationScript CreateAnimetion ( GameObject obj , bsTextureSettingScript texture , Vector3 position , bool loop ) {
		bsAnimationScript script = CreateAnimetion( obj , texture , loop );
		script.position = position;
		return script;
	}
	public bsAnimationScript CreateAnimetion ( GameObject obj , bsTextureSettingScript texture , Vector3 position , Vector2 size , bool loop ) {
		bsAnimationScript script = CreateAnimetion( obj , texture , position , loop);
		// The cast truncates: a size of 31.9 becomes 31.
		script.width = (int)size.x;
		script.height = (int)size.y;
		return script;
	}

	/// <summary>
	/// Builds a new GameObject rather than cloning the prefab. Setting TextureSetting makes the
	/// script hand frame stepping to an auto-animation component in Start.
	/// </summary>
	public bsAnimationScript CreateAnimetion ( GameObject obj , bsTextureSettingScript texture , bool loop ) {
		GameObject animetionObject = new GameObject ( "bsAnimetionSprite" );
		bsAnimationScript script = animetionObject.AddComponent<bsAnimationScript>();
		script.SetTexture ( texture );

		script.gameObject.transform.SetParent ( obj.transform );
		script.isLocalPosition = true;
		script.position = new Vector3(0,0,0);	//強制初期化
		script.isLoop = loop;
		script.AnimetionSpeed = 1;
		// Setting this makes the script's Update skip its own frame stepping.
		script.TextureSetting = texture;

		script.parentScript = this;
		animationList.Add ( script );
		return script;
	}

	public bsAnimationScript CreateAnimetion ( GameObject obj , bsTexture texture , Vector2 size , int speed , bool loop ) {
		bsAnimationScript script = CreateAnimetion( obj , texture , speed , loop);
		script.SetTexture ( texture );
		script.width = (int)size.x;
		script.height = (int)size.y;
		return script;
	}

	/// <summary>
	/// Clones the cached prefab. speed is the number of Update calls spent on each texture cell.
	/// </summary>
	public bsAnimationScript CreateAnimetion ( GameObject obj , bsTexture texture , int speed , bool loop ) {
		
		if( prefabCash == null ) 
			prefabCash = (GameObject)Resources.Load ( "BaseScript/Prefab/bsAnimetionPrefab" );
		
		GameObject animetionObject = GameObject.Instantiate( prefabCash );

		bsAnimationScript script = animetionObject.GetComponent<bsAnimationScript>();
		script.SetTexture ( texture );
		
		script.gameObject.transform.SetParent ( obj.transform );
		script.isLocalPosition = true;
		script.position = new Vector3(0,0,0);	//強制初期化
		script.isLoop = loop;
		script.AnimetionSpeed = speed;
		
		
		script.parentScript = this;
		animationList.Add ( script );
		return script;
	}

	//アニメーションの動作停止
	public void Stop() {
		for( int a = 0; a < animationList.Count; a++ ) {
			animationList[a].isPlay = false;
		}
	}
	//アニメーションの動作開始
	public void Play() {
		for( int a = 0; a < animationList.Count; a++ ) {
			animationList[a].isPlay = true;
		}
	}

	/// <summary>
	/// Only drops the script from the list; the object itself is not destroyed here.
	/// </summary>
	public void Delete( bsAnimationScript script ) {
		animationList.Remove( script );
	}
}






/// <summary>
/// Animated sprite that either steps UV frames itself and destroys its object after the last frame,
/// or, when TextureSetting is set, relies on a bsSpriteAutoAnimationScript added in Start.
/// </summary>
public class bsAnimationScript : bsSpriteScript {

	bsTextureSettingScript textureSetting;
	bool loopFlag = false;
	int FrameCount = 0;

	public bsAnimation parentScript { get;set; }
	bool play = true;
	public bool isPlay {
		get { return play; }
		set { play = value; }
	}
	int animetionSpeed = 1;
	public int AnimetionSpeed {
		get { return animetionSpeed; }
		set { animetionSpeed = value; }
	}
	public bsTextureSettingScript TextureSetting {
		get { return textureSetting; }
		set { textureSetting = value; }
	}
	public bool isLoop { get{ return loopFlag; } set { loopFlag = value; } }
	/// <summary>
	/// Skipped outside play mode. parentScript must be set, which both factory paths do.
	/// </summary>
	void OnDestroy() {
		if( Application.isPlaying == false ) return;
		parentScript.Delete ( this );
	}

	protected override  void Awake () {
		base.Awake ();
	}

	protected override void Start () {
		base.Start ();

		//自動アニメーションの設定
		if( TextureSetting != null ) {
			bsSpriteAutoAnimationScript script = base.gameObject.AddComponent<bsSpriteAutoAnimationScript>();
			// Covers every cell: a 4×2 sheet gives frames 0 to 8, without looping.
			script.SetAutoAnimationX ( 0 , TextureSetting.TextureCountX * TextureSetting.TextureCountY , false );
			script.isLoop = false;
		}
	}
	protected override void Update () {
		if( !Application.isPlaying ) return;
		// With TextureSetting set, base.Update is skipped entirely and the auto component drives
		// the frames.
		if( TextureSetting != null ) {
			return;
		}
		base.Update ();
		if (isPlay == false) return;

		// Integer division holds each cell for AnimetionSpeed calls: speed 3 shows cells
		// 0,0,0,1,1,1,…
		SetUV( FrameCount / AnimetionSpeed );

		//最後のフレームまで再生したら抹消
		if( FrameCount >= (TextureCountX * TextureCountY) * AnimetionSpeed ) {
				GameObject.Destroy ( this.gameObject );
		}
		FrameCount++;
	}
}
