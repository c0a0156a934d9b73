/*
 * Adds only a serialized GameObject field to the helpers inherited from RC_Check.
 */
using System;
using Soccer.Common;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>カード(リッチ絵仕様)確認用.</summary>
public class RC_CardCheck : RC_Check
{
    [SerializeField]
    private GameObject storeGo;
}
