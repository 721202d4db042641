/*
 * Moves a map character tile by tile. A Move call sets the facing and, if the next tile is inside
 * the map and not blocked, starts a move. Update interpolates that move over MOVE_FRAME frames,
 * then commits the new tile and sends OnMoveEnd. Lifecycle steps reach derived scripts as
 * SendMessage calls. During a move, MapX/MapY still name the start tile.
 */
using UnityEngine;

// マップ上のキャラクター（プレイヤー、敵、宝箱、マップ移動）の基底クラス
// 派生クラスは OnAwake / OnStart / OnUpdate / OnMoveEnd を受け取る
public class BattleCharacterScript : MonoBehaviour
{
	public enum CharacterWay {
		Up,
		Down,
		Right,
		Left,
	}

	const int MOVE_FRAME = 8;	// 1マスの移動にかかるフレーム数

	// 上、右、下、左
	protected static readonly int[] dx = { 0, 1, 0, -1 };
	/// <summary>
	/// Clockwise from up, so WayIndex + 1, + 2 and + 3 (mod 4) give right, back and left; moving up
	/// decreases y.
	/// </summary>
	protected static readonly int[] dy = { -1, 0, 1, 0 };

	public bsSprite sprite = new bsSprite();	// 子オブジェクトの絵
	bsGameObject characterObject;
	int frameCount;
	int mapX, mapY;
	int moveToMapX, moveToMapY;
	int moveLastMapX, moveLastMapY;
	int moveFrame;
	bool moveFlag;
	CharacterWay way = CharacterWay.Down;

	public bsGameObject CharacterObject { get { return characterObject; } }
	public int FrameCount { get { return frameCount; } }
	public int MapX { get { return mapX; } }
	public int MapY { get { return mapY; } }
	public int MoveToMapX { get { return moveToMapX; } }
	public int MoveToMapY { get { return moveToMapY; } }
	public int MoveLastMapX { get { return moveLastMapX; } }
	public int MoveLastMapY { get { return moveLastMapY; } }
	public bool isMove { get { return moveFlag; } }
	public CharacterWay Way {
		get { return way; }
		set { way = value; }
	}

	// 向きから dx, dy の番号へ
	int WayIndex {
		// The enum order is Up, Down, Right, Left, which is not the clockwise table order, so each
		// case is mapped explicitly.
		get {
			switch( way ) {
				case CharacterWay.Up: return 0;
				case CharacterWay.Right: return 1;
				case CharacterWay.Down: return 2;
				default: return 3;
			}
		}
	}
	public int FrontMapX { get { return mapX + dx[WayIndex]; } }
	public int FrontMapY { get { return mapY + dy[WayIndex]; } }
	/// <summary>
	/// Facing Right (index 1) at (3,5): back uses index 3 and gives (2,5), and right uses index 2
	/// and gives (3,6).
	/// </summary>
	public int BackMapX { get { return mapX + dx[( WayIndex + 2 ) % 4]; } }
	public int BackMapY { get { return mapY + dy[( WayIndex + 2 ) % 4]; } }
	public int RightMapX { get { return mapX + dx[( WayIndex + 1 ) % 4]; } }
	public int RightMapY { get { return mapY + dy[( WayIndex + 1 ) % 4]; } }
	public int LeftMapX { get { return mapX + dx[( WayIndex + 3 ) % 4]; } }
	public int LeftMapY { get { return mapY + dy[( WayIndex + 3 ) % 4]; } }

	static Vector2 TilePosition( int x, int y ) {
		// x is the tile centre and y is the edge at (y + 1) tiles; with a tile size of 32, tile
		// (2,3) gives (80,128).
		return new Vector2( x * BattleMap.MAPCIP_SIZE + BattleMap.MAPCIP_SIZE / 2, ( y + 1 ) * BattleMap.MAPCIP_SIZE );
	}

	public void SetPosition( int x, int y ) {
		mapX = moveToMapX = moveLastMapX = x;
		mapY = moveToMapY = moveLastMapY = y;
		moveFlag = false;
		transform.position = TilePosition( x, y );
	}

	public bool MoveUp() { way = CharacterWay.Up; return Move( 0 ); }
	public bool MoveRight() { way = CharacterWay.Right; return Move( 1 ); }
	public bool MoveDown() { way = CharacterWay.Down; return Move( 2 ); }
	public bool MoveLeft() { way = CharacterWay.Left; return Move( 3 ); }

	// 壁とマップの外には動けない
	bool Move( int index ) {
		int x = mapX + dx[index];
		int y = mapY + dy[index];
		if( x < 0 || y < 0 || x >= BattleMap.MapWidth || y >= BattleMap.MapHeight ) return false;
		if( BattleMap.GetMapHitFlag( x, y ) ) return false;
		// mapX/mapY stay on the start tile until Update ends the move, and moveLast holds that
		// tile for the interpolation.
		moveLastMapX = mapX;
		moveLastMapY = mapY;
		moveToMapX = x;
		moveToMapY = y;
		moveFrame = 0;
		moveFlag = true;
		return true;
	}

	// すぐに消す（Destroy はフレームの終わりなので CharacterObject を先に外す）
	public void Delete() {
		characterObject = null;
		Destroy( gameObject );
	}

	void Awake() {
		characterObject = new bsGameObject();
		characterObject.gameObject = gameObject;
		gameObject.AddComponent<bsGameObjectScript>();
		sprite.CreateSprite( gameObject, null );
		sprite.TexturePivot = new Vector2( 0.5f, 1 );
		SendMessage( "OnAwake", SendMessageOptions.DontRequireReceiver );
	}

	void Start() {
		SendMessage( "OnStart", SendMessageOptions.DontRequireReceiver );
	}

	void Update() {
		frameCount++;
		if( moveFlag ) {
			moveFrame++;
			// The fraction runs from 1/8 to 8/8, so the first Update already moves the character
			// and the eighth lands exactly on the target.
			transform.position = Vector3.Lerp( TilePosition( moveLastMapX, moveLastMapY ), TilePosition( moveToMapX, moveToMapY ), (float)moveFrame / MOVE_FRAME );
			if( moveFrame >= MOVE_FRAME ) {
				mapX = moveToMapX;
				mapY = moveToMapY;
				moveFlag = false;
				// The tile is committed before OnMoveEnd, so the receiver already sees the new
				// position.
				SendMessage( "OnMoveEnd", SendMessageOptions.DontRequireReceiver );
			}
		}
		SendMessage( "OnUpdate", SendMessageOptions.DontRequireReceiver );
	}
}
