/*
 * Pairs a single gallery word model with a collection model that keeps gallery word Params in a
 * dictionary keyed by int and names the json resource to load them from.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    [Serializable]
    public class QuestTrainingGalleryWordModel : QuestTrainingGalleryWordModelAbstract
    {
        [Serializable]
        public new class Param : QuestTrainingGalleryWordModelAbstract.Param
        {
        }

        public Param result;
    }

    [Serializable]
    public class QuestTrainingGalleryWordsModel : QuestTrainingGalleryWordModelAbstract
    {
        [SerializeField]
        public Dictionary<int, QuestTrainingGalleryWordModel.Param> QuestTrainingGalleryWord;

        /// <summary>
        /// The id argument is ignored; any id yields the same path.
        /// </summary>
        public override String GetResourcePath(int id = 0)
        {
            return "json/QuestTrainingGalleryWord";
        }
    }
}
