/*
 * Tracks how many balls remain and mirrors every change to an image-based number display through
 * the private setter.
 */
using UnityEngine;
using Soccer;

namespace Training
{
    public class BallCounter : MonoBehaviour
    {

        [SerializeField]
        private UI.ImageNum ballNumber;

        private int m_ballCount;

        private int ballCount
        {
            get
            {
                return m_ballCount;
            }
            set
            {
                m_ballCount = value;
                ballNumber.value = m_ballCount;
            }
        }

        public void SetBalls(int balls)
        {
            ballCount = balls;
        }

        /// <summary>
        /// Spends one ball and reports whether any remain; after SetBalls(3), successive calls
        /// return true, true, then false at zero.
        /// </summary>
        public bool UseBall()
        {
            ballCount--;
            return ballCount > 0 ? true : false;
        }

        public int RemainingBalls
        {
            get
            {
                return ballCount;
            }
        }
    }
}
