/*
 * Adds only a serialized GameObject field to the helpers inherited from RC_Check.
 */
using Soccer.Common;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>カード(社員絵仕様)確認用.</summary>
public class RC_CardPersonCheck : RC_Check
{
    [SerializeField]
    private GameObject storeGo;
}
