/*
 * Groups several training-related parameters into one serializable result: the training, its set,
 * the camera and gallery places, the gallery word and its word patterns.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Soccer.Common
{
    public class GameTrainingInfoModel : BaseModel
    {
        [System.Serializable]
        public class Param : BaseParam
        {
            [SerializeField]
            public QuestTrainingModelAbstract.Param questTraining;
            [SerializeField]
            public QuestTrainingSetModelAbstract.Param questTrainingSet;
            [SerializeField]
            public QuestTrainingCameraPlaceModel.Param questTrainingCameraPlace;
            [SerializeField]
            public QuestTrainingGalleryPlaceModel.Param questTrainingGalleryPlace;
            [SerializeField]
            public QuestTrainingGalleryWordModel.Param questTrainingGalleryWord;
            /// <summary>
            /// Keyed by int, and unlike the single params above it carries several patterns at
            /// once.
            /// </summary>
            [SerializeField]
            public Dictionary<int, QuestTrainingGalleryWordPatternModel.Param> questTrainingGalleryWordPatterns;
        }

        public Param result;
    }
}
