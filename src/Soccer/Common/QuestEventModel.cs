/*
 * Adds to the inherited quest event Param a check that a present can be chosen.
 */
using System;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestEventModel : QuestEventModelAbstract
    {
        [Serializable]
        public new class Param : QuestEventModelAbstract.Param
        {
            // プレゼントが選択可能かどうかを返す
            public bool IsPresentSelectable()
            {
                // True only for a positive group id; 0 and negative values both mean no selectable
                // present.
                return 0 < EventPresentGroupId;
            }
        }

        public Param result;
    }
}
