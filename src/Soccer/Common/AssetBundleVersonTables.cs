/*
 * Holds the list of asset bundle version entries and hands it back unchanged; it reports an empty
 * resource path rather than a json one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class AssetBundleVersonTables : BundleInfoModel
	{
		#region fields
		[SerializeField]
		public List<Param> assetbundle_version;
		#endregion

		#region public static functions
		public override string GetResourcePath(int id = 0)
		{
			return string.Empty;
		}

		#endregion

		#region public functions

		/// <summary>
		/// Returns the list itself, not a copy, so edits by callers change this table.
		/// </summary>
		public List<Param> GetAssetBundleVerson()
		{
			return assetbundle_version;
		}

		#endregion
	}
}
