/*
 * Holds a remaining-use count and mirrors every change into an ImageNum display. SetLimit seeds
 * it, UseLimit spends one and reports whether any remain, and SetUnitText labels the unit when a
 * text is assigned.
 */
using Soccer.Common;
using UnityEngine.UI;


namespace Training
{
   public class LimitCounter : UnityEngine.MonoBehaviour
    {
        [UnityEngine.SerializeField]
        Training.UI.ImageNum valueNumber;

        [UnityEngine.SerializeField]
       UnityEngine.UI.Text unitText;

        [UnityEngine.SerializeField]
        int m_valueCount;
        int valueCount
        {
            get { return m_valueCount; }
            set {
                m_valueCount = value;
                valueNumber.value = m_valueCount;
            }
        }



        public void SetLimit(int value) 
        {
            valueCount = value;
        }

        /// <summary>
        /// Decrements before testing, so with a limit of 1 the first call leaves 0 and returns
        /// false; further calls keep going below zero.
        /// </summary>
        public bool UseLimit() {
            valueCount--;
            return valueCount > 0;
        }

        public int RemainingLimits { get { return valueCount; } }

        public void SetUnitText(string text) {
            if (unitText != null) {
                unitText.text = text;
            }
        }
    }
}
