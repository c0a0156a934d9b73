/*
 * Displays trophy models under a rotating parent. SetTrophy loads and spawns a single model.
 * AppendAssetBundleTrophies loads several in one batch and keeps each instance keyed by its bundle
 * path. ShowTrophy then enables only the instance for the requested id and restarts a continuous
 * spin from the saved starting rotation.
 */
using System.Collections.Generic;
using System.IO;

using Soccer.Common;

using Soccer.UI.Dialog;

using DG.Tweening;

using UnityEngine;
using UnityEngine.Events;

public class UI_TrophyRender : MonoBehaviour
{
	[SerializeField]
	private GameObject m_TrophyRotate;

	[SerializeField]
	private GameObject m_TrophyParent;

	private Quaternion defaultRot;

	/// <summary>
	/// Spawned paths in load order, used by ShowTrophy to walk objDict.
	/// </summary>
	private readonly List<string> pathList = new List<string>();

	private readonly Dictionary<string, GameObject> objDict = new Dictionary<string, GameObject>();

	private void Awake()
	{
		this.defaultRot = this.m_TrophyRotate.transform.rotation;
	}

	public void SetTrophy(int trophyImageID)
	{
		string path = AssetBundleManager.Trophy.Modle(trophyImageID);
		Singleton<AssetBundleManager>.I.LoadAsset(path, Path.GetFileName(path), delegate(UnityEngine.Object loaded)
		{
			// Unity's destroyed-object check: the load may finish after this component is gone,
			// and then nothing is spawned.
			if (this != null)
			{
				GameObject trophyGo = this.InstantiateChild((GameObject)loaded, this.m_TrophyParent);
				// Only the root and its direct children get the layer here; deeper descendants
				// keep their own layer.
				trophyGo.layer = LayerMask.NameToLayer("Any1");
				foreach (Transform child in trophyGo.transform)
				{
					child.gameObject.layer = LayerMask.NameToLayer("Any1");
				}
				Renderer[] renderers = trophyGo.GetComponentsInChildren<Renderer>();
				foreach (Renderer renderer in renderers)
				{
					// Each material's shader is replaced by the one Shader.Find returns for the
					// same name.
					renderer.material.shader = Shader.Find(renderer.material.shader.name);
				}
				// One full turn about the world Y axis every 3 seconds, looping forever.
				this.m_TrophyRotate.transform.DORotate(Vector3.up * 360f, 3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
			}
		}, "prefab");
	}

	public void AppendAssetBundleTrophies(List<int> trophyImageIDs)
	{
		List<BundleInfoModel.Param> infos = new List<BundleInfoModel.Param>();
		for (int i = 0; i < trophyImageIDs.Count; i++)
		{
			infos.Add(Singleton<AssetBundleManager>.I.GetBundleInfo(AssetBundleManager.Trophy.Modle(trophyImageIDs[i])));
		}
		Singleton<AssetBundleManager>.I.LoadCollectAppend(infos, delegate(BundlePointers ptrs)
		{
			// The same destroyed-component guard as in SetTrophy.
			if (this == null)
			{
				return;
			}
			for (int j = 0; j < infos.Count; j++)
			{
				// Paths already spawned are skipped, so an id repeated in one list or across calls
				// creates only one instance.
				if (!this.objDict.ContainsKey(infos[j].Path))
				{
					GameObject trophyGo = this.InstantiateChild(ptrs.results[infos[j].Path].LoadOne<GameObject>(), this.m_TrophyParent);
					// Unlike SetTrophy, every descendant gets the layer, including inactive ones.
					foreach (Transform child in trophyGo.GetComponentsInChildren<Transform>(true))
					{
						child.gameObject.layer = LayerMask.NameToLayer("Any1");
					}
					Renderer[] renderers = trophyGo.GetComponentsInChildren<Renderer>();
					foreach (Renderer renderer in renderers)
					{
						renderer.material.shader = Shader.Find(renderer.material.shader.name);
					}
					this.pathList.Add(infos[j].Path);
					this.objDict.Add(infos[j].Path, trophyGo);
				}
			}
		}, false);
	}

	public void ShowTrophy(int trophyImageID)
	{
		for (int i = 0; i < this.pathList.Count; i++)
		{
			// Only the instance whose path matches the id is enabled; if that id has not loaded
			// yet, every instance is hidden.
			this.objDict[this.pathList[i]].SetActive(this.pathList[i] == AssetBundleManager.Trophy.Modle(trophyImageID));
		}
		// Kills tweens targeted at this component, which the SetTarget below makes the previous
		// ShowTrophy spin, so spins do not stack.
		DOTween.Kill(this, false);
		this.m_TrophyRotate.transform.rotation = this.defaultRot;
		this.m_TrophyRotate.transform.DORotate(Vector3.up * 360f, 3f, RotateMode.WorldAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart).SetTarget(this);
	}
}
