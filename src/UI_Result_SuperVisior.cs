/*
 * Shows a pop-up that lists one row for each SupervisionOrderModel.Param it is given, and each row
 * shows that entry's Name through UI_Result_SuperVisiorNode. Awake stores the panel's scale and
 * collapses it. When a caller later activates the panel, OnEnable grows it back and then passes
 * onOpen to Action.CallOnce. CloseDialog shrinks the panel and deactivates it.
 */
using Soccer.Common;
using Soccer.Common.Util;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_SuperVisior : MonoBehaviour
{
  [SerializeField]
  private GameObject nodePreafab;
  [SerializeField]
  private GameObject nodeParent;
  [SerializeField]
  private ScrollRect mScroll;
  public System.Action onOpen;
  private Vector3 BaseScale;

  private void Awake()
  {
    // The template stays inactive, and each clone is switched on after it is made.
    this.nodePreafab.SetActive(false);
    this.BaseScale = this.transform.localScale;
    this.transform.localScale = Vector3.zero;
    // Deactivating here keeps OnEnable from running now, so the grow tween waits until a caller
    // first shows the panel.
    this.gameObject.SetActive(false);
  }

  private void OnEnable()
  {
    this.transform.DOScale(this.BaseScale, 0.2f).OnComplete(() => Soccer.Common.Util.Action.CallOnce(ref this.onOpen));
  }

  public void CloseDialog()
  {
    this.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => this.gameObject.SetActive(false));
  }

  public void Init(List<int> ids, List<SupervisionOrderModel.Param> datas)
  {
    // Rows follow the order of ids. An id with no matching Id in datas is skipped, a repeated id
    // adds its row again, and existing rows are never cleared.
    for (int index = 0; index < ids.Count; ++index)
    {
      int id = ids[index];

      SupervisionOrderModel.Param param = datas.Find(p => p.Id == id);
      if (param != null)
      {
        GameObject node = UnityEngine.Object.Instantiate<GameObject>(this.nodePreafab);
        node.SetActive(true);
        this.nodeParent.SetChild(node, false);
        node.transform.localScale = Vector3.one;
        node.GetComponent<UI_Result_SuperVisiorNode>().SetData(param.Name);
      }
    }
    if (this.mScroll != null)
      this.ResetPos();
  }

  public void Init(List<SupervisionOrderModel.Param> datas)
  {
    for (int index = 0; index < datas.Count; ++index)
    {
      GameObject node = UnityEngine.Object.Instantiate<GameObject>(this.nodePreafab);
      node.SetActive(true);
      this.nodeParent.SetChild(node, false);
      node.transform.localScale = Vector3.one;
      node.GetComponent<UI_Result_SuperVisiorNode>().SetData(datas[index].Name);
    }
    if (this.mScroll != null)
      this.ResetPos();
  }

  private void ResetPos()
  {
    this.StartCoroutine(this.coResetPos());
  }

  private IEnumerator coResetPos()
  {
    // Waiting two frames lets the new rows be laid out first, and 1 is the top of a vertical
    // ScrollRect.
    yield return null;
    yield return null;
    this.mScroll.verticalNormalizedPosition = 1f;
  }
}
