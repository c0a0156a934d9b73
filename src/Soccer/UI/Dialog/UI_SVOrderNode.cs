/*
 * Shows one order entry. Awake caches the name and description texts along with every child of
 * Types, and UpdateNode fills the texts, records the order id and turns on only the child whose
 * index equals data.Type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Soccer.Common;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// UI監督の命令ノード表示
	/// </summary>
	public class UI_SVOrderNode : MonoBehaviour
	{
		/// <summary>
		/// 命令名.
		/// </summary>
		private Text mName;

		/// <summary>
		/// 命令説明.
		/// </summary>
		private Text mDescription;

		/// <summary>
		/// 命令タイプリスト.
		/// </summary>
		private List<GameObject> mTypeList;

		/// <summary>
		/// 命令ID.
		/// </summary>
		public int OrderNo { get; private set; }

		/// <summary>
		/// 初期化.
		/// </summary>
		private void Awake()
		{
			this.mTypeList = new List<GameObject>();
			var card_transform = this.transform;
			this.mName = card_transform.FindChild("TextInstructionName").GetComponent<Text>();
			this.mDescription = card_transform.FindChild("TextInstructionDescription").GetComponent<Text>();
			var types = card_transform.FindChild("Types");
			// Enumerating a Transform yields its direct children in sibling order, so list indices
			// follow the hierarchy.
			foreach (Transform t in types)
			{
				if (t != types)
				{
					this.mTypeList.Add(t.gameObject);
				}
			}
		}

		/// <summary>
		/// ノードの表示を更新.
		/// </summary>
		/// <param name="data"></param>
		public void UpdateNode(SupervisionOrderModel.Param data)
		{
			this.mName.text = data.Name;
			this.mDescription.text = data.Description;
			this.OrderNo = data.Id;
			for (int i = 0, n = this.mTypeList.Count; i < n; ++i)
			{
				// data.Type is used as a child index; a value outside the list leaves every type
				// icon off.
				var active = i == data.Type;
				this.mTypeList[i].SetActive(active);
			}
		}
	}
}
