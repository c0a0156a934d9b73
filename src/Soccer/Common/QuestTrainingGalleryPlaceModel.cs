/*
 * Pairs a single gallery place model with a collection model that keeps gallery place Params in a
 * dictionary keyed by int and names the json resource to load them from.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common
{
    public class QuestTrainingGalleryPlaceModel : QuestTrainingGalleryPlaceModelAbstract
    {
        [Serializable]
        public new class Param : QuestTrainingGalleryPlaceModelAbstract.Param
        {
        }

        public Param result;
    }

    [Serializable]
    public class QuestTrainingGalleryPlacesModel : QuestTrainingGalleryPlaceModelAbstract
    {
        [SerializeField]
        public Dictionary<int, QuestTrainingGalleryPlaceModel.Param> QuestTrainingGalleryPlace;

        /// <summary>
        /// The id argument is ignored; any id yields the same path.
        /// </summary>
        public override String GetResourcePath(int id = 0)
        {
            return "json/QuestTrainingGalleryPlace";
        }
    }
}
