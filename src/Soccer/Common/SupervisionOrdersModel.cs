/*
 * Holds supervision order records keyed by integer and returns json/supervisionOrders as its
 * resource path whatever id is passed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
   public class SupervisionOrdersModel : SupervisionOrderModelAbstract
	{
		public new Dictionary<int,SupervisionOrderModel.Param> supervisionOrders;
		   
		public override string GetResourcePath (int id = 0)
		{
			return "json/supervisionOrders";
		}
	}
}
