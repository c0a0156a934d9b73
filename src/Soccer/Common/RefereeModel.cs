/*
 * Extends the abstract referee model with a parameter class that turns the inherited FoulPoint and
 * OffsideRate values into int arrays on demand.
 */
using UnityEngine;


namespace Soccer.Common
{
public class RefereeModel : RefereeModelAbstract
{

    [System.Serializable]
    public new class Param : RefereeModelAbstract.Param
    {
        private int[] foulPointArray;
        private int[] offsideRateArray;

        public int[] FoulPointArray
        {
            get
            {
                // The conversion runs only on the first read; later reads return the cached array,
                // so a FoulPoint change after that is not reflected.
                if (foulPointArray == null)
                {
                    foulPointArray = ConvertToIntList( FoulPoint );
                }

                return foulPointArray;
            }
        }
        public int[] OffsideRateArray
        {
            get
            {
                if ( offsideRateArray == null )
                {
                    offsideRateArray = ConvertToIntList( OffsideRate );
                }
                return offsideRateArray;
            }
        }
    }

    public Param result;
}
}
