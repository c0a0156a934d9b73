/*
 * Resets the attached Animator's AnimNo to -1 whenever OnMotionEnd is invoked.
 */
using UnityEngine;


public class UI_MsgRTChara : MonoBehaviour
{
    private void OnMotionEnd()
    {
        GetComponent<Animator>().SetInteger("AnimNo", -1);
    }
}
