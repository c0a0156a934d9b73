using UnityEngine;


namespace Soccer.Common
{
    /// <summary>
    /// クエストエリアデータ
    /// </summary>
    public class QuestAreaModel : QuestAreaModelAbstract
    {
    }
}
