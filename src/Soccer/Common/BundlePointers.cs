/*
 * Result of one batched load, keyed by path; callers look entries up with TryGetValue, as
 * LoadAsset does.
 */
using System.Collections.Generic;

namespace Soccer.Common
{
	/// <summary>
	/// まとめて読み込んだアセットバンドル（パス → バンドル）。読み込めなかったものは入らない。
	/// </summary>
	public class BundlePointers
	{
		public Dictionary<string, BundlePointer> results = new Dictionary<string, BundlePointer>();
	}
}
