/*
 * List of all formations from json/formations; Apply builds the own and mirrored enemy position
 * lists for every entry, and throws if the list is null.
 */
using Soccer.Common;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
	public class FormationsModel : FormationModelAbstract
	{
		public List<FormationModel.Param> formations;
		public override string GetResourcePath(int id = 0)
		{
			return "json/formations";
		}

		public override void Apply()
		{
			foreach (var info in formations)
			{
				info.CreatePositions();
				info.CreateEnemyPositions();
			}
		}
	}
}
