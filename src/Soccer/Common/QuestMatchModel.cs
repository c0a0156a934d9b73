using System;
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// Param adds nothing to the base; result is typed to this Param.
    /// </summary>
    public class QuestMatchModel : QuestMatchModelAbstract
    {
        /// <summary>
        /// Param.ListDisplayType: On shows the stage with its own list icon.
        /// </summary>
        public enum ListDisplay
        {
            On = 2,
        }

        [Serializable]
        public new class Param : QuestMatchModelAbstract.Param
        {
        }

        public Param result;
    }
}
