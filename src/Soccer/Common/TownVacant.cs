namespace Soccer.Common
{
	/// <summary>
	/// 街の空き地（左上のグリッド座標 x, z とサイズ sx, sz）.
	/// </summary>
	public class TownVacant
	{
		public int x;
		public int z;
		public int sx;
		public int sz;
	}
}
