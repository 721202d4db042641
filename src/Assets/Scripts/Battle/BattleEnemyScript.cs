/*
 * Runs the battle map's enemies, both ordinary monsters and numbered bosses. Every live instance
 * sits in one static list, so the static members can count, scan and reset all enemies together.
 * CreateEnemy spawns an enemy, with different occupancy rules for bosses and normal enemies.
 * MoveBoss flags bosses to act on alternate turns. Each flagged boss then picks a step in
 * OnUpdate: types 7–9 step randomly, and the others follow a distance grid built by UpdateRoot.
 * When a move ends, OnMoveEnd settles the destination cell, leaves a normal enemy on the vacated
 * cell, refreshes the grid and saves boss positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GUIAnimatorNS;

public class BattleEnemyScript : BattleCharacterScript
{
	public static bool isShowBossSiren = false;

	/// <summary>
	/// Counts MoveBoss calls that pass the stop check. Only odd values let bosses act, so bosses
	/// move every second turn.
	/// </summary>
	static int bossMoveCount = 0;

	/// <summary>
	/// Largest step count the route flood-fill records; cells farther away stay at -1.
	/// </summary>
	private const int ROOT_RANGE = 10;
	
	/// <summary>
	/// Starts at 1 after Init and grows by one each time a boss runs OnStart; it is never
	/// decremented.
	/// </summary>
	static int bossSummonCount = 1;
	static int bossCount = 0;
	
	private int enemyID = -1;//エネミーのＩＤ（作成時に番号決め）
	private bsFontSprite lvText = new bsFontSprite();
	private int lv;//最終的に経験値に加算されるレベル　スキル成長やレベルアップでは増えない
	private string enemyName = string.Empty;
	
	/// <summary>
	/// Step distances indexed [y, x], with -1 for cells not reached within ROOT_RANGE. Only bosses
	/// allocate it.
	/// </summary>
	private int[,] rootID;
	/// <summary>
	/// Set by MoveBoss and cleared by OnUpdate after one movement decision, so each flag gives at
	/// most one step.
	/// </summary>
	private bool isMoveMode;
	
	private int bossFlag;
	private bool bossMoveFlag;
	
	static List<BattleEnemyScript> enemyList = new List<BattleEnemyScript>();
	static List<string> specialEnemyList = new List<string>();
	static bool isFromSave = false;
	
	public static int BossSummonCount {
		get{
			return bossSummonCount;
		}
	}
	public static int BossCount {
		get{
			return bossCount;
		}
	}
	public static List<BattleEnemyScript> EnemyList {
		get{
			return enemyList;
		}
	}
	/// <summary>
	/// Rebuilds the shared list on every read, so earlier references see the new contents. Siren
	/// areas collect type-7 bosses, other areas type-6. Each key joins MapX and MapY as text, for
	/// example (3, 12) gives "312".
	/// </summary>
	public static List<string> SpecialEnemyList {
		get{
			specialEnemyList.Clear();
			for(int i = 0; i < enemyList.Count; i++) {
				if(BattleMap.isSiren) {//セイレーンエリアはセイレーンが特別
					if(enemyList[i].isBoss == 7) {
						specialEnemyList.Add(enemyList[i].MapX.ToString() + enemyList[i].MapY.ToString());
					} else {
						continue;
					}
				} else {
					if(enemyList[i].isBoss == 6) {
						specialEnemyList.Add(enemyList[i].MapX.ToString() + enemyList[i].MapY.ToString());
					} else {
						continue;
					}
				}
			}
			return specialEnemyList;
		}
	}
	/// <summary>
	/// Scans every enemy in the list, bosses and normal ones alike, and is true if any of them is
	/// still moving.
	/// </summary>
	public static bool isBossMove {
		get {
			for(int i = 0; i < enemyList.Count; i++) {
				if(enemyList[i].isMove) {
					return true;
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Compares against each boss's MoveToMapX/Y rather than MapX/Y, so a cell a boss is heading to
	/// already counts as taken.
	/// </summary>
	public static bool isBossPosition(int x, int y)
	{
		for(int i = 0; i < EnemyList.Count; i++) {
			if(EnemyList[i].isBoss == 0) {
				continue;
			}
			if(EnemyList[i].MoveToMapX == x && EnemyList[i].MoveToMapY == y) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Deletes every listed enemy, empties the list and restores the boss counters to their
	/// starting values, ready for a new battle.
	/// </summary>
	public static void Init()
	{
		for(int i = 0; i < enemyList.Count; i++) {
			enemyList[i].Delete();
		}
		enemyList.Clear();
		bossSummonCount = 1;
		bossCount = 0;
		bossMoveCount = 0;
	}
	
	//エネミー生成
	public static BattleEnemyScript CreateEnemy(int x, int y, int lv, int isBoss = 0, bool moved = true)
	{
		// A boss clears any item box and any non-boss enemy on the target cell. A normal enemy
		// instead gets null back when the cell is blocked or holds a box or any enemy.
		if(isBoss != 0) {
			if(BattleMap.GetMapHitFlag(x, y)) {
				return null;
			}
			if(BattleMap.GetItemBox(x, y) != null) {
				BattleItemBoxScript itemBox = BattleMap.GetItemBox(x, y);
				itemBox.Delete();
			}
			if(BattleMap.GetEnemy(x, y) != null && BattleMap.GetEnemy(x, y).isBoss == 0) {
				BattleEnemyScript enemy = BattleMap.GetEnemy(x, y);
				enemy.Delete();
			}
		} else {
			if(BattleMap.GetMapHitFlag(x, y)) {
				return null;
			}
			if(BattleMap.GetItemBox(x, y) != null) {
				return null;
			}
			if(BattleMap.GetEnemy(x, y) != null) {
				return null;
			}
		}
		
		bsGameObject enemyOb = new bsGameObject();
		enemyOb.CreateObject(BattleMap.MapObject.gameObject);
		BattleEnemyScript enemySc = enemyOb.gameObject.AddComponent<BattleEnemyScript>();
		
		// Clamps to at least 1. For normal enemies lv is a data index, not the final level: it is
		// kept as enemyID and looked up through BattleEnemyData.GetLv.
		if(lv < 1) {
			lv = 1;
		}
		enemySc.SetPosition(x, y);//マップ設定
		if(isBoss > 0) {//ボス化
			enemySc.lv = BattleEnemyData.GetBossLv(isBoss);//ボスのレベル
			
			// Boss types 5 and 6 swap the "bgm" source to the "bgm_last" clip and restart it.
			if(isBoss == 5 || isBoss == 6) {
				BattleMainScript.Sound.GetSound("bgm").Stop();
				BattleMainScript.Sound.GetSound("bgm").clip = BattleMainScript.Sound.GetSound("bgm_last").clip;
				BattleMainScript.Sound.GetSound("bgm").Play();
			}
		} else {
			enemySc.enemyID = lv;//テクスチャIDを保持
			enemySc.Lv = BattleEnemyData.GetLv(lv);//通常エネミーのレベル
		}
		enemySc.bossFlag = isBoss;
		
		enemySc.bossMoveFlag = moved;//ボスは最初移動できない
		
		// The summon effect sits one unit behind the enemy on z and takes the same sorting order.
		bsAnimationScript summonAnime = BattleMainScript.Anime.CreateAnimetion(BattleMap.MapObject.gameObject, bsGame.GetTextureSetting("DotTexture", "EnemySummon"), enemySc.CharacterObject.position + new Vector3(0, 0, 1), new Vector2(80, 80), false);
		summonAnime.TexturePivot = new Vector2(0.5f, 1);
		summonAnime.SortingOrder = enemySc.sprite.SortingOrder;
		
		return enemySc;
	}
	
	/// <summary>
	/// The stop counter check comes before the increment, so turns spent stopped do not shift the
	/// odd/even rhythm. Example: counts 1, 3 and 5 flag bosses; 2 and 4 return early.
	/// </summary>
	public static void MoveBoss()
	{
		if(BattlePlayerScript.player.StopCount > 0) {//スキル移動阻害無視
			return;
		}
		
		bossMoveCount++;
		//ボスは二回動くと一回動く
		if(bossMoveCount % 2 == 0) {
			return;
		}
		for(int i = 0; i < EnemyList.Count; i++) {
			if(EnemyList[i].isBoss == 0) {
				continue;
			}
			// A boss already on the player's destination cell is not flagged to move.
			if(EnemyList[i].MapX == BattlePlayerScript.player.MoveToMapX && EnemyList[i].MapY == BattlePlayerScript.player.MoveToMapY) {
				continue;
			}
			EnemyList[i].isMoveMode = true;
		}
	}
	
	public static void UpdateBossRoot()
	{
		for(int i = 0; i < EnemyList.Count; i++) {
			if(EnemyList[i].isBoss == 0) {
				continue;
			}
			EnemyList[i].UpdateRoot();
		}
	}
	
	/// <summary>
	/// Fills distances outward from the boss's own cell first. If the player's cell was reached,
	/// the grid is cleared and refilled from the player, so each cell then holds its step count to
	/// the player. If the player is out of range, the grid keeps the distances from the boss
	/// itself.
	/// </summary>
	private void UpdateRoot()
	{
		if(rootID == null) {
			rootID = new int[BattleMap.MapHeight, BattleMap.MapWidth];
		}
		
		for(int w = 0; w < BattleMap.MapWidth; w++) {
			for(int h = 0; h < BattleMap.MapHeight; h++) {
				rootID[h, w] = -1;
			}
		}
		
		UpdateRoot(MapX, MapY, 0);
		if(rootID[BattlePlayerScript.player.MapY, BattlePlayerScript.player.MapX] != -1) {
			for(int w = 0; w < BattleMap.MapWidth; w++) {
				for(int h = 0; h < BattleMap.MapHeight; h++) {
					rootID[h, w] = -1;
				}
			}
			UpdateRoot(BattlePlayerScript.player.MapX, BattlePlayerScript.player.MapY, 0);
		}
	}
	
	/// <summary>
	/// Depth-first fill. A cell is visited again only when reached by a strictly shorter path, so
	/// each cell ends with its shortest distance up to ROOT_RANGE. Blocked cells and cells off the
	/// map are skipped.
	/// </summary>
	private void UpdateRoot(int x, int y, int dis)
	{
		if(dis > ROOT_RANGE) {
			return;
		}
		if(BattleMap.GetMapHitFlag(x, y)) {
			return;
		}
		if(rootID[y, x] != -1 && rootID[y, x] <= dis) {
			return;
		}
		rootID[y, x] = dis;
		
		for(int i = 0; i < 4; i++) {
			if(x + dx[i] < 0 || x + dx[i] >= BattleMap.MapWidth) {
				continue;
			}
			if(y + dy[i] < 0 || y + dy[i] >= BattleMap.MapHeight) {
				continue;
			}
			UpdateRoot(x + dx[i], y + dy[i], dis + 1);
		}
	}
	
	public int isBoss {
		get {
			return bossFlag;
		}
	}
	
	/// <summary>
	/// Clamps to 1–99 and refreshes the level label. ExpValue reads this value, so the clamp also
	/// bounds the experience an enemy gives.
	/// </summary>
	public int Lv {
		get{
			return lv;
		}
		set{
			lv = value;
			if(lv < 1) {
				lv = 1;
			}
			if(lv > 99) {
				lv = 99;
			}
			lvText.text = string.Empty + lv;
		}
	}
	
	public string EnemyName {
		get{
			return enemyName;
		}
	}
	
	public int ExpValue {
		get{
			return Lv;
		}
	}
	
	private void OnMoveEnd()
	{
		//移動先にアイテムボックスがある場合消す
		BattleItemBoxScript itemBox = BattleMap.GetItemBox(MapX, MapY);
		// A box of type 1 with item 4 counts as a trap. Type-5 boxes are opened before deletion;
		// all other types are just deleted. A normal enemy is then spawned in the box's place.
		if(itemBox != null) {//アイテムボックスを踏んだ処理も
			bool isTrap = false;
			if(itemBox.BoxType == 1 && itemBox.ItemID == 4) {
				isTrap = true;
			}
			if(itemBox.BoxType != 5) {
				itemBox.Delete();
			} else {
				itemBox.OpenItemBox();
				itemBox.Delete();
			}
			
			//罠を発動させる
			if(isTrap) {
				BattleEnemyScript enemy = null;
				enemy = BattleMap.GetEnemy(MapX, MapY, null);
				BattleMainScript.Sound.GetSound("Bomb").Play();
				if(enemy.Lv >= 3) {
					Lv -= 3;
					BattleMainScript.TextWindow.SetText("モンスターがトラップを踏んだ！");
				} else {
					BattleMainScript.TextWindow.SetText("しかし、なにもおこらなかった");
				}
			}
			
			CreateEnemy(MapX, MapY, BattleMap.getEnemyLv(), 0, true);
			
		}
		
		//移動先に敵が居る場合消す
		BattleEnemyScript setEnemy = BattleMap.GetEnemy(MapX, MapY, this);
		if(setEnemy != null && setEnemy.isBoss == 0) {
			setEnemy.Delete();
		}
		
		// The boss leaves a normal enemy behind on the cell it came from. Landing on the player's
		// cell deals damage.
		CreateEnemy(MoveLastMapX, MoveLastMapY, BattleMap.getEnemyLv(), 0, true);
		UpdateRoot();
		if(BattlePlayerScript.player.MapX == MapX && BattlePlayerScript.player.MapY == MapY) {
			BattlePlayerScript.player.SetDamage(this);
		}
		
		//セーブ処理
		switch(EnemyName) {
			case "ミノタウロス":
				// Each named boss stores its cell in its own battleSave slot; the two final-boss
				// names share the iBossLast pair. The player save follows the switch.
				BattleMainScript.battleSave.iBoss1_x = MapX;
				BattleMainScript.battleSave.iBoss1_y = MapY;
				break;
			case "サキュバス":
				BattleMainScript.battleSave.iBoss2_x = MapX;
				BattleMainScript.battleSave.iBoss2_y = MapY;
				break;
			case "デーモン":
				BattleMainScript.battleSave.iBoss3_x = MapX;
				BattleMainScript.battleSave.iBoss3_y = MapY;
				break;
			case "勇者のしかばね":
				BattleMainScript.battleSave.iBoss4_x = MapX;
				BattleMainScript.battleSave.iBoss4_y = MapY;
				break;
			case "魔王":
				BattleMainScript.battleSave.iBossLast_x = MapX;
				BattleMainScript.battleSave.iBossLast_y = MapY;
				break;	
			case "真の支配者":
				BattleMainScript.battleSave.iBossLast_x = MapX;
				BattleMainScript.battleSave.iBossLast_y = MapY;
				break;	
			default:
				break;
		}
		BattlePlayerScript.player.Save();

	}
	
	/// <summary>
	/// Bosses take their texture from the boss table. A normal enemy whose texture ID is 0 falls
	/// back to enemy25.
	/// </summary>
	public void SetDefoultTexture()
	{
		if(isBoss > 0)
		{
			sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "Enemy/enemy" + BattleEnemyData.GetBossTextureID(isBoss)));
		}else
		{
			if( BattleEnemyData.GetTextureID( enemyID ) == 0 )
			{
				sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "Enemy/enemy25"));
			}else
			{
				sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "Enemy/enemy" + BattleEnemyData.GetTextureID(enemyID)));
			}
		}
	}
	
	/// <summary>
	/// Keeps bossCount and the shared list in step with destroyed objects.
	/// </summary>
	private void OnDestroy()
	{
		if(isBoss > 0) {
			bossCount--;
		}
		enemyList.Remove(this);
	}
	
	///////////////
	
	private void OnAwake()
	{
		sprite.SortingOrder = 2;//マップエフェクトより前に表示
		lvText.CreateFontSprite(base.gameObject);
		lvText.SortingOrder = 4;
		lvText.FontSize = 24;
		lvText.TextMeshData.anchor = TextAnchor.LowerLeft;
		lvText.CreateShadowFontSprite(new Vector2(2, 2));
		
		// Registers the enemy during construction, so it is in EnemyList before OnStart runs.
		enemyList.Add(this);
		
		// Stays hidden until OnUpdate reaches FrameCount 12, giving the summon animation time to
		// play first.
		sprite.ActiveObject = false;//最初は非表示(デフォルト)
		
	}
	
	private void OnStart()
	{
		// Boss types 1–4 announce themselves only the first time, tracked by BattleEnemyData
		// flags. Types 5 and 6 announce on every spawn. AutoTextEnd is set false after each
		// announcement.
		if(isBoss > 0) {//ボスの場合入れる
			bossCount++;
			bossSummonCount++;
			
			//ボス名前表示
			if(isBoss == 1 && BattleEnemyData.IsShowedSummonText1 == false) {
				BattleMainScript.TextWindow.NextLine();
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(isBoss) + "があらわれた！");
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyStartText(isBoss));
				BattleMainScript.TextWindow.AutoTextEnd = false;
				BattleEnemyData.IsShowedSummonText1 = true;
			} else if(isBoss == 2 && BattleEnemyData.IsShowedSummonText2 == false) {
				BattleMainScript.TextWindow.NextLine();
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(isBoss) + "があらわれた！");
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyStartText(isBoss));
				BattleMainScript.TextWindow.AutoTextEnd = false;
				BattleEnemyData.IsShowedSummonText2 = true;
			} else if(isBoss == 3 && BattleEnemyData.IsShowedSummonText3 == false) {
				BattleMainScript.TextWindow.NextLine();
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(isBoss) + "があらわれた！");
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyStartText(isBoss));
				BattleMainScript.TextWindow.AutoTextEnd = false;
				BattleEnemyData.IsShowedSummonText3 = true;
			} else if(isBoss == 4 && BattleEnemyData.IsShowedSummonText4 == false) {
				BattleMainScript.TextWindow.NextLine();
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(isBoss) + "があらわれた！");
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyStartText(isBoss));
				BattleMainScript.TextWindow.AutoTextEnd = false;
				BattleEnemyData.IsShowedSummonText4 = true;
			}
			else if(isBoss == 5 || isBoss == 6) {
				BattleMainScript.TextWindow.NextLine();
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetBossName(isBoss) + "があらわれた！");
				BattleMainScript.TextWindow.SetText(BattleEnemyData.GetEnemyStartText(isBoss));
				BattleMainScript.TextWindow.AutoTextEnd = false;
			}
			
		}
		
		// A normal enemy with texture ID 0 sets lv directly, bypassing the Lv clamp, to the
		// player's level plus 5, and switches enemyID to 30.
		if(isBoss == 0 && BattleEnemyData.GetTextureID(enemyID) == 0) {
			lv = BattlePlayerScript.player.Lv + 5;
			enemyID = 30;
		}
		
		lvText.text = string.Empty + lv;
		
        if( isBoss > 0 )
        {
            enemyName = BattleEnemyData.GetBossName( isBoss );
            // Bosses build their route grid at spawn, so OnUpdate has distances before the first
            // MoveBoss.
            UpdateRoot();
        }else
        {
            enemyName = BattleEnemyData.GetName( enemyID );
        }
		
		SetDefoultTexture();
		sprite.SetSize(80, 80);//プレイヤーよりわずかに大きくする
		
		
	}
	
	private void OnUpdate()
	{	
		//スキル移動阻害無視
		if(BattlePlayerScript.player.StopCount == 0) {
			// FrameCount % 16 / 8 gives 0 for frames 0–7 and 1 for frames 8–15, a two-frame walk
			// cycle that freezes while the player's stop counter is nonzero.
			sprite.SetUV(BattleMainScript.FrameCount % 16 / 8);
		}
		
		if(FrameCount == 12) {
			sprite.ActiveObject = true;
		}
		
		if(isMoveMode == false) {
			return;
		}
		
		if(bossMoveFlag == false) {
			return;
		}
		
		//セイレーンは４種類（停止・上下左右）の確率でランダム移動
		if(isBoss == 7 || isBoss == 8 || isBoss == 9) {
			
			//ウィスプが発動したらレベル上昇
			if(BattlePlayerScript.player.WispTurnCount != 0 && BattlePlayerScript.player.WispTurnCount % 5 == 0) {
				// Gains one level on each move decision made while the wisp turn count is a
				// nonzero multiple of 5.
				Lv++;
			}
			
			// Picks one of four directions uniformly. The step is skipped if a boss targets either
			// of the next two cells that way.
			switch(UnityEngine.Random.Range(0, 4)) {
				case 0:
					if(!isBossPosition(MapX, MapY - 1) && !isBossPosition(MapX, MapY - 2)) {
						MoveUp();
					}
					break;
				case 1:
					if(!isBossPosition(MapX + 1, MapY) && !isBossPosition(MapX + 2, MapY)) {
						MoveRight();
					}
					break;
				case 2:
					if(!isBossPosition(MapX, MapY + 1) && !isBossPosition(MapX, MapY + 2)) {
						MoveDown();
					}
					break;
				case 3:
					if(!isBossPosition(MapX - 1, MapY) && !isBossPosition(MapX - 2, MapY)) {
						MoveLeft();
					}
					break;
				default:
					break;
			}
			isMoveMode = false;
			return;
		}
		//0の場合プレイヤーと隣接しているということ
		if(rootID[MapY, MapX] == 0) {
			// Looks for neighbouring enemies and steps toward the one with the lowest level; on
			// ties the first direction checked wins. With no neighbour, attackID stays -1 and the
			// boss stays put.
			int attackID = -1;
			BattleEnemyScript enemy = null;
			int minLv = 9999;
			for(int i = 0; i < 4; i++) {
				enemy = BattleMap.GetEnemy(MapX + dx[i], MapY + dy[i]);
				if(enemy == null) {
					continue;
				}
				if(minLv > enemy.Lv) {
					minLv = enemy.lv;
					attackID = i;
				}
			}
			switch(attackID) {
				case 0:
					MoveUp();
					break;
				case 1:
					MoveRight();
					break;
				case 2:
					MoveDown();
					break;
				case 3:
					MoveLeft();
					break;
				case -1:
					break;
			}
			
		} else {
			// Takes the first direction whose cell is exactly one step closer, for example from
			// distance 3 to a neighbour holding 2. A direction is passed over if a boss holds or
			// targets the neighbour, or if either of the next two cells is targeted. A taken step
			// ends the loop.
			for(int i = 0; i < 4; i++) {
				if(isBossPosition(MapX + dx[i], MapY + dy[i])) {
					continue;
				}
				if(rootID[MapY, MapX] - 1 == rootID[MapY + dy[i], MapX + dx[i]]) {
					switch(i) {
						case 0:
							//上下
							if(!isBossPosition(MapX, MapY - 1) && !isBossPosition(MapX, MapY - 2)) {
								MoveUp();
							} else {
								continue;
							}
							break;
						case 1:
							//左右
							if(!isBossPosition(MapX + 1, MapY) && !isBossPosition(MapX + 2, MapY)) {
								MoveRight();
							} else {
								continue;
							}
							break;
						case 2:
							//上下
							if(!isBossPosition(MapX, MapY + 1) && !isBossPosition(MapX, MapY + 2)) {
								MoveDown();
							} else {
								continue;
							}
							break;
						case 3:
							//左右
							if(!isBossPosition(MapX - 1, MapY) && !isBossPosition(MapX - 2, MapY)) {
								MoveLeft();
							} else {
								continue;
							}
							break;
					}
					break;
				}
			}
		}
		// Clearing the flag limits the boss to one decision per MoveBoss call.
		isMoveMode = false;
	}
}
