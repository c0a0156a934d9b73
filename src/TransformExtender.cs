/// <summary>
/// 拡張：　各種処理.
/// </summary>
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// 拡張：　トランスフォーム
/// </summary>
internal static class TransformExtender
{
  /// <summary>
  /// 子供にセット
  /// </summary>
  public static void SetChild(this GameObject go, GameObject childGo, bool doSetParentTransform = false)
  {
    // Hands the call to the Transform overload below.
    SetChild(go.transform, childGo.transform, doSetParentTransform);
  }

  public static void SetChild(this Transform tr, Transform childTr, bool doSetParentTransform = false)
  {
    // Unity keeps the child's world pose when it reparents this way. The flag below then snaps the
    // child onto the parent's world position and rotation, and leaves scale alone.
    childTr.SetParent(tr);

    if (doSetParentTransform)
    {
      childTr.position = tr.position;
      childTr.rotation = tr.rotation;
    }
  }

  /// <summary>
  /// 子供をActive(再帰呼出なし)
  /// </summary>
  public static void SetAllChildActive(this GameObject go, bool active = true)
  {
    // Affects direct children only; go itself and deeper descendants keep their state.
    if (0 < go.transform.childCount)
    {
      int max = go.transform.childCount;
      for (int cnt = 0; cnt < max; ++cnt)
      {
        go.transform.GetChild(cnt).gameObject.SetActive(active);
      }
    }
  }

  /// <summary>
  /// 名前が一致するTransform取得(引数のTransform以下の子供を探す;name = 完全一致)
  /// </summary>
  public static Transform GetTargetTransformEq(this Transform baseTrans, string name, bool ignoreUpperLower = false, bool isActiveOnly = false)
  {
    string tarName = name;
    string name2 = string.Empty;

    //── 大文字/小文字を無視 →比較する文字列を全て小文字にする
    if (ignoreUpperLower)
      tarName = tarName.ToLower();

    Transform check = null;
    // Searches depth-first. Each child is tested, then its whole subtree, then the next sibling,
    // so the first match in that order wins. baseTrans itself is never tested.
    foreach (Transform tr in baseTrans)
    {
      // Checks activeSelf, and the subtree of a skipped child is not searched either.
      if (isActiveOnly && !tr.gameObject.activeSelf)
        continue;

      name2 = tr.name;

      //── 大文字/小文字を無視 →比較する文字列を全て小文字にする
      if (ignoreUpperLower)
        name2 = name2.ToLower();

      if (name2.Equals(tarName))
        return tr;

      if (0 < tr.childCount)
      {
        // Deeper levels are searched by TransformTool.GetTargetTransformEquals with the name
        // before lowering; that method applies the same case and activity rules.
        check = TransformTool.GetTargetTransformEquals(tr, name, ignoreUpperLower, isActiveOnly);
        if (check != null)
          return check;
      }
    }

    return null;
  }

  /// <summary>
  /// 名前が一致するTransform取得(引数のTransform以下の子供を探す;name = 完全一致)
  /// </summary>
  public static void GetTargetTransformsEq(this Transform baseTrans, ref List<Transform> outList, string name, bool ignoreUpperLower = false, bool isActiveOnly = false)
  {
    string tarName = name;
    string name2 = string.Empty;

    //── 大文字/小文字を無視 →比較する文字列を全て小文字にする
    if (ignoreUpperLower)
      tarName = tarName.ToLower();


    // Appends matches without clearing outList, which must be non-null. A parent is added before
    // any of its descendants that also match.
    for (int cnt = 0; cnt < baseTrans.childCount; ++cnt)
    {
      if (isActiveOnly && !baseTrans.GetChild(cnt).gameObject.activeSelf)
        continue;

      name2 = baseTrans.GetChild(cnt).name;

      //── 大文字/小文字を無視 →比較する文字列を全て小文字にする
      if (ignoreUpperLower)
        name2 = name2.ToLower();

      if (name2.Equals(tarName))
        outList.Add(baseTrans.GetChild(cnt));

      if (0 < baseTrans.GetChild(cnt).childCount)
      {
        GetTargetTransformsEq(baseTrans.GetChild(cnt), ref outList, name, ignoreUpperLower, isActiveOnly);
      }
    }

  }
}
