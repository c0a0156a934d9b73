/*
 * Player model whose serializable Param adds no fields; result holds a single record.
 */
using System;

namespace Soccer.Common
{
    [Serializable]

    /// <summary>
    /// All Star試合　選手情報モデル
    /// </summary>

    public class UserBaseballPlayerModel : UserBaseballPlayerModelAbstract
    {
        public Param result;
        [Serializable]
        public new class Param : UserBaseballPlayerModelAbstract.Param
        {

        }
    }
}
