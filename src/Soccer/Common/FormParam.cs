/*
 * Serializable model holding one list of float form parameters.
 */
using System;
using System.Collections.Generic;
using Soccer.Common;

namespace Soccer.Common
{
	[Serializable]
	public class FormParam : BaseModel
	{
		public List<float> formParam;
	}
}
