using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	/// <summary>
	/// Holds the split positions along X and Z that divide the pitch into grid cells.
	/// </summary>
	[Serializable]
	public class PitchGrid : BaseModel
	{
		/// <summary>
		/// X軸
		/// </summary>
		public List<float> gridSplitX;
		/// <summary>
		/// Z軸
		/// </summary>
		public List<float> gridSplitZ;
	}
}
