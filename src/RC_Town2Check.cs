/*
 * Empty tester screen that only exposes a serialized store object.
 */
using UnityEngine;

public class RC_Town2Check : RC_Check
{
    [SerializeField]
    private GameObject storeGo;
}
