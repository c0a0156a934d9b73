/*
 * Lets a user list card IDs and view their images. Start shows a loading overlay until
 * ApplicationManager.I.InitApp calls back. OnClickRun parses the input and rebuilds one
 * SetCardNode clone per ID under parent.
 */
using UnityEngine;
using System.Collections.Generic;
using Soccer.Common;

public class CardCheckScene : MonoBehaviour {
	public UnityEngine.UI.InputField m_Input;
	public GameObject m_Loading;

	[SerializeField]
	private GameObject parent;
	[SerializeField]
	private GameObject prefab;

	void Start(){
		m_Loading.SetActive (true);
		Soccer.Common.ApplicationManager.I.InitApp (LoadComplete);
	}

	void LoadComplete(Soccer.Common.AjaxTopController.Top.Model.Param param){
		m_Loading.SetActive (false);
		return;
	}

	void LoadCard(List<int> selectedIds){
		// Removes earlier clones but skips prefab, which may itself live under parent.
		foreach (Transform child in parent.transform) {
			if (child == parent.transform || child == prefab.transform)
				continue;
			Destroy (child.gameObject);
		}

		// The prefab is active while cloning so the clones start active, then it is hidden again.
		prefab.SetActive (true);

		for (var i = 0; i < selectedIds.Count; i++) {
			var cloneObj = this.InstantiateChild (prefab, parent);
			var card = cloneObj.GetComponent<SetCardNode> ();
			card.SetId (selectedIds [i]);
		}
		prefab.SetActive (false);
	}

	/// <summary>
	/// Input "3,7-9" gives 3, 7, 8, 9, with line breaks removed first. A range whose start is above
	/// its end adds nothing. Any parse error returns false, so OnClickRun leaves the shown cards as
	/// they are.
	/// </summary>
	private bool GetCardIDs(string str , out List<int> ret ){
		ret = new List<int>();
		try {
			str = str.Replace("\n", string.Empty);
			str = str.Replace("\r", string.Empty);
			string[] cardIDs = str.Split(',');

			for(var i=0;i< cardIDs.Length;i++){
				if (cardIDs [i].Contains ("-")) {
					var start = cardIDs [i].Split ('-');
					int s = int.Parse (start [0]);
					int e = int.Parse (start [1]);
					for (var ii = s; ii <= e; ii++) {
						ret.Add (ii);
					}
				} else {
					int a = int.Parse (cardIDs [i]);
					ret.Add (a);
				}
			}			
		} catch (System.Exception) {
			return false;
		}
		return true;
	}

	public void OnClickRun(){
		List<int> cards;
		if(GetCardIDs(m_Input.text,out cards)){
			LoadCard (cards);
		}
	}
}
