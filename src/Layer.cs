/// <summary>
/// レイヤー（街）. Mask values are layer numbers: buildings are tapped on Town3dButton (the layer
/// TownCamera casts its touch rays on), moved on TownObjSelect, and their models drawn on Town.
/// </summary>
public static class Layer
{
	public enum Mask
	{
		Town = LAYERNO.Any0,
		Town3dButton = LAYERNO.TOWNOBJ,
		TownObjSelect = LAYERNO.TownObjFront,
	}
}
