using UnityEngine;

//
//	路面外のビルド物のdownsert用
//

public class TownObjBuildData {
	public int buildingId;							// master.buildingのid
	/// <summary>
	/// Per-building id, as opposed to the master id above.
	/// </summary>
	public long keepUserBuildingId;					// 建造物固有id * keepUserBuilding.id
}
