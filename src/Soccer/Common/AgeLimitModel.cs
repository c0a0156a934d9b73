/*
 * Holds one age rule as plain serializable fields: a name, a fromAge–toAge range, three flags and
 * a charge limit.
 */
namespace Soccer.Common
{
    using System;




    public class AgeLimitModel : BaseModel
	{
        [Serializable]
		public class Param : BaseParam
		{
            public string name;
            public int fromAge;
            public int toAge;
            public bool community;
            public bool charge;
            public int chargeLimit;
            public bool isBirth;
		}
    }
}
