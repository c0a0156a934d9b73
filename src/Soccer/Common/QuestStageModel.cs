/*
 * Extends the inherited quest stage Param with a stadium model id, clear condition text and an NPC
 * helper flag, adds checks for whether a stage belongs to an event or an area, and declares the
 * stage type and clear condition codes.
 */
using System;

namespace Soccer.Common
{
    public class QuestStageModel : QuestStageModelAbstract
    {
        /// <summary>
        /// Param.Type: the kind of stage (the numbers the stage list switches on).
        /// </summary>
        public enum StageType
        {
            Match = 1,
            Training = 2,
            Story = 3,
            Boss = 4,
        }

        [Serializable]
        public new class Param : QuestStageModelAbstract.Param
        {
            /// <summary>
            /// The short field names hold the serialized data, and each property reads and writes
            /// its field directly.
            /// </summary>
            public int smi3;
            public int StadiumModelId {
                get { return smi3; }
                set { smi3 = value; }
            }

            public string cc;
            public string ClearCondition {
                get { return cc; }
                set { cc = value; }
            }

            public bool qnh;
            public bool QuestNpcHelper {
                get { return qnh; }
                set { qnh = value; }
            }

            /// <summary>
            /// A positive QuestEventId marks an event stage; 0 or below means none.
            /// </summary>
            public bool isEvent()
            {
                return 0 < QuestEventId;
            }

            /// <summary>
            /// Same rule as isEvent, applied to QuestAreaId.
            /// </summary>
            public bool isArea()
            {
                return 0 < QuestAreaId;
            }
        }

        /// <summary>
        /// This enum shares its name with the string property in Param; inside Param the
        /// unqualified name resolves to the property, so the enum must be qualified there.
        /// </summary>
        public enum ClearCondition
        {
            CLEAR_CONDITION_STORY = 0,
            /// <summary>
            /// Unnumbered members count on from 0, so MATCH_WIN is 1, MATCH_DRAW 2 and MATCH_PLAY
            /// 3, while TRAINING_PLAY jumps to 10.
            /// </summary>
            CLEAR_CONDITION_MATCH_WIN,
            CLEAR_CONDITION_MATCH_DRAW,
            CLEAR_CONDITION_MATCH_PLAY,
            CLEAR_CONDITION_TRAINING_PLAY = 10,
        }
    }
}
