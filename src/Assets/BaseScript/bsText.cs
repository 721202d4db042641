// スクリプトの文字列処理：計算式、条件式
public static class bsText {
	/// <summary>
	/// Two-character operators come first so "&gt;=" is not split by "&gt;".
	/// </summary>
	static readonly string[] compares = { "==", "!=", ">=", "<=", ">", "<" };

	// \n を改行に
	public static string GetString( string text ) {
		return text.Replace( "\\n", "\n" );
	}

	// ?( 条件 ) の括弧を外して true / false を返す
	public static string GetCheckString( string checkText ) {
		string text = checkText.Trim();
		if( text.StartsWith( "(" ) && text.EndsWith( ")" ) ) text = text.Substring( 1, text.Length - 2 );
		return Checkif( text ) ? "true" : "false";
	}

	// if の条件。true / false、比較式、0 以外の数
	public static bool Checkif( string text ) {
		string t = text.Trim();
		if( t == "true" ) return true;
		if( t == "false" ) return false;
		// The first operator in this list that occurs decides the split, not the leftmost one;
		// "1<2==1" splits on "==" and compares as strings.
		foreach( string op in compares ) {
			int pos = t.IndexOf( op );
			if( pos == -1 ) continue;
			string left = t.Substring( 0, pos ).Trim();
			string right = t.Substring( pos + op.Length ).Trim();
			int a, b;
			// If both sides are numeric expressions they compare as ints, e.g. "2*3 > 5" is true;
			// otherwise they compare in ordinal string order.
			int c = TryNumber( left, out a ) && TryNumber( right, out b ) ? a.CompareTo( b ) : string.CompareOrdinal( left, right );
			switch( op ) {
				case "==": return c == 0;
				case "!=": return c != 0;
				case ">=": return c >= 0;
				case "<=": return c <= 0;
				case ">": return c > 0;
				default: return c < 0;
			}
		}
		int v;
		// With no operator, a numeric expression other than 0 is true and any other text is false.
		return TryNumber( t, out v ) && v != 0;
	}

	static bool TryNumber( string text, out int value ) {
		value = 0;
		if( text.Length == 0 ) return false;
		foreach( char c in text ) {
			// Any character other than digits, operators, parentheses and spaces rejects the text
			// at once; parse errors and division by zero are caught as non-numeric.
			if( !char.IsDigit( c ) && "+-*/% ()".IndexOf( c ) == -1 ) return false;
		}
		try {
			value = strtonum( text );
			return true;
		} catch( System.Exception ) {
			return false;
		}
	}

	// + - * / % と括弧の整数の式を計算する
	public static int strtonum( string text ) {
		string s = text.Replace( " ", string.Empty );
		int pos = 0;
		int value = Expr( s, ref pos );
		if( pos != s.Length ) throw new System.FormatException( text );
		return value;
	}
	/// <summary>
	/// Expr sums Terms, Term multiplies Factors, and Factor reads unary minus, parentheses or
	/// digits, so 2+3*4 is 14 and 8-3-2 is 3.
	/// </summary>
	static int Expr( string s, ref int p ) {
		int v = Term( s, ref p );
		while( p < s.Length && ( s[p] == '+' || s[p] == '-' ) ) {
			char op = s[p++];
			int r = Term( s, ref p );
			v = op == '+' ? v + r : v - r;
		}
		return v;
	}
	static int Term( string s, ref int p ) {
		int v = Factor( s, ref p );
		while( p < s.Length && ( s[p] == '*' || s[p] == '/' || s[p] == '%' ) ) {
			char op = s[p++];
			int r = Factor( s, ref p );
			v = op == '*' ? v * r : ( op == '/' ? v / r : v % r );
		}
		return v;
	}
	static int Factor( string s, ref int p ) {
		if( p < s.Length && s[p] == '-' ) { p++; return -Factor( s, ref p ); }
		if( p < s.Length && s[p] == '(' ) {
			p++;
			int v = Expr( s, ref p );
			if( p >= s.Length || s[p] != ')' ) throw new System.FormatException( s );
			p++;
			return v;
		}
		int start = p;
		while( p < s.Length && char.IsDigit( s[p] ) ) p++;
		// An empty digit run, as in "2+", makes int.Parse throw FormatException.
		return int.Parse( s.Substring( start, p - start ) );
	}
}
