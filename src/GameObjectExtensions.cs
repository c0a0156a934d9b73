/*
 * Lets callers use method syntax on GameObject and Transform to reach MaterialBinder and
 * TransformTool helpers. It also changes a single axis of a Transform's local scale, local
 * position or world position. The forwarding methods pass every argument through unchanged, so
 * defaults such as doInitParentPos = true and ignoreUpperLower = false are set here.
 */
using UnityEngine;

/// <summary>
/// GameObject / Transform の拡張（MaterialBinder・TransformToolの処理を拡張メソッドとして呼ぶもの含む）
/// </summary>
public static class GameObjectExtensions
{
	public static void ResetShader(this GameObject go, string shaderName = null)
	{
		MaterialBinder.ResetShader(go, shaderName);
	}

	public static void ReplaceAllTexture(this GameObject go, Texture2D tex)
	{
		MaterialBinder.ReplaceAllTexture(go, tex);
	}

	public static void MargeMaterial(this GameObject go)
	{
		MaterialBinder.MargeMaterial(go);
	}

	// 子にする(TransformTool.SetParent)
	public static void SetParent(this GameObject parentGo, GameObject tarGo, bool doInitParentPos = true)
	{
		// parentGo becomes the parent and tarGo the child, so the receiver is the parent, not the
		// object being moved.
		TransformTool.SetParent(parentGo, tarGo, doInitParentPos);
	}

	public static Transform GetTargetTransformEquals(this Transform baseTrans, string name, bool ignoreUpperLower = false, bool isActiveOnly = false)
	{
		return TransformTool.GetTargetTransformEquals(baseTrans, name, ignoreUpperLower, isActiveOnly);
	}

	public static Transform GetTargetTransformContains(this Transform baseTrans, string name)
	{
		return TransformTool.GetTargetTransformContains(baseTrans, name);
	}

	public static void SetLayerNo(this Transform tr, int layerNo)
	{
		TransformTool.SetLayerNo(tr, layerNo);
	}

	public static void SetLocalScaleX(this Transform tr, float x)
	{
		// Vector3 is a struct, so the property value is copied, changed and assigned back;
		// tr.localScale.x = x would not compile.
		Vector3 v = tr.localScale; v.x = x; tr.localScale = v;
	}
	public static void SetLocalScaleY(this Transform tr, float y)
	{
		Vector3 v = tr.localScale; v.y = y; tr.localScale = v;
	}
	public static void SetLocalScaleZ(this Transform tr, float z)
	{
		Vector3 v = tr.localScale; v.z = z; tr.localScale = v;
	}
	public static void SetLocalPositionX(this Transform tr, float x)
	{
		Vector3 v = tr.localPosition; v.x = x; tr.localPosition = v;
	}
	public static void SetLocalPositionY(this Transform tr, float y)
	{
		Vector3 v = tr.localPosition; v.y = y; tr.localPosition = v;
	}
	public static void SetPositionX(this Transform tr, float x)
	{
		// This sets the world X; under a rotated parent the local position can change on more than
		// one axis.
		Vector3 v = tr.position; v.x = x; tr.position = v;
	}
}
