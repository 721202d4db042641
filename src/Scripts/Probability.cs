/*
 * Random decisions: a percent success check, and a weighted pick of a dictionary key whose weights
 * need not sum to 100.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/*
確率スクリプト
*/

public static class Probability {
	/// <summary>
	/// 入力したパーセントから成功したかどうか判定する
	/// </summary>
	/// <param name="percent">0～100で指定してください</param>
	public static bool DetectFromPercent(int percent)
	{
		return DetectFromPercent((float)percent);
	}
	/// <summary>
	/// 入力したパーセントから成功したかどうか判定する
	/// </summary>
	/// <param name="percent">0～100で指定してください</param>
	public static bool DetectFromPercent(float percent)
	{
		int length = 0;
		// Counts up to seven decimal digits so the integer draw keeps that precision. For example,
		// 12.5 gives level 10, max 1000 and det 125.
		if (percent.ToString("0.#######", CultureInfo.InvariantCulture).IndexOf(".") > 0)
		{
			string[] str = percent.ToString("0.#######", CultureInfo.InvariantCulture).Split('.');
			length = str[1].Length;
		}
		int level = (int) Mathf.Pow(10, length);
		int max = 100 * level;
		int det = (int)(level * percent);
		// The integer Range excludes max, so 100 always succeeds and 0 never does.
		return UnityEngine.Random.Range(0, max) < det;
	}
	/// <summary>
	/// 渡された辞書から総和確率に基づいて決定する
	/// １００ちょうどでなくても、総和から確率を計算する
	/// ※渡す値の型はint、またはfloat
	/// </summary>
	/// <returns>決定したキーを返す</returns>
	/// <param name="targetDict">対象の辞書</param>
	public static T DetermineFromDict<T>(Dictionary<T, int> targetDict)
	{
		Dictionary<T, float> floatDict = new Dictionary<T, float>();
		foreach (KeyValuePair<T, int> pair in targetDict)
		{
			floatDict.Add(pair.Key, pair.Value);
		}
		return DetermineFromDict(floatDict);
	}
	/// <summary>
	/// 渡された辞書から総和確率に基づいて決定する
	/// １００ちょうどでなくても、総和から確率を計算する
	/// ※渡す値の型はint、またはfloat
	/// </summary>
	/// <returns>決定したキーを返す</returns>
	/// <param name="targetDict">対象の辞書</param>
	public static T DetermineFromDict<T>(Dictionary<T, float> targetDict)
	{
		//総和計算
		float total = 0;
		foreach (float percent in targetDict.Values)
		{
			total += percent;
		}
		// Subtracts weights in enumeration order until the draw goes negative. For example, with
		// A=30, B=10 and a draw of 35: 35-30=5, then 5-10=-5, so B is picked.
		float rnd = UnityEngine.Random.Range(0, total);
		foreach (KeyValuePair<T, float> p in targetDict)
		{
			rnd -= p.Value;
			if (rnd < 0)
			{
				return p.Key;
			}
		}
		//多分ここに来ることはないと思う
		return new List<T>(targetDict.Keys)[0];
	}
}
