using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// Param adds nothing to the base; result is typed to this Param.
    /// </summary>
    public class QuestMatchModel : QuestMatchModelAbstract
    {
        [Serializable]
        public new class Param : QuestMatchModelAbstract.Param
        {
        }

        public Param result;
    }
}
