/*
 * Holds stadium type records keyed by integer and returns json/StadiumType as its resource path
 * for any id.
 */
namespace Soccer.Common
{
    public class StadiumTypesModel : StadiumTypeModel
    {
		public new System.Collections.Generic.Dictionary<int,StadiumTypeModel.Param> StadiumType;

        public override string GetResourcePath(int id = 0)
        {
            return "json/StadiumType";
        }
    }
}
