/*
 * Shows a pop-up of earned technique points, with one UI_Result_TechnicNode row for each requested
 * ClearEvaluationData and rows alternating between two prefabs. Awake and CloseDialog deactivate
 * the parent object rather than this one, so the parent is what callers activate to show the
 * pop-up.
 */
using Soccer.Common;
using Soccer.UI.Dialog;
using Soccer.UIScene;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_Technics : MonoBehaviour
{
  [SerializeField]
  private GameObject nodePreafabOdd;
  [SerializeField]
  private GameObject nodePreafabEven;
  [SerializeField]
  private GameObject nodeParent;
  private Vector3 BaseScale;

  private void Awake()
  {
    this.nodePreafabEven.SetActive(false);
    this.nodePreafabOdd.SetActive(false);
    this.BaseScale = this.transform.localScale;
    this.transform.localScale = Vector3.zero;
    this.transform.parent.gameObject.SetActive(false);
  }

  private void OnEnable()
  {
    this.transform.DOScale(this.BaseScale, 0.2f);
  }

  public void CloseDialog()
  {
    this.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => this.transform.parent.gameObject.SetActive(false));
  }

  public void OnClickInfo()
  {
    UI_WebViewDialog.ShowWebview("news/show", null);
  }

  public void Init(List<int> ids, List<ClearEvaluationData> datas)
  {
    for (int index = 0; index < ids.Count; ++index)
    {
      int id = ids[index];

      // Entries are matched on ClearEvaluationData.index, and an id with no match is skipped.
      ClearEvaluationData clearEvaluationData = datas.Find(p => p.index == id);
      if (clearEvaluationData != null)
      {
        // Index 0 uses the even prefab. Parity follows positions in ids, not rows created, so a
        // skipped id can leave two neighbouring rows from the same prefab.
        GameObject node = index % 2 != 0 ? UnityEngine.Object.Instantiate<GameObject>(this.nodePreafabOdd) : UnityEngine.Object.Instantiate<GameObject>(this.nodePreafabEven);
        node.SetActive(true);
        this.nodeParent.SetChild(node, false);
        node.transform.localScale = Vector3.one;
        node.GetComponent<UI_Result_TechnicNode>().SetData(clearEvaluationData.title, clearEvaluationData.point);
      }
    }
  }
}
