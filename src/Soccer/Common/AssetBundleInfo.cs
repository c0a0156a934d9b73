/*
 * Wraps a relative asset-bundle path, which ToString returns unchanged. Its nested Town class
 * builds these paths from numbers or names by string formatting.
 */
namespace Soccer.Common
{

	public class AssetBundleInfo
	{
		// バンドルまでの相対パス
		public string path;

		public AssetBundleInfo(string p)
		{
			this.path = p;
		}

		public override string ToString()
		{
			return this.path;
		}

		public static class Town
		{
			public static AssetBundleInfo Construction(int w, int h)
			{
				// Because w + "x" + h is already a string, the {0:0} spec has no effect, so w = 2
				// and h = 3 give construction_2x3.
				return new AssetBundleInfo(string.Format("Town/town/construction/construction_{0:0}", (w + "x" + h)));
			}
			public static AssetBundleInfo Complete(int w, int h)
			{
				return new AssetBundleInfo(string.Format("Town/town/construction/complete_00_{0:0}", (w + "x" + h)));
			}
			public static AssetBundleInfo TownLand(int level)
			{
				// The 00 spec pads to at least two digits, so level 5 gives land_05, while 123
				// stays land_123.
				return new AssetBundleInfo(string.Format("Town/tlnd/land_{0:00}", level));
			}
			public static AssetBundleInfo BgLong(int no0, int no1)
			{
				return new AssetBundleInfo(string.Format("Town/tbglong/tbglong_{0:00}_{1:00}", no0, no1));
			}
			public static AssetBundleInfo ClubHouseTexLarge(int typeNo, int teamNo, int kind)
			{
				return new AssetBundleInfo(string.Format("Town/town/clubhouse_tex/tklarge_{0:00}/tklarge_{1:00}_{2:00}", typeNo, teamNo, kind));
			}
			public static AssetBundleInfo ClubHouseTexSmall(int typeNo, int teamNo, int kind)
			{
				return new AssetBundleInfo(string.Format("Town/town/clubhouse_tex/tksmall_{0:00}/tksmall_{1:00}_{2:00}", typeNo, teamNo, kind));
			}
			public static AssetBundleInfo ClubHouseFlag(int teamNo, int level)
			{
				return new AssetBundleInfo(string.Format("Town/town/clubhouse_tex/tflag/tflag_{0:00}_{1:00}", teamNo, level));
			}
			public static AssetBundleInfo BuildingIcon(string buidingName)
			{
				// The name is appended as given, so any slashes in it add folders under
				// Town/tobjicon/.
				return new AssetBundleInfo("Town/tobjicon/" + buidingName);
			}
			public static AssetBundleInfo Building(string modelName)
			{
				return new AssetBundleInfo("Town/tobj/" + modelName);
			}
		}
	}
}
