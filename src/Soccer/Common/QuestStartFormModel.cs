/*
 * Captures a deck's id and tactical settings into a serializable Param: the constructor copies
 * formation, offense, defense and supervision order values out of a DeckData. Apply only defers to
 * BaseModel.
 */
using System ;
using UnityEngine ;

namespace Soccer.Common
{
    public class QuestStartFormModel : BaseModel
    {
        [SerializeField]
        public Param result;
        
        /// <summary>
        /// Adds nothing to BaseModel.Apply.
        /// </summary>
        public override void Apply ()
        {
            base.Apply ();
        }

        /// <summary>
        /// Declaring only this constructor removes the parameterless one, so new Param() does not
        /// compile; nowDeck must not be null or the first field read throws.
        /// </summary>
        [Serializable]
        public new class Param : BaseParam
        {
            public long userDeckId;
            public int formationId;
            /// <summary>
            /// The field name is also its serialized key under Unity serialization, so renaming it,
            /// spelling included, changes the key.
            /// </summary>
            public int offenseDeffense;
            public int offenseLR;
            public int offenseStyle;
            public int defenseStyle;
            public int defenseLine;
            public int supervisionOrder1;
            public int supervisionRate1;
            public int supervisionTime1;
            public int supervisionOrder2;
            public int supervisionRate2;
            public int supervisionTime2;
            public int supervisionOrder3;
            public int supervisionRate3;
            public int supervisionTime3;

            /// <summary>
            /// デッキ情報取得
            /// </summary>
            public Param (long currentUserDeckId, Soccer.UIScene.DeckData nowDeck)
            {
                // 現在のデッキid
                userDeckId = currentUserDeckId;

                // 現在のデッキ情報を取得
                supervisionOrder1 = nowDeck.supervisionOrder1;
                offenseStyle = nowDeck.offenseStyle;
                supervisionOrder2 = nowDeck.supervisionOrder2;
                supervisionOrder3 = nowDeck.supervisionOrder3;
                formationId = nowDeck.formationId;
                offenseDeffense = nowDeck.offenseDeffense;
                offenseLR = nowDeck.offenseLR;
                defenseStyle = nowDeck.defenseStyle;
                // supervisionRate1-3 and supervisionTime1-3 are not assigned here, so after
                // construction they hold 0.
                defenseLine = nowDeck.defenseLine;
            }
        }
    }
}
