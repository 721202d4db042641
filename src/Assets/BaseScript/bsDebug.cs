/*
 * Thin wrappers: logging goes to Debug, and random ints in [0, int.MaxValue) come from
 * Random.Range.
 */
using UnityEngine;

public static class bsDebug {
	public static void Log( object message ) { Debug.Log( message ); }
	public static void LogError( object message ) { Debug.LogError( message ); }
}

// UnityEngine.Random を使うのでテストで固定できる
public static class bsRandom {
	public static int GetRand() { return Random.Range( 0, int.MaxValue ); }
}
