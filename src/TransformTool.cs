/*
 * Static helpers over Transform hierarchies. They set a layer recursively and search below a base
 * transform by name, either by exact match (optionally case-insensitive and limited to active
 * objects) or by substring. They also reparent with an option to snap the child onto the parent's
 * pose. Each search tests the children of the base, never the base itself.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// マトリクス操作クラス.
/// </summary>
class TransformTool {
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public TransformTool ()
	{
	}

  /// <summary>
  /// 階層化対応レイヤーNo設定.
  /// </summary>
  /// <param name="rootTr">基準Transform</param>
  public static void SetLayerNo(Transform rootTr, int layerNo)
  {
    // The root and every descendant get the layer, whether active or not. Each child is set here
    // and then again as the root of its own recursive call.
    rootTr.gameObject.layer = layerNo;

    for (int max = rootTr.childCount, cnt = 0; cnt < max; ++cnt)
    {
      var t = rootTr.GetChild(cnt);
      t.gameObject.layer = layerNo;

      if (0 < t.childCount)
      {
        SetLayerNo(t, layerNo);
      }
    }
  }

	/// <summary>
	/// 名前が一致するTransform取得(引数のTransform以下の子供を探す;name = 完全一致)
	/// </summary>
	public static void GetTargetTransformsEquals(List<Transform> outTransform, Transform baseTrans, string name, bool ignoreUpperLower = false, bool isActiveOnly = false)
	{
		string tarName 	= name;
		string name2   	= string.Empty;
		
		//── 大文字/小文字を無視 →比較する文字列を全て小文字にする
		if(ignoreUpperLower)
			tarName = tarName.ToLower();
		
		// Appends all matches in depth-first order without clearing outTransform, which must be
		// non-null.
		foreach(Transform tr in baseTrans)
		{
			// A child that is inactive by activeSelf is skipped together with its subtree.
			if (isActiveOnly && !tr.gameObject.activeSelf)
				continue;

			name2 = tr.name;
			
			//── 大文字/小文字を無視 →比較する文字列を全て小文字にする
			if(ignoreUpperLower)
				name2		= name2.ToLower();
			
			if(name2.Equals(tarName))
				outTransform.Add(tr);
					
			if(0 < tr.childCount)
			{
				GetTargetTransformsEquals(outTransform, tr, name, ignoreUpperLower, isActiveOnly);
			}
		}
		
	}
	
	/// <summary>
	/// 名前が一致するTransform取得(引数のTransform以下の子供を探す;name = 完全一致)
	/// </summary>
	public static Transform GetTargetTransformEquals(Transform baseTrans, string name, bool ignoreUpperLower = false, bool isActiveOnly = false)
	{
		string tarName 	= name;
		string name2   	= string.Empty;
		
		//── 大文字/小文字を無視 →比較する文字列を全て小文字にする
    if (ignoreUpperLower)
			tarName = tarName.ToLower();

    Transform check = null;
    // Returns the first match in depth-first order: a child, then its subtree, then the next
    // sibling.
    for (int cnt = 0; cnt < baseTrans.childCount; ++cnt)
		{
      Transform tr = baseTrans.GetChild(cnt);

      if (isActiveOnly && !tr.gameObject.activeSelf)
				continue;
			
			name2 = tr.name;

			//── 大文字/小文字を無視 →比較する文字列を全て小文字にする
      if(ignoreUpperLower)
				name2 = name2.ToLower();
							
			if(name2.Equals(tarName))
				return tr;
					
			if(0 < tr.childCount)
			{
				check = GetTargetTransformEquals(tr, name, ignoreUpperLower, isActiveOnly);
				if(check != null)
					return check;
			}
		}

		return null;
	}
	
	/// <summary>
	/// Findで名前が比較される.
	/// </summary>
	/// <param name="name">対象の名前(部分一致)</param>
	/// <returns>見つかった際のTransform情報</returns>
	public static Transform GetTargetTransformContains(Transform baseTrans, string name)
	{
		Transform check = null;
		foreach(Transform tr in baseTrans)
		{
			// Case-sensitive substring test with no activity filter: "Arm" finds "LeftArm" but not
			// "leftarm".
			if(tr.name.Contains(name))
				return tr;
			
			if(0 < tr.childCount)
			{
				check = GetTargetTransformContains(tr, name);
				if(check != null)
					return check;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// 親にセット.
	/// </summary>
	public static void SetParent(GameObject parentGo, GameObject tarGo, bool doInitParentPos = true)
	{
		SetParent(parentGo.transform, tarGo.transform, doInitParentPos);
	}
	
	public static void SetParent(Transform parentTr, Transform tarTr, bool doInitParentPos = true)
	{
		// By default the target keeps its world pose. When doInitParentPos is set, which is the
		// default here unlike TransformExtender.SetChild, the target then takes the parent's world
		// position and rotation.
		tarTr.SetParent(parentTr);
		
		if(doInitParentPos)
		{
			tarTr.position = parentTr.position;
			tarTr.rotation = parentTr.rotation;
		}
	}
};
