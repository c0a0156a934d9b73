/*
 * Single supervision order record: Apply only runs the base Apply, and Param adds no fields.
 */
using UnityEngine;

namespace Soccer.Common{
    public class SupervisionOrderModel : SupervisionOrderModelAbstract
    {
    public Param result;

	public override void Apply()
	{
		base.Apply();
	}    

	[System.Serializable]
	public new class Param : SupervisionOrderModelAbstract.Param
	{
	}  
 }
}
