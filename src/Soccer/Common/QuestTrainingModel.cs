/*
 * Collection model that keeps the base QuestTraining Params in a dictionary keyed by int and names
 * their json resource regardless of id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestTrainingModel : QuestTrainingModelAbstract
    {
        [SerializeField]
        public Dictionary<int, QuestTrainingModelAbstract.Param> QuestTraining;

        public override String GetResourcePath (int id = 0)
        {
            return "json/QuestTraining";
        }
    }
}
