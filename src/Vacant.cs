/*
 * Holds a rectangular vacant area of the town grid as a corner cell and a size in cells, filled
 * from the Soccer.Common vacant types or from Create. GetRect turns it into a Rect, and
 * MakeDebugObj draws black vertical bars at its four world corners under one shared debug parent.
 */
using UnityEngine;

public class Vacant {
	public Grid pos = new Grid();			//	左上の座標
	public Grid size = new Grid();			//	サイズ
	
	public Vacant () {
	}

	public Vacant ( Soccer.Common.TownVacant v ) {
		pos.Set( v.x,v.z );
		size.Set( v.sx,v.sz );
	}

	public Vacant ( Soccer.Common.TownVacantModelAbstract.Param param ) {
		pos.Set( param.X,param.Z );
		size.Set( param.Sx,param.Sz );
	}

	public Rect GetRect() {
		// The negative height makes the Rect extend from pos.z toward smaller z.
		return new Rect( pos.x,pos.z,size.x,-size.z );
	}

	public static Vacant Create( int x, int z, int sx, int sz ) {
		Vacant v = new Vacant();
		v.pos.x = x;
		v.pos.z = z;
		v.size.x = sx;
		v.size.z = sz;
		return v;
	}

	public void MakeDebugObj() {
		GameObject dbgParent = GameObject.Find("DbgVacantObj");
		// The shared parent is created once, under TownObjs, which must exist at that moment.
		if( null == dbgParent ) {
			dbgParent = new GameObject("DbgVacantObj");

			GameObject townAllObj = GameObject.Find( "TownObjs" );
			dbgParent.transform.SetParent(townAllObj.transform);
		}

		// World corner with the smaller coordinates of the pos cell.
		Vector3 worldPos = Grid.ToWorldPosXZ(this.pos);

		GameObject barGo = new GameObject("VacantBar");
		MeshRenderer render = barGo.AddComponent<MeshRenderer>();
		// Each call creates a new material and a new mesh.
		render.material = new Material(Shader.Find("Diffuse"));
		render.material.color = Color.black;
		MeshFilter filter = barGo.AddComponent<MeshFilter>();
		filter.mesh = new Mesh();

		Mesh mesh = filter.sharedMesh;
		mesh.name = "_Mesh";

		// Two points per corner at heights 0.2 and 2.2, for an area running size cells toward
		// larger x and z; with MeshTopology.Lines each consecutive index pair forms one vertical
		// bar.
		mesh.vertices = new Vector3[] {		// 面を構成する頂点配列。
			new Vector3(worldPos.x + size.x * Grid.ONE_GRID_WIDTH		,0.2f,worldPos.z),
			new Vector3(worldPos.x + size.x * Grid.ONE_GRID_WIDTH		,2.2f,worldPos.z),
			new Vector3(worldPos.x										,0.2f,worldPos.z + size.z * Grid.ONE_GRID_HEIGHT),
			new Vector3(worldPos.x										,2.2f,worldPos.z + size.z * Grid.ONE_GRID_HEIGHT),
			new Vector3(worldPos.x										,0.2f,worldPos.z),
			new Vector3(worldPos.x										,2.2f,worldPos.z),
			new Vector3(worldPos.x + size.x * Grid.ONE_GRID_WIDTH		,0.2f,worldPos.z + size.z * Grid.ONE_GRID_HEIGHT),
			new Vector3(worldPos.x + size.x * Grid.ONE_GRID_WIDTH		,2.2f,worldPos.z + size.z * Grid.ONE_GRID_HEIGHT),
		};
		
		var index = new int[]{ 0,1,2,3,4,5,6,7 }; // インデックスバッファ。
		mesh.SetIndices(index, MeshTopology.Lines, 0 ); 	// 面の種類。
		
		mesh.RecalculateBounds();	// 境界範囲の計算
		mesh.Optimize();			// 余分なバッファを削る

		barGo.transform.SetParent(dbgParent.transform);
	}
}
