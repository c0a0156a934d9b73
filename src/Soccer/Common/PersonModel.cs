/*
 * Adds an IsGK check to the person param, which is true only when Position equals 4.
 */
using UnityEngine;

namespace Soccer.Common
{
    /// <summary>
    /// AS 人物データ
    /// </summary>
    public class PersonModel : PersonModelAbstract
    {
        public new class Param : PersonModelAbstract.Param
        {
            public bool IsGK { get{ return this.Position == 4; } }
        }

        public Param result;
    }
}
