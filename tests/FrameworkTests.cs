/*
 * Exercises the script reader, the random-draw helpers, save persistence and value limits, and the
 * frame-rate helper, without loading a scene. Script tests feed text to a reader and pull commands
 * one at a time: commands the reader handles itself come back as null, while others are returned
 * so the test can read their arguments. Persistence tests call the base class's Relaunch to drop
 * cached save data and reread it from the per-test folder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
	// スクリプトを文字列から読む。静的なリスト（定数、関数、グローバル変数）は空にしておく
	static bsScriptReader Script(string text)
	{
		bsScriptReader.InitDefineList();
		bsScriptReader.InitFunctionList();
		bsScriptReader.InitGlobalVariavleList();
		bsScriptReader reader = new bsScriptReader();
		reader.LoadFileString(text);
		return reader;
	}

	[Fact]
	public void ScriptRunsFlagsVariablesLoopAndCalls()
	{
		// Trace: MAX is 3; the if jumps back to <loop> while count < 3, leaving 3. The two updates
		// make it 4 and then 5, and $x becomes 10, so $$g is true. GotoFlag *count jumps to
		// <GotoFlag_5>, which skips the reset to 0.
		bsScriptReader reader = Script(
			"define MAX, 3;\n" +
			"SetFlag count, 0;\n" +
			"<loop>\n" +
			"AddFlag count, 1;\n" +
			"if loop, *count < MAX;\n" +
			"*count =, *count + 1;\n" +
			"*count +, 1;\n" +
			"$x = *count * 2;\n" +
			"$$g = ?( $x >= 10 );\n" +
			"GotoFlag *count;\n" +
			"SetFlag count, 0;\n" +
			"<GotoFlag_5>\n" +
			"SetFunction Hello;\n" +
			"Hello;\n" +
			"Say \"a b\", $x - 1, $$g;\n" +
			"ScriptEnd;\n" +
			"Never;\n");
		List<string> calls = new List<string>();
		string comand = null;
		// The 100-command cap stops the test if the loop or jumps misbehave. Commands the reader
		// handles internally return null and are ignored here.
		for (int i = 0; i < 100 && comand != "ScriptEnd"; i++) {
			comand = reader.LoadComand();
			if (comand == "Hello") calls.Add(comand);
			if (comand == "Say") calls.Add(comand + ":" + reader.LoadArgument() + ":" + reader.LoadArgumentInt() + ":" + reader.LoadArgumentBool());
		}
		Assert.Equal(new[] { "Hello", "Say:a b:9:True" }, calls);
		// Had GotoFlag not jumped, the skipped SetFlag would have left count at 0.
		Assert.Equal(5, reader.GetFlag("count"));
		Assert.Equal("10", reader.GetVariable("$x"));
		Assert.Equal("true", reader.GetGlobalVariable("$$g"));
		// Once ScriptEnd is read, no more commands come, so Never is never returned.
		Assert.Null(reader.LoadComand());
		// グローバル変数は次のスクリプトにも残り、ローカル変数は残らない
		bsScriptReader next = new bsScriptReader();
		Assert.Equal("true", next.GetGlobalVariable("$$g"));
		Assert.Null(next.GetVariable("$x"));
	}

	[Fact]
	public void BadArgumentReportsComandError()
	{
		bsScriptReader reader = Script("SetFlag a, 1;\nAdd abc;\nShow maybe;\n");
		// SetFlag is handled inside the reader and gives null.
		Assert.Null(reader.LoadComand());
		Assert.Equal("Add", reader.LoadComand());
		// A non-numeric argument reads as 0 and logs an error naming the line, the command and the
		// argument's position; a bad boolean reads as false the same way.
		Assert.Equal(0, reader.LoadArgumentInt());
		Assert.Equal("Show", reader.LoadComand());
		Assert.False(reader.LoadArgumentBool());
		Assert.Equal(new[] {
			"ScriptError!  [Line:2] \"Add\" 1つ目の引数 数値?",
			"ScriptError!  [Line:3] \"Show\" 1つ目の引数 true or false ?" }, EngineHost.Errors);
		// Registers the expected errors so the base class's Dispose does not fail the test over
		// them.
		ExpectError("ScriptError!");
	}

	// 新しいフラグへの AddFlag、名前の頭が同じ変数、; だけの引数と最後の空の引数
	[Fact]
	public void AddFlagLongerNamesAndEmptyArguments()
	{
		// AddFlag on an unknown flag starts from 0, so n becomes 3.
		bsScriptReader reader = Script("$a = 1;\n$ab = 2;\nAddFlag n, 3;\nSay $ab,;\nLast 4,");
		for (int i = 0; i < 3; i++) Assert.Null(reader.LoadComand());
		Assert.Equal("Say", reader.LoadComand());
		Assert.Equal(3, reader.GetFlag("n"));
		// $ab must resolve to 2, not to $a's value followed by "b". The empty argument before ;
		// reads as "".
		Assert.Equal("2", reader.LoadArgument());
		Assert.Equal("", reader.LoadArgument());
		Assert.Equal("Last", reader.LoadComand());
		// The last line has no ; and ends in a comma, leaving 4 and then an empty argument.
		Assert.Equal(4, reader.LoadArgumentInt());
		Assert.Equal("", reader.LoadArgument());
	}

	[Fact]
	public void PercentAndWeightedDraws()
	{
		// A fixed seed makes the 20000 draws repeatable.
		Random.InitState(7);
		int whole = 0, half = 0;
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<string, int> floats = new Dictionary<string, int>();
		for (int i = 0; i < 20000; i++) {
			Assert.False(Probability.DetectFromPercent(0));
			Assert.True(Probability.DetectFromPercent(100));
			if (Probability.DetectFromPercent(30)) whole++;
			if (Probability.DetectFromPercent(0.5f)) half++;
			string a = Probability.DetermineFromDict(new Dictionary<string, int> { { "none", 0 }, { "one", 1 }, { "three", 3 } });
			string b = Probability.DetermineFromDict(new Dictionary<string, float> { { "half", 0.5f }, { "none", 0f }, { "more", 1.5f } });
			ints[a] = ints.GetValueOrDefault(a) + 1;
			floats[b] = floats.GetValueOrDefault(b) + 1;
		}
		// Expected counts are 30% of 20000 = 6000 (±300) and 0.5% = 100 (60–140).
		Assert.InRange(whole, 5700, 6300);
		Assert.InRange(half, 60, 140);
		Assert.False(ints.ContainsKey("none") || floats.ContainsKey("none"));
		// Zero weights are never drawn. "one" has weight 1 of 4 and "half" has 0.5 of 2, so each
		// expects about 5000.
		Assert.InRange(ints["one"], 4500, 5500);
		Assert.InRange(floats["half"], 4500, 5500);
		// 小数点がカンマの地域でも 0.5 % は 0.5 %
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			half = 0;
			for (int i = 0; i < 20000; i++) if (Probability.DetectFromPercent(0.5f)) half++;
			Assert.InRange(half, 60, 140);
		} finally {
			// Restoring the culture in finally keeps a failure from leaking the comma locale into
			// later tests.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void ProgressSurvivesRelaunch()
	{
		// Writing before any save has been loaded must neither throw nor invent coins.
		UserData.SaveUpdate();	// 読む前でも書ける
		Assert.Equal(0, UserData.CoinCount);
		UserData.CoinCount = 1200;
		// Job 3 gets a count of 4.
		UserData.setJobItemCount(3, 4);
		UserData.DefeatMaou = true;
		Assert.Equal(0, UserItemData.GetItemCount());
		UserItemData.AddItemCount(2, 3);
		Relaunch();
		Assert.Equal(1200, UserData.CoinCount);
		Assert.Equal(4, UserData.getJobItemCount(3));
		Assert.True(UserData.DefeatMaou);
		// アイテムは SaveFile() まで書かれない
		Assert.Equal(0, UserItemData.GetItemCount(2));
		UserItemData.AddItemCount(2, 3);
		UserItemData.SaveFile();
		Relaunch();
		Assert.Equal(3, UserItemData.GetItemCount(2));
	}

	[Fact]
	public void CoinsJobItemsAndBagStayInLimits()
	{
		Assert.Equal(0, UserData.CoinCount);
		UserData.CoinCount = 1000000;
		UserData.setJobItemCount(2, 100);
		// Coins clamp to 0–999999 and job item counts to 0–99.
		Assert.Equal(999999, UserData.CoinCount);
		Assert.Equal(99, UserData.getJobItemCount(2));
		UserData.CoinCount = -1;
		UserData.setJobItemCount(2, -1);
		Assert.Equal(0, UserData.CoinCount);
		Assert.Equal(0, UserData.getJobItemCount(2));

		UserItemData.AddItemCount(0, 4);
		UserItemData.AddItemCount(12, 5);
		// With no argument, the count is the bag total: 4 + 5 = 9.
		Assert.Equal(9, UserItemData.GetItemCount());
		Assert.False(UserItemData.isItemMax);
		// One more item fills the bag.
		UserItemData.AddItemCount(5);
		Assert.True(UserItemData.isItemMax);
		UserItemData.InitItemCount();
		Assert.Equal(0, UserItemData.GetItemCount());
	}

	[Fact]
	public void FpsTextAndFrameWait()
	{
		GameObject root = Root();
		root.SetActive(true);
		bsFps.Setting(60);
		Assert.Equal("FPS計測中", Find(root, "GUI/FpsText").GetComponent<bsFontSpriteScript>().text);
		// Update は次のフレームまで戻らない（時間はフレームでしか進まない）。裏のスレッドなので止まってもテストは待たない
		Thread wait = new Thread(() => bsFps.Update()) { IsBackground = true };
		wait.Start();
		// Returning within 200 ms would mean Update did not wait for a frame.
		Assert.False(wait.Join(200));
		Frames(1);
		// After the frame, Update must finish; 10 s bounds the wait.
		Assert.True(wait.Join(10000));
	}
}
