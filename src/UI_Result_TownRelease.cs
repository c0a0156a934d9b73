/*
 * Shows a pop-up that lists town buildings, one UI_Result_TownReleaseNode row each with a building
 * icon and a message. Awake stores the panel's scale, then collapses and deactivates it. When a
 * caller later shows the panel, OnEnable grows it back and then passes onOpen to Action.CallOnce,
 * and CloseDialog shrinks and deactivates it. The two Init overloads take different data types but
 * build the same rows, and both scroll to the top afterwards when a ScrollRect is assigned.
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

public class UI_Result_TownRelease : MonoBehaviour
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
    this.nodePreafab.SetActive(false);
    this.BaseScale = this.transform.localScale;
    this.transform.localScale = Vector3.zero;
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

  /// <summary>
  /// Rows are appended in list order with no filtering, so a second call adds to the rows already
  /// there.
  /// </summary>
  public void Init(List<FacilityOpenData> datas)
  {
    foreach (FacilityOpenData current in datas)
    {
      GameObject node = UnityEngine.Object.Instantiate<GameObject>(this.nodePreafab);
      node.SetActive(true);
      this.nodeParent.SetChild(node, false);
      node.transform.localScale = Vector3.one;
      node.GetComponent<UI_Result_TownReleaseNode>().SetData(Soccer.Common.AssetBundleManager.Icon.Town.BuildingIcon(current.facilityId, false), current.message);
    }
    if (this.mScroll != null)
      this.ResetPos();
  }

  public void Init(List<TownBuildableLevelUpModel.Param> datas)
  {
    foreach (TownBuildableLevelUpModel.Param current in datas)
    {
      GameObject node = UnityEngine.Object.Instantiate<GameObject>(this.nodePreafab);
      node.SetActive(true);
      this.nodeParent.SetChild(node, false);
      node.transform.localScale = Vector3.one;
      node.GetComponent<UI_Result_TownReleaseNode>().SetData(Soccer.Common.AssetBundleManager.Icon.Town.BuildingIcon(current.BuildingId, false), current.Text);
    }
    if (this.mScroll != null)
      this.ResetPos();
  }

  private void ResetPos()
  {
    this.StartCoroutine(this.coResetPos());
  }

  /// <summary>
  /// Two frames pass before scrolling so the new rows are laid out first, and 1 is the top.
  /// </summary>
  private IEnumerator coResetPos()
  {
    yield return null;
    yield return null;
    this.mScroll.verticalNormalizedPosition = 1f;
  }
}
