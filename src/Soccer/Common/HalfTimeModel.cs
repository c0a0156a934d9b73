using UnityEngine;


namespace Soccer.Common
{
	/// <summary>
	/// ハーフタイムマスターモデル
	/// </summary>
	public class HalfTimeModel : HalfTimeModelAbstract
	{
	}
}
