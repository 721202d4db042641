/*
 * Holds the game's shared constants: tuning numbers, job ids, the string keys used for saved data,
 * scene and sound resource names, and fixed text and rating tables. The tables are parallel lists
 * in job order, so an entry at one index in one table belongs with the entry at the same index in
 * the others. Several keys are read through PlayerPrefs by the opening and ending scenes, and the
 * scene names are passed to bsGame.LoadScene.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// Members are only const values or static readonly ReadOnlyCollection wrappers made with
/// Array.AsReadOnly, so no table can be reassigned or have its elements replaced through these
/// fields.
/// </summary>
public class ConstUtil
{
	public const string DEBUG_LIFE = "DEBUG_LIFE";
	/// <summary>
	/// The values of these key strings are what gets stored, not the constant names, so changing a
	/// value makes earlier saved data unreachable under the new key.
	/// </summary>
	public const string USER_NAME = "USER_NAME";

	public const int WISP_COUNT = 20;	//--- 出現するウィスプの数（デバッグで調整）
	public const int SIREN_COUNT = 50;	//--- 出現するSIRENの数（デバッグで調整）
	public const int TRAP_RATE = 10;	//--- 遭遇したマスがトラップである確率
	public const int DROP_RATE = 10;	//--- モンスターがアイテムを落とす確率
	public const int SIREN_ID = 11;		//--- サイレンのID

	public const int ITEM_TYPE_MAX = 13; //--- アイテムの種類数
	public const int SKILL_TYPE_MAX = 7; //--- スキルの種類数

	/// <summary>
	/// Job ids run from 1 to 8 with no gap; the ending scene builds its sprite path from this id,
	/// for example job 3 loads "images/player3".
	/// </summary>
	public const int Job_Adventure = 1;
	public const int JOB_Fighter = 2;
	public const int JOB_Thief = 3;
	public const int JOB_Priest = 4;
	public const int JOB_Magician = 5;
	public const int JOB_Sage = 6;
	public const int JOB_Ninja = 7;
	public const int JOB_Braver = 8;

	/// <summary>
	/// Key for the current job id as an int; the ending scene falls back to 1 when it is missing.
	/// </summary>
	public const string JOB = "JOB";

	/// <summary>
	/// Eight entries in job-id order, so job id n corresponds to index n - 1, for example JOB_Ninja
	/// (7) to index 6.
	/// </summary>
	public static readonly ReadOnlyCollection<string> JobName = Array.AsReadOnly (new string[] {
		"冒険者",
		"戦士",
		"盗賊",
		"僧侶",
		"魔導士",
		"賢者",
		"忍者",
		"勇者"});

	/// <summary>
	/// Each text ends by asking whether to change to that job, and the level cap it quotes must
	/// stay equal to the same index in MaxLv.
	/// </summary>
	public static readonly ReadOnlyCollection<string> JobSpec = Array.AsReadOnly (new string[] {
		"能力は平凡だがバランスが取れた職業。\n成長はとても早く、最高LVは30。\n\n冒険者に転職しますか？",
		"体力に優れた戦いのスペシャリスト。\n成長はやや遅めで、最高LVは40。\n\n戦士に転職しますか？",
		"トラップを回避できて宝箱も出やすい。\n成長は早めで、最高LVは30。\n\n盗賊に転職しますか？",
		"魔力が高く回復系のスキルが豊富。\n成長は早めで、最高LVは30。\n\n僧侶に転職しますか？",
		"強力な攻撃魔法を使えるスペシャリスト。\n成長はやや遅めで、最高LVは40。\n\n魔導士に転職しますか？",
		"敵を宝箱に変えるなどのスキルを持つ。\n成長は遅めで、最高LVは50。\n\n賢者に転職しますか？",
		"体力もあり暗殺スキルを持つ影の職業。\n成長は遅めで、最高LVは50。\n\n忍者に転職しますか？",
		"全てに優れたまさに伝説の職業。\n成長は非常に遅いが、最高LVは50。\n\n勇者に転職しますか？"});

	/// <summary>
	/// Seven entries, one for each job from JOB_Fighter (2) to JOB_Braver (8), so job id n
	/// corresponds to index n - 2; ItemCost and ItemProp use the same order and length.
	/// </summary>
	public static readonly ReadOnlyCollection<string> ItemName = Array.AsReadOnly (new string[] {
		"戦士のかぶと",
		"盗賊の腕輪",
		"僧侶の聖典",
		"魔導士の杖",
		"賢者の玉",
		"忍者の手裏剣",
		"勇者の剣"});

	/// <summary>
	/// Prices in the same order as ItemName, so index 6, the braver's sword, costs 5000.
	/// </summary>
	public static readonly ReadOnlyCollection<int> ItemCost = Array.AsReadOnly (new int[] {
		1000,
		1000,
		1500,
		1500,
		3000,
		3000,
		5000});

	/// <summary>
	/// Twelve consumables first, then the seven job items in the same order as ItemName.
	/// </summary>
	public static readonly ReadOnlyCollection<string> RewardItems = Array.AsReadOnly (new string[] {
		"やくそう",
		"上やくそう",
		"げどくざい",
		"めぐすり",
		"魔女の秘薬",
		"幸運のタネ",
		"ほのおの玉",
		"ひかりの玉",
		"命の水",
		"金の砂時計",
		"いかづちの玉",
		"アリアドネの糸",
		"戦士の兜",
		"盗賊の腕輪",
		"僧侶の聖典",
		"魔導士の杖",
		"賢者の玉",
		"忍者の手裏剣",
		"勇者の剣"});

	public static readonly ReadOnlyCollection<string> ItemProp = Array.AsReadOnly (new string[] {
		"勇ましい戦士のかぶと。\n戦士に転職できる。",
		"手先が器用になる腕輪。\n盗賊に転職できる。",
		"聖なる教えを説いた本。\n僧侶に転職できる。",
		"魔力を増幅させる杖。\n魔導士に転職できる。",
		"悟りを開けるという水晶。\n賢者に転職できる。",
		"東洋に伝わる飛び道具。\n忍者に転職できる。",
		"勇気がみなぎる伝説の剣。\n勇者に転職できる。"});

	/// <summary>
	/// Held as strings for display; the values repeat the caps written in JobSpec, for example
	/// index 5 (sage) is "50".
	/// </summary>
	public static readonly ReadOnlyCollection<string> MaxLv = Array.AsReadOnly (new string[] {
		"30",
		"40",
		"30",
		"30",
		"40",
		"50",
		"50",
		"50"});

	/// <summary>
	/// Ratings of one to five stars per job, in job-id order.
	/// </summary>
	public static readonly ReadOnlyCollection<string> HPStar = Array.AsReadOnly (new string[] {
		"★★★",
		"★★★★★",
		"★★★★",
		"★★",
		"★",
		"★★★",
		"★★★★",
		"★★★★★"});

	public static readonly ReadOnlyCollection<string> SPStar = Array.AsReadOnly (new string[] {
		"★★★",
		"★",
		"★★",
		"★★★★",
		"★★★★★",
		"★★★★",
		"★★★",
		"★★★★★"});

	/// <summary>
	/// More stars mean faster growth, which matches JobSpec: the adventurer (index 0) grows very
	/// fast with five stars and the braver (index 7) very slowly with one.
	/// </summary>
	public static readonly ReadOnlyCollection<string> GrowStar = Array.AsReadOnly (new string[] {
		"★★★★★",
		"★★★",
		"★★★★",
		"★★★★",
		"★★★",
		"★★",
		"★★",
		"★"});

	/// <summary>
	/// Floor thresholds in ascending order: 1, 5, 10, 15, 20.
	/// </summary>
	public const int FLOOR_LV1 = 1;
	public const int FLOOR_LV2 = 5;
	public const int FLOOR_LV3 = 10;
	public const int FLOOR_LV4 = 15;
	public const int FLOOR_LV_LAST = 20;

	// 戦士案内人
	public static readonly ReadOnlyCollection<string> MsgFigther0 = Array.AsReadOnly (new string[] {
		"「洞くつは魔物でぎゅうぎゅうだそうです。\n   なるべく強い敵からは逃げてください。\n   どうかご無理はなされないように」",
		"「宝箱には貴重なアイテムが入っていますが\n   ワナが仕掛けられていることもしばしば。\n   HPが少ないなら開けないのも手ですよ」",
		"「トラップを踏むとダメージを受けますよね\n   でもそれはボスモンスターでも同じこと。\n   トラップにうまく誘導してくださいね」",
		"「魔王が倒されたというのになぜでしょう。\n   何かいやな胸騒ぎがしてならないのです。\n   私の思い過ごしだといいのですが･･･」",
		"「父上を救っていただき感謝しております。\n   あなたは国の恩人、いいえ真の英雄です。\n   本当にありがとうございました」",
		"「なぜでしょう。あなたのお姿を見るだけで\n   この胸の高鳴りが止まらないのです・・・\n   ひょっとして病気なのでしょうか」",
		"「私のことなど眼中にないのは知ってます。\n   いつの日か私を置いて旅立たれることも。\n   それでもあなたについて行きたいのです」"});

	// 名誉案内人
	public static readonly ReadOnlyCollection<string> MsgFigther1 = Array.AsReadOnly (new string[] {
		"「今の君はまだ称号すらない無名の挑戦者。\n   まずはモンスター１００体討伐を目指せ。\n   そうすればビギナーになれるだろう」",
		"「今の君はやっとビギナーになったばかり。\n   次の目標は４００ターン以内でクリアだ。\n   そうすればベテランになれるだろう」",
		"「今の君は経験をたくさん積んだベテラン。\n   次の目標は３００ターン以内でクリアだ。\n   そうすればプロになれるだろう」",
		"「今の君は誰もが認めるダンジョンのプロ。\n   次の目標は２００ターン以内でクリアだ。\n   そうすればダンジョンマスターだ」",
		"「今の君はあこがれのダンジョンマスター。\n   次の目標はアイテムを使わないでクリア。\n   そうすればダンジョンの王様だ」",
		"「今の君は天下無双のダンジョンキングだ。\n   次はアイテムもスキルも使わずクリアだ。\n   そんな者はこの世にいないだろうが」",
		"「まさか本当にレジェンドに会えるなんて。\n   私はあまりの感動と興奮でふるえている。\n   あなたこそまさに生きる伝説です」"});

	// 戦士案内人・オープニング
	public static readonly ReadOnlyCollection<string> MsgPrologue = Array.AsReadOnly (new string[] {
		"１００年前、伝説の勇者が封印した魔王が\nダンジョンで復活しようとしているらしい」",
		"王様\n「我々もダンジョンに何度も軍隊を送ったが魔王を倒すことは出来なかった。\nなぜなら、ダンジョンの中は・・・」",
		"王様\n「モンスターでぎゅうぎゅうだったのだ！」",
		"王様\n「そこで王家に代々伝わる伝説の剣を\n勇者の子孫であるお主に授けよう！\nお主の手でこの国を救ってくれ！」"});

	public const int ITEM_TYPE_CLEAR = 5;//--- 平均何ステに1つアイテムを出すか（デバッグで調整） 2=50% 3=33% 4=25% 5=20%

	// アイテムイベント
	public const string KEY_JOB2_ITEM = "KEY_JOB2_ITEM";
	/// <summary>
	/// Seven keys for jobs 2 through 8, one per entry of ItemName.
	/// </summary>
	public const string KEY_JOB3_ITEM = "KEY_JOB3_ITEM";
	public const string KEY_JOB4_ITEM = "KEY_JOB4_ITEM";
	public const string KEY_JOB5_ITEM = "KEY_JOB5_ITEM";
	public const string KEY_JOB6_ITEM = "KEY_JOB6_ITEM";
	public const string KEY_JOB7_ITEM = "KEY_JOB7_ITEM";
	public const string KEY_JOB8_ITEM = "KEY_JOB8_ITEM";

	public const string KEY_NORMAL_CLEAR = "NORMAL_CLEAR";		// ノーマルでクリア済みかどうか
	/// <summary>
	/// The stored value is spelled differently from the constant name; the ending scene reads this
	/// key, and any nonzero value sends the player to the "ending_2" scene.
	/// </summary>
	public const string KEY_HARD_CLEAR = "KEY_HARD_CLAER";		// ハードでクリア済みかどうか

	public const string KEY_GAME_MODE = "KEY_GAME_MODE";

	public const string REWARD_ITEM = "REWARD_ITEM";
	public const string USER_REVIEWED = "USER_REVIEWED";

	// エンディングで使用するキー
	public const string USER_TITLE       = "USER_TITLE";
	/// <summary>
	/// The ending scene treats IS_CONTINUED == 1 as "no 30-coin bonus", shows the new-record label
	/// only when NEW_RECORD == 1, and shows 999 when CLEAR_TURN_NOW is missing.
	/// </summary>
	public const string IS_CONTINUED     = "IS_CONTINUED";
	public const string NEW_RECORD       = "NEW_RECORD";
	public const string CLEAR_TURN_NOW   = "CLEAR_TURN_NOW";
	public const string FAME_00 = "FAME_00";
	public const string FAME_10 = "FAME_10";
	public const string FAME_20 = "FAME_20";
	public const string FAME_30 = "FAME_30";
	public const string FAME_40 = "FAME_40";
	public const string FAME_50 = "FAME_50";

	//--- ゲームモード 2018.03.02 
	public const int GAME_NORMAL = 0;
	/// <summary>
	/// The three modes take the distinct values 0, 1 and 2.
	/// </summary>
	public const int GAME_MUGEN = 1;
	public const int GAME_HARD = 2;

	public const int TRAP_AVOID = 50;//--- 効能の低いトラップを回避する確率 (効能の高いトラップは引っかかりやすい？)

	public const string SHOWED_ADS = "SHOWED_ADS";

	// シーンネーム
	public const string SCENE_TITLE = "title2";
	/// <summary>
	/// These must match the scene names in the build; "title2" and "ending_2" are also typed
	/// directly as literals in the ending controllers, so renaming a scene means changing both
	/// places.
	/// </summary>
	public const string SCENE_OPENING = "opening";
	public const string SCENE_NAME = "Scene_UserNameSetting";
	public const string SCENE_CAMP = "camp_new";
	public const string SCENE_BATTLE = "Scene_Battle";
	public const string SCENE_ENDING = "ending";
	public const string SCENE_ENDING2 = "ending_2";

	// 効果音リソース名
	public const string SE_ITEM = "SE_ITEM";
	public const string SE_KAIDAN = "SE_KAIDAN";
	public const string SE_HEAL = "SE_HEAL";

	// プレイヤーの設定値
	public const string PREF_OP_VIEWED = "PREF_OP_VIEWED";
}
