/*
 * Creates the item boxes and traps on the battle map and decides what each box holds. As with
 * enemies, every live box registers in a static list during construction and removes itself on
 * destruction, so Init can delete them all. CreateItemBox rolls against difficulty-based
 * percentages from BattleItemData to choose a floor trap, a trapped box or a normal box. It then
 * sets box type and item ID, and OnStart uses these to pick the texture.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleItemBoxScript : BattleCharacterScript
{
	static List<BattleItemBoxScript> itemBoxList = new List<BattleItemBoxScript>();
    /// <summary>
    /// Values passed to Probability.DetermineFromDict, keyed by item ID; they sum to 54, not 100.
    /// The Siren table raises 2 to 5, lowers 6, 7 and 10 to 5, and sets 12 to 0.
    /// </summary>
    static Dictionary<int, int> itemPerDic = new Dictionary<int, int>
    {
        { 0, 10 },          //  mp回復
        { 1, 5 },          //  キャンドル
        { 2, 3 },           //  ボム
        { 3, 5 },
        { 4, 4 },
        { 5, 2 },
        { 6, 6 },
        { 7, 6 },
        { 8, 2 },
        { 9, 4 },
        { 10, 6 },
        { 11, 0 },
        { 12, 1 },
    };
    static Dictionary<int, int> itemPerDicSiren = new Dictionary<int, int>
    {
        { 0, 10 },          //  mp回復
        { 1, 5 },          //  キャンドル
        { 2, 5 },           //  ボム
        { 3, 5 },
        { 4, 4 },
        { 5, 2 },
        { 6, 5 },
        { 7, 5 },
        { 8, 2 },
        { 9, 4 },
        { 10, 5 },
        { 11, 0 },
        { 12, 0 },
    };
	private int itemID;
	private int boxType;
	private bool trapFlag;
	private bool openFlag;
	
	
	public static List<BattleItemBoxScript> ItemBoxList {
		get{
			return itemBoxList;
		}
	}
	
	public static void Init()
	{
		for(int i = 0; i < itemBoxList.Count; i++) {
			itemBoxList[i].Delete();
		}
		ItemBoxList.Clear();
	}
	
	/// <summary>
	/// Returns null on a map-exit cell. Otherwise the first 0–99 roll is checked against the
	/// floor-trap chance, for example 25 on normal. A second roll is then checked against the
	/// box-trap chance of 10 or 20. Example: rolls of 30 and then 7 on normal make a trapped box
	/// whose item comes from the local four-entry table.
	/// </summary>
	public static BattleItemBoxScript CreateItemBox(int x, int y, bool isLastBox = false)
	{
		if(BattleMap.isMapNext(x,y)) {
			return null;
		}	
		
		bsGameObject boxOb = new bsGameObject();
		boxOb.CreateObject(BattleMap.MapObject.gameObject);
		
		BattleItemBoxScript boxSc = boxOb.gameObject.AddComponent<BattleItemBoxScript>();
		
        boxSc.SetPosition(x, y);

        Dictionary<int,int> data = new Dictionary<int, int>()
        {
            { 0, 40 },          //  オーディーン
            { 1, 40 },          //  ファーブニル
            { 2, 10 },           //  シバ
            { 3, 10 },          //  時限爆弾
        };
		
		int rand = bsRandom.GetRand() % 100;
		if(rand < BattleItemData.GetFloorTrap){
			boxSc.trapFlag = true;
			boxSc.boxType = (int)BattleItemType.trap;
			boxSc.itemID = (int)BattleItemData.TrapItemID.trap1;
			
		} else {
			int rand2 = bsRandom.GetRand() % 100;
			if(rand2 < BattleItemData.GetTrap) {
				boxSc.trapFlag = true;
				boxSc.boxType = (int)BattleItemType.greenBox;
				boxSc.itemID = Probability.DetermineFromDict(data);
				
				
				// A last box keeps the first drawn ID but becomes blue. Other boxes stay green and
				// draw their ID a second time.
				if(isLastBox) {
					boxSc.boxType = (int)BattleItemType.blueBox;
				} else {
					boxSc.boxType = (int)BattleItemType.greenBox;
					boxSc.itemID = Probability.DetermineFromDict(data);
				}
				
				
			} else {
				if(isLastBox) {
					boxSc.boxType = (int)BattleItemType.blueBox;
				} else {
					boxSc.boxType = (int)BattleItemType.greenBox;
				}
				int id = 0;
                if( BattleMap.isSiren )
                {
                    id = Probability.DetermineFromDict( itemPerDicSiren );
                }
                else
                {
                    id = Probability.DetermineFromDict( itemPerDic );
                }
				boxSc.itemID = id;
			}
		}
		
		Debug.Log("Boxtype;" + boxSc.boxType);
		return boxSc;
	}
	
    //  罠確定
    public static BattleItemBoxScript CreateTrap( int x, int y, bool isLastBox = false )
    {
        if( BattleMap.isMapNext( x, y ) )
        {
            return null;
        }

        bsGameObject boxOb = new bsGameObject();
        boxOb.CreateObject( BattleMap.MapObject.gameObject );

        BattleItemBoxScript boxSc = boxOb.gameObject.AddComponent<BattleItemBoxScript>();

        boxSc.SetPosition( x, y );

        boxSc.boxType = 100;

        return boxSc;
    }

	public int ItemID {
		get{
			return itemID;
		}
	}
	
	public int BoxType {
		get{
			return boxType;
		}
	}
	
	public bool isTrap {
		get{
			return trapFlag;
		}
	}
	
	public bool isOpen {
		get{
			return openFlag;
		}
	}
	
	public string ItemName {
		get{
			return BattleItemData.GetName(ItemID);
		}
	}
	
	/// <summary>
	/// Switches to the open-box frame and marks the box opened; it does not delete the box.
	/// </summary>
	public void OpenItemBox()
	{
		sprite.SetUV(1, 0);
		openFlag = true;
	}
	
	///////////////
	
	private void OnDestroy()
	{
		itemBoxList.Remove(this);
	}
	
	private void OnAwake()
	{
		sprite.SortingOrder = 2;//マップエフェクトより前に表示
		
		itemBoxList.Add(this); 
	}
	
	private void OnStart()
	{
		// Blue boxes use a named texture; all other types build the texture name from their
		// number. Type 4 is drawn smaller, at 64, against 80 for the rest.
		if(boxType == (int)BattleItemType.blueBox){
			sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "ItemBoxBlue"));
		}else{
			sprite.SetTexture(bsGame.GetTextureSetting("DotTexture", "ItemBox"+boxType));
		}
		
		if(boxType == 4) {
			sprite.SetSize(64, 64);
		} else {
			sprite.SetSize(80, 80);
		}
	}
	
	private void OnUpdate()
	{
	}
}
