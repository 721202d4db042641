/*
 * Places move-map markers on the battle map, each carrying a stage, area and level. CreateMoveMap
 * adds the component to a new object under the map object and fills its fields. OnAwake adds each
 * instance to a shared static list, and OnDestroy removes it. Init deletes every listed marker and
 * empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleMoveMapScript : BattleCharacterScript {
	[SerializeField]
	int stageID;
	[SerializeField]
	int areaID;
	[SerializeField]
	int areaLV;
	[SerializeField]
	string type = string.Empty;
	
	static List<BattleMoveMapScript> moveMapList = new List<BattleMoveMapScript>();
	public static List<BattleMoveMapScript> MoveMapList{
		get{return moveMapList;}
	}
	
	public static void Init(){
		for(int i = 0; i < moveMapList.Count; i++){
			moveMapList[i].Delete();
		}
		// Clearing after the loop leaves the list empty even if a marker's OnDestroy has not yet
		// removed it.
		moveMapList.Clear();
	}
	
	public static BattleMoveMapScript CreateMoveMap(int x, int y, string type, int stage, int area, int lv){
		bsGameObject obj = new bsGameObject();
		obj.CreateObject(BattleMap.MapObject.gameObject);
		BattleMoveMapScript moveMap = obj.gameObject.AddComponent<BattleMoveMapScript>();
		moveMap.SetPosition(x, y);
		moveMap.type = type;
		moveMap.stageID = stage;
		moveMap.areaID = area;
		
		moveMap.areaLV = lv;
		return moveMap;
	}
	
	public int StageID{
		get{return stageID;}
	}
	
	public int AreaID{
		get{return areaID;}
	}
	
	public int AreaLV{
		get{return areaLV;}
	}
	
	void OnMoveEnd()
	{
	}
	
	void OnDestroy(){
		moveMapList.Remove(this);
	}
	
	void OnAwake() {
		sprite.SortingOrder = 2;
		moveMapList.Add(this);
	}
	
	void OnStart ()
	{
		// The texture key is "NextMap" plus the type, so a type of "A" looks up "NextMapA".
		sprite.SetTexture(bsGame.GetTextureSetting("MapTexture", "NextMap" + type));
	}
	
	void OnUpdate () {
	}
}
