/*
 * Pairs a single camera place model with a collection model that keeps camera place Params in a
 * dictionary keyed by int and names the json resource to load them from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestTrainingCameraPlaceModel : QuestTrainingCameraPlaceModelAbstract
    {
        [Serializable]
        public new class Param : QuestTrainingCameraPlaceModelAbstract.Param
        {
        }

        public Param result;
    }

    [Serializable]
    public class QuestTrainingCameraPlacesModel : QuestTrainingCameraPlaceModelAbstract
    {
        [SerializeField]
        public Dictionary<int , QuestTrainingCameraPlaceModel.Param> QuestTrainingCameraPlace;

        /// <summary>
        /// The id argument is ignored; any id yields the same path.
        /// </summary>
        public override String GetResourcePath (int id = 0)
        {
            return "json/QuestTrainingCameraPlace";
        }
    }
}
