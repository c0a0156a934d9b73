namespace Soccer.Common
{
	/// <summary>
	/// タウンモデル名称取得モデル
	/// </summary>
	public class TownModelLoadModel : TownModelLoadModelAbstract
	{
	}
}
