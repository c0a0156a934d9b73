namespace Soccer.Common
{
	/// <summary>
	/// タウン施設吹き出しテキストマスタモデル
	/// </summary>
	public class TownBalloonModel : TownBalloonModelAbstract
	{

	}
}
