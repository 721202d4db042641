/*
 * Builds and holds the tile grid for a battle floor, and places the player, bosses, item boxes and
 * enemies on it. CreateMap reads a map list file named from stage, area and level and draws one
 * sprite per cell under the shared MapObject. It then rolls the exit tile and the boss cells at
 * random, and records the exit in the battle save. CreateMapFromSave reads the same file but takes
 * the player, exit and boss positions and the boss flags from the save. Both first clear the
 * previous grid through InitMapData, and reset the enemy, item box and move-map lists before
 * placing anything. The grid is indexed [y, x], while every public accessor takes (x, y).
 */
using UnityEngine;
using System.Collections.Generic;

public static class BattleMap
{
	public enum ObjectType{
		MoveMap = 0,
		Enemy = 1,
	}
	
	/// <summary>
	/// Side length in pixels of one cell. Sprites sit at x*80+40 horizontally and (y+1)*80
	/// vertically with a top-centre pivot, so cell (2,3) lands at (200, 320).
	/// </summary>
	public const int MAPCIP_SIZE = 80;
	
	/// <summary>
	/// When set, the type 1 object entry spawns only the Boss Siren enemies, and checkMapHihou
	/// stops keeping the cell (4,1) free.
	/// </summary>
	public static bool isSiren;
	/// <summary>
	/// Chooses the harder last-boss spawn, the two extra spawns in CreateMap, and the higher level
	/// ranges in getEnemyLv.
	/// </summary>
	public static bool isHard;
	
	/// <summary>
	/// One entry per cell, allocated as [MapHeight, MapWidth] by each map build. The cell accessors
	/// below index it directly, so coordinates must lie inside the current map.
	/// </summary>
	static MapCipData[,] mapCipData;
	
	static bsGameObject mapObject;
	
	/// <summary>
	/// Looks up the world object named MapObject the first time it is read after InitMapData clears
	/// the cache. Every cell sprite is created under it.
	/// </summary>
	public static bsGameObject MapObject
	{
		get{
			if(mapObject == null){
				mapObject = new bsGameObject();
				mapObject.gameObject = bsWindow.FindWorldObject("MapObject");
			}
			return mapObject;
		}
	}
	
	/// <summary>
	/// Per-cell state: textureID picks the texture map&lt;ID&gt; from the MapTexture setting,
	/// isMapHit marks the cell as blocking, and mapSprite is the drawn tile.
	/// </summary>
	class MapCipData {
		public int textureID;
		public bool isMapHit;
		public bsSprite mapSprite = new bsSprite();
	}
	
	static string mapName = string.Empty;
	static int mapWidth;
	static int mapHeight;
	static int startEnemyMinLv;
	static int startEnemyMaxLv;
	static int enemyMinLv;
	static int enemyMaxLv;
	static int turnCount;
	static int eternalLightWidth;	//永遠に見れる光源
	static int lightWidth;			//一定ターンだけ見れる光源
	
	public static string MapName{
		get{return mapName;}
	}
	
	public static int MapWidth{
		get{return mapWidth;}
	}
	
	public static int MapHeight{
		get{return mapHeight;}
	}
	
	public static int StartEnemyMinLv{
		get{return startEnemyMinLv;}
	}
	
	/// <summary>
	/// Overwrites the value read from the map file with one chosen by difficulty: 0 gives 2, 1
	/// gives 3, 2 gives 4, anything else 3.
	/// </summary>
	public static int StartEnemyMaxLv{
		get{
			switch(BattlePlayerScript.Difficulty){
			case 0:
				startEnemyMaxLv = 2;break;
			case 1:
				startEnemyMaxLv = 3;break;
			case 2:
				startEnemyMaxLv = 4;break;
			default:
				startEnemyMaxLv = 3;
				break;
			}
			return startEnemyMaxLv;
		}
	}
	
	public static int EnemyMinLv{
		get{return enemyMinLv;}
	}
	
	/// <summary>
	/// Uses the same difficulty table as StartEnemyMaxLv and replaces the loaded value each time it
	/// is read.
	/// </summary>
	public static int EnemyMaxLv{
		get{
			switch(BattlePlayerScript.Difficulty){
			case 0:
				enemyMaxLv = 2;break;
			case 1:
				enemyMaxLv = 3;break;
			case 2:
				enemyMaxLv = 4;break;
			default:
				enemyMaxLv = 3;
				break;
			}
			return enemyMaxLv;
		}
	}

	public static int TurnCount{
		get{return turnCount;}
	}
	
	/// <summary>
	/// Added to the file's LightWidth on each map build, so it must be set before CreateMap or
	/// CreateMapFromSave to count on that floor.
	/// </summary>
	public static int EternalLightWidth{
		get{return eternalLightWidth;}
		set{eternalLightWidth = value;}
	}
	
	public static int LightWidth{
		get{return lightWidth;}
		set{lightWidth = value;}
	}

	/// <summary>
	/// Must run before the new width and height are read, because the loops use MapWidth and
	/// MapHeight, which here still describe the old grid, to delete each old sprite. On the first
	/// build no grid exists, so only the MapObject cache is cleared.
	/// </summary>
	static void InitMapData()
	{
		mapObject = null;
		
		if(mapCipData == null)return;
		for(int x = 0; x < MapWidth; x++){
			for(int y = 0; y < MapHeight; y++){
				mapCipData[y, x].mapSprite.Delete();
			}
		}
	}
	
	/// <summary>
	/// Tiles with texture ID 4 deal 10 damage; every other tile deals 0.
	/// </summary>
	public static int GetMapDamage(int x, int y){
		if(mapCipData[y, x].textureID == 4)return 10;
		return 0;
	}
	
	public static int GetMapPositionX(int x, int y){
		return mapCipData[y,x].mapSprite.x;
	}
	
	public static int GetMapPositionY(int x, int y){
		return mapCipData[y,x].mapSprite.y;
	}
	
	public static bool GetMapHitFlag(int x, int y){
		return mapCipData[y, x].isMapHit;
	}
	
	/// <summary>
	/// True only for the exit cell, which is recognised by its sprite name "next". The build names
	/// every other cell "x_y".
	/// </summary>
	public static bool isMapNext(int x, int y){
		if(mapCipData[y, x].mapSprite.gameObject.name == "next"){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Linear search of the enemy list that skips entries without a CharacterObject. Passing an
	/// enemy excludes it, so a caller can ask whether another enemy shares its cell. Returns null
	/// when none matches.
	/// </summary>
	public static BattleEnemyScript GetEnemy(int x, int y, BattleEnemyScript enemy = null)
	{
		for(int i = 0; i < BattleEnemyScript.EnemyList.Count; i++){
			if(BattleEnemyScript.EnemyList[i].CharacterObject == null)continue;
			if(BattleEnemyScript.EnemyList[i].MapX == x && BattleEnemyScript.EnemyList[i].MapY == y){
				if(BattleEnemyScript.EnemyList[i] == enemy)continue;
				return BattleEnemyScript.EnemyList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first item box on the cell, or null. Unlike GetEnemy, it has no exclusion and no
	/// CharacterObject check.
	/// </summary>
	public static BattleItemBoxScript GetItemBox(int x, int y)
	{
		for(int i = 0; i < BattleItemBoxScript.ItemBoxList.Count; i++){
			if(BattleItemBoxScript.ItemBoxList[i].MapX == x && BattleItemBoxScript.ItemBoxList[i].MapY == y){
				return BattleItemBoxScript.ItemBoxList[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Rebuilds a floor from a suspended save. The grid comes from the map file, but the player
	/// position, exit tile, boss cells, defeated-boss flags and player stats come from
	/// BattleMainScript.battleSave.
	/// </summary>
	public static void CreateMapFromSave(int stage, int area, int lv, bool isNew = false){
		InitMapData();
		BattleMainScript.battleSave.iLastMapID = area;
		bsFileReader file = new bsFileReader();
		file.LoadList("Battle/MapData/map" + stage + "_" + area + "_" + lv);
		mapName = file.ReadListString("MapName");
		mapWidth = file.ReadListInt("MapWidth");
		mapHeight = file.ReadListInt("MapHeight");
		
		turnCount = file.ReadListInt("TurnCount");
		
		LightWidth = file.ReadListInt("LightWidth") + EternalLightWidth;
		
		startEnemyMinLv = file.ReadListInt("StartEnemyMinLv");
		startEnemyMaxLv = file.ReadListInt("StartEnemyMaxLv");
		enemyMinLv = file.ReadListInt("EnemyMinLv");
		enemyMaxLv = file.ReadListInt("EnemyMaxLv");
		// A level range whose minimum equals its maximum is widened by one, so 3 and 3 becomes 3
		// to 4.
		if(startEnemyMinLv == startEnemyMaxLv){
			startEnemyMaxLv += 1;
		}
		if(enemyMinLv == enemyMaxLv){
			enemyMaxLv += 1;
		}

		int px = BattleMainScript.battleSave.iPlayerX;
		int py = BattleMainScript.battleSave.iPlayerY;
		
		mapCipData = new MapCipData[MapHeight, MapWidth];
		
		for(int x = 0; x < MapWidth; x++){
			for(int y = 0; y < MapHeight; y++){
				mapCipData[y, x] = new MapCipData();
				mapCipData[y, x].isMapHit = file.ReadListBool("mh" + x + "_" + y);
				mapCipData[y, x].textureID = file.ReadListInt("mt" + x + "_" + y);
				// Each sprite is parented to MapObject and takes the texture map<textureID> from
				// the MapTexture setting.
				mapCipData[y, x].mapSprite.CreateSprite(MapObject.gameObject, bsGame.GetTextureSetting("MapTexture", "map" + mapCipData[y, x].textureID));
				mapCipData[y, x].mapSprite.TexturePivot = new Vector2(0.5f, 1);
				mapCipData[y, x].mapSprite.xy = new Vector2(x * MAPCIP_SIZE + MAPCIP_SIZE / 2, (y + 1) * MAPCIP_SIZE);
				// Each sprite is one pixel larger than the 80-pixel step, so adjacent tiles
				// overlap by one pixel.
				mapCipData[y, x].mapSprite.SetSize(MAPCIP_SIZE + 1, MAPCIP_SIZE + 1);
				mapCipData[y, x].mapSprite.gameObject.name = x + "_" + y;
				
				// A texture ID of -1 marks an empty cell: its sprite is hidden and the cell is
				// made blocking, whatever its hit flag said.
				if(file.ReadListInt("mt" + x + "_" + y) == -1){
					mapCipData[y, x].mapSprite.ActiveObject = false;
					mapCipData[y, x].isMapHit = true;
				}
			}
		}
		
		
		int nextX = 0;
		int nextY = 0;
		
		// Every area except 11 gets an exit tile. Here its position comes from the save; the cell
		// is forced walkable, given texture 5 and renamed "next" so isMapNext can find it.
		if(area != 11){
			int rnd = Random.Range(0, 4);
			nextX = BattleMainScript.battleSave.iNextX;
			nextY = BattleMainScript.battleSave.iNextY;
			mapCipData[nextY, nextX].isMapHit = false;
			mapCipData[nextY, nextX].textureID = 5;
			mapCipData[nextY, nextX].mapSprite.CreateSprite(MapObject.gameObject, bsGame.GetTextureSetting("MapTexture", "map5"));
			mapCipData[nextY, nextX].mapSprite.TexturePivot = new Vector2(0.5f, 1);
			mapCipData[nextY, nextX].mapSprite.xy = new Vector2(nextX * MAPCIP_SIZE + MAPCIP_SIZE / 2, (nextY + 1) * MAPCIP_SIZE);
			mapCipData[nextY, nextX].mapSprite.SetSize(MAPCIP_SIZE + 1, MAPCIP_SIZE + 1);
			mapCipData[nextY, nextX].mapSprite.gameObject.name = "next";
		}
		
		// The three lists are reset before the player or any object is placed, so GetEnemy and
		// GetItemBox see only this floor's objects.
		BattleEnemyScript.Init();
		BattleItemBoxScript.Init();
		BattleMoveMapScript.Init();

		List<int> moveMapIDList = new List<int>();
		
		//行動済みのボスフラグを引き継ぐ
		BattleEnemyData.IsShowedSummonText1 = BattleMainScript.battleSave.IsShowedSummonText1;
		BattleEnemyData.IsShowedSummonText2 = BattleMainScript.battleSave.IsShowedSummonText2;
		BattleEnemyData.IsShowedSummonText3 = BattleMainScript.battleSave.IsShowedSummonText3;
		BattleEnemyData.IsShowedSummonText4 = BattleMainScript.battleSave.IsShowedSummonText4;
		BattleEnemyScript.isShowBossSiren = BattleMainScript.battleSave.isShowBossSiren;
		
		// A new game creates the player on the saved cell; otherwise the existing player is moved
		// there.
		if(isNew){
			BattlePlayerScript.CreatePlayer(px, py);
		}else{
			BattlePlayerScript.player.SetPosition(px, py);
		}
		BattlePlayerScript.player.isResumeFromSave = true;
		//	セーブデータのHPが0の時（死亡し＆返る街でセーブした中断データ）はキャンプから始める。
		if(BattleMainScript.battleSave.iHP <= 0){
			BattlePlayerScript.player.forceFadeCamp(false);
		}
		BattlePlayerScript.player.FloorCount = BattleMainScript.battleSave.iFloor;
		BattlePlayerScript.player.Lv = BattleMainScript.battleSave.iLV;
		BattlePlayerScript.player.Exp = BattleMainScript.battleSave.iExp;
		BattlePlayerScript.player.HpMax = BattleMainScript.battleSave.iMAX_HP;
		BattlePlayerScript.player.SpMax = BattleMainScript.battleSave.iMAX_SP;
		BattlePlayerScript.player.Hp = BattleMainScript.battleSave.iHP;
		BattlePlayerScript.player.Poison = BattleMainScript.battleSave.Poison;
		BattlePlayerScript.player.BattleTurnCount = BattleMainScript.battleSave.iBattleTurn;
		BattlePlayerScript.player.Sp = BattleMainScript.battleSave.iSP;
		BattlePlayerScript.player.WispTurnCount = BattleMainScript.battleSave.iWispTurn;
		BattlePlayerScript.player.StopCount = BattleMainScript.battleSave.iStopCount;
		
		// The component found on the MainCamera-tagged object replaces the freshly constructed
		// instance and is made to follow the player.
		GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
		bsCameraScript camera = new bsCameraScript();
		camera = obj.GetComponent<bsCameraScript>();
		camera.TargetObject = BattlePlayerScript.player.GetComponent<bsGameObjectScript>();
		

		// Object entries are read as mot0, mot1 and so on, up to ObjectCount. Type 0 entries are
		// only collected by index, and a type 1 entry spawns the bosses.
		int objectCount = file.ReadListInt("ObjectCount");
		for (int i = 0; i < objectCount; i++) {
			int type = file.ReadListInt("mot" + i);
			switch (type) {
			case 0: //:MoveMap
				moveMapIDList.Add(i);
				break;
			case 1: //:Enemy
				if(isSiren == true){
					// セイレーン討伐の時
					foreach(string specialEnemy in BattleMainScript.battleSave.specialEnemmyList){
						// Each saved special-enemy string holds x in its first character and y in
						// its second, so only single-digit coordinates fit: "37" gives cell (3,
						// 7).
						int enemyX = int.Parse(specialEnemy.Substring(0, 1));
						int enemyY = int.Parse(specialEnemy.Substring(1, 1));
						BattleEnemyScript.CreateEnemy(enemyX, enemyY, 50, 7, true); /* Boss Siren */
					}
					
				}else{
					// The defeated-boss flags are restored before the checkBoss calls below,
					// because checkBoss2 to checkBossLast read them.
					BattlePlayerScript.player.IsDefeatedBoss1 = BattleMainScript.battleSave.iBossDefeat1;
					BattlePlayerScript.player.IsDefeatedBoss2 = BattleMainScript.battleSave.iBossDefeat2;
					BattlePlayerScript.player.IsDefeatedBoss3 = BattleMainScript.battleSave.iBossDefeat3;
					BattlePlayerScript.player.IsDefeatedBoss4 = BattleMainScript.battleSave.iBossDefeat4;
					BattlePlayerScript.player.IsDefeatedLastBoss = BattleMainScript.battleSave.iBossDefeatLast;
					
					foreach(string specialEnemy in BattleMainScript.battleSave.specialEnemmyList){
						int enemyX = int.Parse(specialEnemy.Substring(0, 1));
						int enemyY = int.Parse(specialEnemy.Substring(1, 1));
						BattleEnemyScript.CreateEnemy(enemyX, enemyY, 100, 6, true);
					}
					
					if(checkBoss1()){
						int boss1_x = BattleMainScript.battleSave.iBoss1_x;
						int boss1_y = BattleMainScript.battleSave.iBoss1_y;
						// A saved coordinate of -1 means no cell was stored, so no boss is
						// spawned, even though checkBoss1 has already marked it as summoned.
						if(boss1_x != -1 && boss1_y != -1){
							BattleEnemyScript.CreateEnemy( boss1_x, boss1_y, 40, 2, true ); /* Boss 1 */
						}
					}
					if(checkBoss2()){
						int boss2_x = BattleMainScript.battleSave.iBoss2_x;
						int boss2_y = BattleMainScript.battleSave.iBoss2_y;
						if(boss2_x != -1 && boss2_y != -1){
							BattleEnemyScript.CreateEnemy( boss2_x, boss2_y, 50, 1, true); /* Boss 2 */
						}
					}
					if(checkBoss3()){
						int boss3_x = BattleMainScript.battleSave.iBoss3_x;
						int boss3_y = BattleMainScript.battleSave.iBoss3_y;
						if(boss3_x != -1 && boss3_y != -1){
							BattleEnemyScript.CreateEnemy( boss3_x, boss3_y, 50, 3, true ); /* Boss 3 */
						}
					}
					if(checkBoss4()){
						int boss4_x = BattleMainScript.battleSave.iBoss4_x;
						int boss4_y = BattleMainScript.battleSave.iBoss4_y;
						if(boss4_x != -1 && boss4_y != -1){
							BattleEnemyScript.CreateEnemy( boss4_x, boss4_y, 60, 4, true ); /* Boss 4 */
						}
					}
					if(checkBossLast() &&  isSiren == false){
						// The last boss's item box goes on the fixed cell (4,1) before the random
						// passes, so checkMapHihou keeps that cell free of random boxes and
						// enemies.
						BattleItemBoxScript.CreateItemBox(4, 1, true);
						int bossLast_x = BattleMainScript.battleSave.iBossLast_x;
						int bossLast_y = BattleMainScript.battleSave.iBossLast_y;
						if(bossLast_x != -1 && bossLast_y != -1){
							if(isHard == true){
								BattleEnemyScript.CreateEnemy( bossLast_x, bossLast_y, 80, 6, true ); /* Boss Last Hard*/
							}else{
								BattleEnemyScript.CreateEnemy( bossLast_x, bossLast_y, 70, 5, true ); /* Boss Last */
							}
						}
					}
				}
				break;
			}
		}

		// Random item boxes: each cell gets one with a 5% chance, unless it is the reserved cell
		// or the start cell, already holds an enemy (only bosses exist at this point), or is
		// blocking.
		for(int rx = 0; rx < MapWidth; rx++){
			for(int ry = 0; ry < MapHeight; ry++){
				if(checkMapHihou(rx, ry) == true){
					continue;
				}
				
				if(Probability.DetectFromPercent(5)){
				}else{
					continue;
				}
				
				if(rx == px && ry == py)continue;
				if(GetEnemy(rx, ry) != null)continue;
				if(GetMapHitFlag(rx, ry))continue;
				BattleItemBoxScript.CreateItemBox(rx, ry);
			}
		}
		
		// The enemy pass runs after the item boxes. It calls CreateEnemy for each cell except the
		// reserved cell, the start cell and, outside area 11, the exit, rolling a level per cell.
		for (int rx = 0; rx < MapWidth; rx++) {
			for (int ry = 0; ry < MapHeight; ry++) {
				if(checkMapHihou(rx, ry) == true){
					continue;
				}
				
				if (rx == px && ry == py)
					continue; //スタート
				
				if(area != 11)
				{
					if(rx == nextX && ry == nextY)
						continue;
				}
				BattleEnemyScript.CreateEnemy(rx, ry, getEnemyLv());
			}
		}
		
		// The file stays open until every key, including the object entries, has been read.
		file.Close();
		
		// Called once, after all bosses and enemies exist.
		BattleEnemyScript.UpdateBossRoot();
	}
	
	
	
	/// <summary>
	/// Builds a fresh floor entirely from the map file. It picks the exit and boss cells at random
	/// and records the exit in the save, so CreateMapFromSave can restore it.
	/// </summary>
	public static void CreateMap(int stage, int area, int lv, bool isNew = false)
	{
		InitMapData();

		BattleMainScript.battleSave.iLastMapID = area;
		
		bsFileReader file = new bsFileReader();
		file.LoadList("Battle/MapData/map" + stage + "_" + area + "_" + lv);
		
		mapName = file.ReadListString("MapName");
		mapWidth = file.ReadListInt("MapWidth");
		mapHeight = file.ReadListInt("MapHeight");
		
		turnCount = file.ReadListInt("TurnCount");
		
		LightWidth = file.ReadListInt("LightWidth") + EternalLightWidth;
		
		startEnemyMinLv = file.ReadListInt("StartEnemyMinLv");
		startEnemyMaxLv = file.ReadListInt("StartEnemyMaxLv");
		enemyMinLv = file.ReadListInt("EnemyMinLv");
		enemyMaxLv = file.ReadListInt("EnemyMaxLv");
		if(startEnemyMinLv == startEnemyMaxLv){
			startEnemyMaxLv += 1;
		}
		if(enemyMinLv == enemyMaxLv){
			enemyMaxLv += 1;
		}

		// On a fresh floor the player's start cell comes from the file's px and py keys.
		int px = file.ReadListInt("px");
		int py = file.ReadListInt("py");

		mapCipData = new MapCipData[MapHeight, MapWidth];

		for(int x = 0; x < MapWidth; x++){
			for(int y = 0; y < MapHeight; y++){
				mapCipData[y, x] = new MapCipData();
				mapCipData[y, x].isMapHit = file.ReadListBool("mh" + x + "_" + y);
				mapCipData[y, x].textureID = file.ReadListInt("mt" + x + "_" + y);
				mapCipData[y, x].mapSprite.CreateSprite(MapObject.gameObject, bsGame.GetTextureSetting("MapTexture", "map" + mapCipData[y, x].textureID));
				mapCipData[y, x].mapSprite.TexturePivot = new Vector2(0.5f, 1);
				mapCipData[y, x].mapSprite.xy = new Vector2(x * MAPCIP_SIZE + MAPCIP_SIZE / 2, (y + 1) * MAPCIP_SIZE);
				mapCipData[y, x].mapSprite.SetSize(MAPCIP_SIZE + 1, MAPCIP_SIZE + 1);
				mapCipData[y, x].mapSprite.gameObject.name = x + "_" + y;
				
				if(file.ReadListInt("mt" + x + "_" + y) == -1){
					mapCipData[y, x].mapSprite.ActiveObject = false;
					mapCipData[y, x].isMapHit = true;
				}
			}
		}
		
		
		int nextX = 0;
		int nextY = 0;
		
		// Picks one of the four exit candidates, next0 to next3, at random and stores the choice
		// in the save.
		if(area != 11){
			int rnd = Random.Range(0, 4);
			nextX = file.ReadListInt("next" + rnd + "_x");
			nextY = file.ReadListInt("next" + rnd + "_y");
			BattleMainScript.battleSave.iNextX = nextX;
			BattleMainScript.battleSave.iNextY = nextY;
			mapCipData[nextY, nextX].isMapHit = false;
			mapCipData[nextY, nextX].textureID = 5;
			mapCipData[nextY, nextX].mapSprite.CreateSprite(MapObject.gameObject, bsGame.GetTextureSetting("MapTexture", "map5"));
			mapCipData[nextY, nextX].mapSprite.TexturePivot = new Vector2(0.5f, 1);
			mapCipData[nextY, nextX].mapSprite.xy = new Vector2(nextX * MAPCIP_SIZE + MAPCIP_SIZE / 2, (nextY + 1) * MAPCIP_SIZE);
			mapCipData[nextY, nextX].mapSprite.SetSize(MAPCIP_SIZE + 1, MAPCIP_SIZE + 1);
			mapCipData[nextY, nextX].mapSprite.gameObject.name = "next";
		}
		
		BattleEnemyScript.Init();
		BattleItemBoxScript.Init();
		BattleMoveMapScript.Init();
		
		List<int> moveMapIDList = new List<int>();
		
		if(isNew){
			BattlePlayerScript.CreatePlayer(px, py);
		}else{
			BattlePlayerScript.player.SetPosition(px, py);
		}
		
		GameObject obj = GameObject.FindGameObjectWithTag("MainCamera");
		bsCameraScript camera = new bsCameraScript();
		camera = obj.GetComponent<bsCameraScript>();
		camera.TargetObject = BattlePlayerScript.player.GetComponent<bsGameObjectScript>();
		

		int objectCount = file.ReadListInt("ObjectCount");
		for (int i = 0; i < objectCount; i++) {
			int type = file.ReadListInt("mot" + i);
			switch (type) {
			case 0: //:MoveMap
				moveMapIDList.Add(i);
				break;
			case 1: //:Enemy
				// Siren mode draws four distinct indices from 0 to 3, one at a time, so the four
				// Boss Siren spawns use all four mox/moy positions of this object in random order.
				if(isSiren == true){
					// セイレーン討伐の時
					int id_1 = 0;
					int id_2 = 0;
					int id_3 = 0;
					int id_4 = 0;

					id_1 = Random.Range(0, 4);
					int siren_x = file.ReadListInt("mox" + i + "_" + id_1);
					int siren_y = file.ReadListInt("moy" + i + "_" + id_1);

					BattleEnemyScript.CreateEnemy( siren_x, siren_y, 50, 7, true ); /* Boss Siren */
					id_2 = Random.Range(0, 4);
					while(id_2 == id_1){
						id_2 = Random.Range(0, 4);
					}
					
					siren_x = file.ReadListInt("mox" + i + "_" + id_2);
					siren_y = file.ReadListInt("moy" + i + "_" + id_2);
					BattleEnemyScript.CreateEnemy( siren_x, siren_y, 50, 7, true ); /* Boss Siren */
					
					id_3 = Random.Range(0, 4);
					while(id_3 == id_2 || id_3 == id_1){
						id_3 = Random.Range(0, 4);
					}
					siren_x = file.ReadListInt("mox" + i + "_" + id_3);
					siren_y = file.ReadListInt("moy" + i + "_" + id_3);
					BattleEnemyScript.CreateEnemy( siren_x, siren_y, 50, 7, true ); /* Boss Siren */
					
					id_4 = Random.Range(0, 4);
					while(id_4 == id_3 || id_4 == id_2 || id_4 == id_1){
						id_4 = Random.Range(0, 4);
					}
					
					siren_x = file.ReadListInt("mox" + i + "_" + id_4);
					siren_y = file.ReadListInt("moy" + i + "_" + id_4);
					BattleEnemyScript.CreateEnemy( siren_x, siren_y, 50, 7, true ); /* Boss Siren */
					
				}else{
					int id_1 = 0;
					int id_2 = 0;
					int id_3 = 0;
					int id_4 = 0;
					int id_last = 0;

					// Each checkBoss call marks its boss as summoned when it returns true. The
					// index of a boss that is skipped stays 0 and still counts as taken in later
					// draws, so with boss 2 absent, boss 3 is drawn only from values other than 0
					// and id_1.
					if(checkBoss1()){
						id_1 = Random.Range(0, 4);
						int boss1_x = file.ReadListInt("mox" + i + "_" + 3);
						int boss1_y = file.ReadListInt("moy" + i + "_" + 3);

						BattleEnemyScript.CreateEnemy( boss1_x, boss1_y, 40, 2, true ); /* Boss 1 */
					}
					
					if(checkBoss2()){
						id_2 = Random.Range(0, 4);
						while(id_2 == id_1){
							id_2 = Random.Range(0, 4);
						}
						
						int boss2_x = file.ReadListInt("mox" + i + "_" + id_2);
						int boss2_y = file.ReadListInt("moy" + i + "_" + id_2);

						BattleEnemyScript.CreateEnemy( boss2_x, boss2_y, 50, 1, true); /* Boss 2 */
					}
					
					
					if(checkBoss3()){
						id_3 = Random.Range(0, 4);
						while(id_3 == id_2 || id_3 == id_1){
							id_3 = Random.Range(0, 4);
						}
						
						int boss3_x = file.ReadListInt("mox" + i + "_" + id_3);
						int boss3_y = file.ReadListInt("moy" + i + "_" + id_3);

						BattleEnemyScript.CreateEnemy( boss3_x, boss3_y, 50, 3, true ); /* Boss 3 */
					}
					
					
					if(checkBoss4()){
						id_4 = Random.Range(0, 4);
						while(id_4 == id_3 || id_4 == id_2 || id_4 == id_1){
							id_4 = Random.Range(0, 4);
						}
						
						int boss4_x = file.ReadListInt("mox" + i + "_" + id_4);
						int boss4_y = file.ReadListInt("moy" + i + "_" + id_4);

						BattleEnemyScript.CreateEnemy( boss4_x, boss4_y, 60, 4, true ); /* Boss 4 */
					}
					
					if(checkBossLast() &&  isSiren == false){
						id_last = Random.Range(0, 4);
						while(id_last == id_4 || id_last == id_3 || id_last == id_2 || id_last == id_1){
							id_last = Random.Range(0, 4);
						}
						
						int bossLast_x = file.ReadListInt("mox" + i + "_" + id_last);
						int bossLast_y = file.ReadListInt("moy" + i + "_" + id_last);

						BattleItemBoxScript.CreateItemBox(4, 1, true);
						if(isHard == true){
							BattleEnemyScript.CreateEnemy( bossLast_x, bossLast_y, 80, 6, true ); /* Boss Last Hard*/
						}else{
							BattleEnemyScript.CreateEnemy( bossLast_x, bossLast_y, 70, 5, true ); /* Boss Last */
						}
					}

					int wisp_x = file.ReadListInt("mox" + i + "_" + 3);
					int wisp_y = file.ReadListInt("moy" + i + "_" + 0);
					BattleEnemyScript.CreateEnemy( wisp_x, wisp_y, 10, 2, true ); /* Wisp */
					
					//NewGame最終ボス戦ではウィスプ２体追加
					if(isHard == true){
						int wispB_x = file.ReadListInt("mox" + i + "_" + 1);
						int wispB_y = file.ReadListInt("moy" + i + "_" + 1);
						
						int wispC_x = file.ReadListInt("mox" + i + "_" + 2);
						int wispC_y = file.ReadListInt("moy" + i + "_" + 2);
						
						BattleEnemyScript.CreateEnemy( wispB_x, wispB_y, 10, 8, true ); /* Wisp */
						BattleEnemyScript.CreateEnemy( wispC_x, wispC_y, 10, 9, true ); /* Wisp */
					}
					

				}
				break;
			}
		}

		// The same 5% item box pass as on resume, using the file's start cell.
		for(int rx = 0; rx < MapWidth; rx++){
			for(int ry = 0; ry < MapHeight; ry++){
				if(checkMapHihou(rx, ry) == true){
					continue;
				}
				
				if(Probability.DetectFromPercent(5)){
				}else{
					continue;
				}
				
				if(rx == px && ry == py)continue;
				if(GetEnemy(rx, ry) != null)continue;
				if(GetMapHitFlag(rx, ry))continue;
				BattleItemBoxScript.CreateItemBox(rx, ry);
			}
		}
		
		// The same enemy pass as on resume, skipping the reserved cell, the start cell and the
		// exit picked above.
		for (int rx = 0; rx < MapWidth; rx++) {
			for (int ry = 0; ry < MapHeight; ry++) {
				if(checkMapHihou(rx, ry) == true){
					continue;
				}
				
				if (rx == px && ry == py)
					continue; //スタート
				
				if(area != 11)
				{
					if(rx == nextX && ry == nextY)
						continue;
				}
				BattleEnemyScript.CreateEnemy(rx, ry, getEnemyLv());
			}
		}
		
		file.Close();
		
		BattleEnemyScript.UpdateBossRoot();
	}
	
	
	/// <summary>
	/// True only for cell (4,1), and only while an item box stands there and siren mode is off.
	/// Both random passes skip such a cell.
	/// </summary>
	static bool checkMapHihou(int x, int y){
		if(GetItemBox(4, 1) != null &&  isSiren == false){
			if(x == 4 && y == 1){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Summons boss 1 once: any non-negative BattleTurnCount qualifies, and the flag set here makes
	/// every later call return false.
	/// </summary>
	public static bool checkBoss1()
	{
		int battleCount = BattlePlayerScript.player.BattleTurnCount;
		if( battleCount >= 0 && !BattlePlayerScript.player.IsSummoned_Boss1)
		{
			BattlePlayerScript.player.IsSummoned_Boss1 = true;
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Boss 2 is due once BattleTurnCount reaches 50, or earlier if boss 1 is defeated, and only
	/// while it is not yet summoned. For example, turn 30 with boss 1 defeated returns true once.
	/// </summary>
	public static bool checkBoss2()
	{
		int battleCount = BattlePlayerScript.player.BattleTurnCount;
		if( battleCount >= 50 )
		{
			if(!BattlePlayerScript.player.IsSummoned_Boss2)
			{
				BattlePlayerScript.player.IsSummoned_Boss2 = true;
				return true;
			}
		}
		else
		{
			if(BattlePlayerScript.player.IsDefeatedBoss1 && !BattlePlayerScript.player.IsSummoned_Boss2){
				BattlePlayerScript.player.IsSummoned_Boss2 = true;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same pattern: due at 100 turns, or earlier once bosses 1 and 2 are both defeated.
	/// </summary>
	public static bool checkBoss3()
	{
		int battleCount = BattlePlayerScript.player.BattleTurnCount;
		if( battleCount >= 100 )
		{
			if(!BattlePlayerScript.player.IsSummoned_Boss3)
			{
				BattlePlayerScript.player.IsSummoned_Boss3 = true;
				return true;
			}
		}
		else
		{
			if(BattlePlayerScript.player.IsDefeatedBoss1 && BattlePlayerScript.player.IsDefeatedBoss2 && !BattlePlayerScript.player.IsSummoned_Boss3){
				BattlePlayerScript.player.IsSummoned_Boss3 = true;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same pattern: due at 150 turns, or earlier once bosses 1 to 3 are defeated.
	/// </summary>
	public static bool checkBoss4()
	{
		int battleCount = BattlePlayerScript.player.BattleTurnCount;
		if( battleCount >= 150 )
		{
			if(!BattlePlayerScript.player.IsSummoned_Boss4)
			{
				BattlePlayerScript.player.IsSummoned_Boss4 = true;
				return true;
			}
		}
		else
		{
			if(BattlePlayerScript.player.IsDefeatedBoss1 && BattlePlayerScript.player.IsDefeatedBoss2 && BattlePlayerScript.player.IsDefeatedBoss3 && !BattlePlayerScript.player.IsSummoned_Boss4){
				BattlePlayerScript.player.IsSummoned_Boss4 = true;
				return true;
			}
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Has no turn threshold: the last boss is due only after bosses 1 to 4 are all defeated, and
	/// only once.
	/// </summary>
	public static bool checkBossLast()
	{
		if(BattlePlayerScript.player.IsDefeatedBoss1 && BattlePlayerScript.player.IsDefeatedBoss2 && BattlePlayerScript.player.IsDefeatedBoss3 && BattlePlayerScript.player.IsDefeatedBoss4 && !BattlePlayerScript.player.IsSummoned_LastBoss){
			BattlePlayerScript.player.IsSummoned_LastBoss = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Rolls an enemy level near the player's level with Unity's integer Random.Range, whose upper
	/// bound is exclusive. Normal mode starts one below the player (at the player's level for Lv 1)
	/// and goes up to one, two, three or four above as the player's level rises. Hard mode starts
	/// at the player's level and goes up to two to six above. Normal Lv 5 gives 4 to 7, and hard Lv
	/// 25 gives 25 to 30. A level below 1 matches no branch and is returned unchanged.
	/// </summary>
	public static int getEnemyLv(){
		int currentPlayerLv = BattlePlayerScript.player.Lv;
		int enemyLv = currentPlayerLv;
		
		if(isHard == false){
			if(currentPlayerLv == 1){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+2);
			}else if(currentPlayerLv >1 && currentPlayerLv <= 10){
				enemyLv = Random.Range(currentPlayerLv -1, currentPlayerLv+3);
			}else if(currentPlayerLv >10 && currentPlayerLv <= 20){
				enemyLv = Random.Range(currentPlayerLv -1, currentPlayerLv+4);
			}else if(currentPlayerLv >20){
				enemyLv = Random.Range(currentPlayerLv -1, currentPlayerLv+5);
			}
		}else{
			if(currentPlayerLv == 1){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+3);
			}else if(currentPlayerLv >1 && currentPlayerLv <= 10){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+4);
			}else if(currentPlayerLv >10 && currentPlayerLv <= 20){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+5);
			}else if(currentPlayerLv > 20 && currentPlayerLv <= 30){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+6);
			}else if(currentPlayerLv > 30){
				enemyLv = Random.Range(currentPlayerLv, currentPlayerLv+7);
			}
		}
		
		return enemyLv;
	}
}
