/*
 * Picks a display word for a training gallery pattern: GetRandomWord draws an index below Num, and
 * GetWord maps it to one of ten inherited string fields, p and then p0 to p8. A collection model
 * keeps pattern Params in a dictionary keyed by int and names their json resource.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    public class QuestTrainingGalleryWordPatternModel : QuestTrainingGalleryWordPatternModelAbstract
    {
        [Serializable]
        public new class Param : QuestTrainingGalleryWordPatternModelAbstract.Param
        {
            /// <summary>
            /// The int overload of Random.Range excludes its max, so Num 3 yields 0, 1 or 2, that
            /// is p, p0 or p1; a Num of 1 or less always yields 0 and so p.
            /// </summary>
            public String GetRandomWord() {
                return GetWord(UnityEngine.Random.Range(0, Num));
            }

            public String GetWord(int index)
            {
                String word = string.Empty;
                // Index 0 maps to p and index n to p(n-1), e.g. 4 gives p3; any index outside 0 to
                // 9 falls through and returns the empty string, as can happen when Num exceeds 10.
                switch (index)
                {
                    case 0:
                        word = p;
                        break;
                    case 1:
                        word = p0;
                        break;
                    case 2:
                        word = p1;
                        break;
                    case 3:
                        word = p2;
                        break;
                    case 4:
                        word = p3;
                        break;
                    case 5:
                        word = p4;
                        break;
                    case 6:
                        word = p5;
                        break;
                    case 7:
                        word = p6;
                        break;
                    case 8:
                        word = p7;
                        break;
                    case 9:
                        word = p8;
                        break;
                }
                return word;
            }
        }

        public Param result;
    }

    [Serializable]
    public class QuestTrainingGalleryWordPatternsModel : QuestTrainingGalleryWordPatternModelAbstract
    {
        [SerializeField]
        public Dictionary<int, QuestTrainingGalleryWordPatternModel.Param> QuestTrainingGalleryWordPattern;

        /// <summary>
        /// The id argument is ignored; any id yields the same path.
        /// </summary>
        public override String GetResourcePath(int id = 0)
        {
            return "json/QuestTrainingGalleryWordPattern";
        }
    }
}
