/*
 * Integer cell coordinates on the XZ ground plane, where one cell is 2 by 2 world units and index
 * 0 is skipped, so cell 1 spans world (0, 2] and cell -1 spans [-2, 0). Static helpers convert
 * world points to cells and cells back to a corner or centre, clamp a cell into limits, and expand
 * a rectangle into cells with the same numbering.
 */
using UnityEngine;

public class Grid {

	public int x;
	public int z;

	public Grid () {
		this.x = 0;
		this.z = 0;
	}
	
	public Grid ( Grid g ) {
		this.x = g.x;
		this.z = g.z;
	}

	public Grid ( int x,int z ) {
		this.x = x;
		this.z = z;
	}

	public static readonly float ONE_GRID_WIDTH 	= 2.0f;
	public static readonly float ONE_GRID_HEIGHT 	= 2.0f;

	public void Set( int x ,int z ) { this.x = x; this.z = z; }
	public void Set( Grid g ) { this.x = g.x; this.z = g.z; }

	public override string ToString() {
		return "("+x+", "+z+")";
	}

	/// <summary>
	/// Truncates toward zero, then steps away from zero by the sign of the remainder: x 3.0 gives 1
	/// with remainder 1, so cell 2; x -3.0 gives -1 with remainder -1, so cell -2; an exact
	/// multiple such as 4.0 stays cell 2.
	/// </summary>
	public static Grid ToGridPosXZ( Vector3 wPos ) {
		Grid retVal = new Grid();

		retVal.x = (int)(wPos.x / ONE_GRID_WIDTH);
		retVal.z = (int)(wPos.z / ONE_GRID_HEIGHT);

		// 一マス幅の剰余
		float wOverX = wPos.x - retVal.x * ONE_GRID_WIDTH;
		float wOverZ = wPos.z - retVal.z * ONE_GRID_HEIGHT;

		// 余りの値で図っている為
		if(    wOverX < 0.0f ) {
			-- retVal.x;
		} else if( 0.0f < wOverX ) {
			++ retVal.x;
		}
		
		if(    wOverZ < 0.0f ) {
			-- retVal.z;
		} else if( 0.0f < wOverZ ) {
			++ retVal.z;
		}

		return retVal;
	}

	/// <summary>
	/// Modifies g in place instead of returning a new cell.
	/// </summary>
	public static void ClampMoveArea( Grid g, int limitR, int limitT, int limitL, int limitB ) {

		if( g.z < limitB ) {
			g.z  = limitB;
		} else if ( limitT < g.z ) {
			g.z = limitT;
		}
		
		if( g.x < limitL ) {
			g.x  = limitL;
		} else if ( limitR < g.x ) {
			g.x = limitR;
		}
	}



	/// <summary>
	/// With adjustLeftDown each positive index steps one toward zero before scaling, giving the
	/// corner with smaller coordinates: cell 2 yields 2.0 and cell -2 yields -4.0; without it cell
	/// 2 yields 4.0.
	/// </summary>
	public static Vector3 ToWorldPosXZ( Grid gPos, bool adjustLeftDown = true ) {
		Grid _gPos = new Grid(gPos);
		
		//	注意）マスー＞ワールド座標にすると文字通り位置になるのではなく、
		//		  マス左上の頂点。よってマス中央に変換する場合はこれを通さない
		if( adjustLeftDown ) {
			if(    0 < _gPos.x ) {
				-- _gPos.x;
			}
			if(    0 < _gPos.z ) {
				-- _gPos.z;
			}
		}
		return new Vector3( _gPos.x * ONE_GRID_WIDTH,0,_gPos.z * ONE_GRID_HEIGHT );
	}

	//	pos位置から、sizeと同じサイズ、長さで単純な四角の"配列データ"を返す
	//	ex pos = (-1, 2) , size = (3, 2)
	//	(-1, 2)(0, 2)(1, 2)
	//	(-1, 3)(0, 3)(1, 3)
	//
	//	連番の都合上、0は省かれる
	//	ex pos = (-2, 1) , size = (3, 2)
	//	(-2, 2)(-1, 2)(1, 2)
	//	(-2, 3)(-1, 3)(1, 3)
	public static Grid[ , ] UnpackGrid(Grid pos, Grid size) {
		// Indexed [x, z]. When a range starts negative and reaches zero, each non-negative value
		// shifts up one: pos.x -1 with size.x 3 gives -1, 1, 2.
		var ret = new Grid[size.x, size.z];

		bool isOverMinRangeX = false;
		bool isOverMinRangeZ = false;
	
		if ((0 > pos.x) && ((pos.x + size.x) >= 0)) {
			isOverMinRangeX = true;
		}
		
		if ((0 > pos.z) && ((pos.z + size.z) >= 0)){
			isOverMinRangeZ = true;
		}

		for (int i = 0; i < size.z; ++i) {
			for (int j = 0; j < size.x; ++j) {
				ret[j, i] = new Grid(pos.x + j, pos.z + i);

				if( (true == isOverMinRangeX) && (0 <= ret[j, i].x)) {
					++ret[j, i].x;
				}
				
				if( (true == isOverMinRangeZ) && (0 <= ret[j, i].z)) {
					++ret[j, i].z;
				}
			}
		}
			
		return ret;
	}

	/// <summary>
	/// Steps half a cell back from the outer edge: cell 2 gives 3.0, cell -2 gives -3.0.
	/// </summary>
	public static Vector3 GetGridCentWPos( Grid gPos ) {
		return new Vector3( gPos.x * ONE_GRID_WIDTH - ONE_GRID_WIDTH*0.5f * (gPos.x < 0 ? -1.0f : 1.0f) ,0 , gPos.z * ONE_GRID_HEIGHT - ONE_GRID_HEIGHT*0.5f * (gPos.z < 0 ? -1.0f : 1.0f));
	}

	public static Grid operator - (Grid lhs, Grid rhs){
		return new Grid(lhs.x - rhs.x, lhs.z - rhs.z);
	}

	public static Grid operator + (Grid lhs, Grid rhs){
		return new Grid(lhs.x + rhs.x, lhs.z + rhs.z);
	}
}
