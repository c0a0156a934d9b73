/*
 * Builds a row of gauge cells for one parameter and previews a target level across them.
 */
using UnityEngine;
using System.Collections.Generic;

using Soccer.UIScene;
using Soccer.Common;

namespace Soccer.UI.Dialog{
	public class UI_TrainingLevelController : MonoBehaviour {
	#region Private Field
        [SerializeField] private GameObject[] mGaugePrefab;
		private readonly List<UI_TrainingGuage> mGaugeList = new List<UI_TrainingGuage>();
		private int paramId;
		#endregion

	#region Event
		public System.Action<int> onGaugeTouch;

		#endregion

		void Awake () {}

		/// <summary>
		/// Makes max_gauge new cells from the prefab at index paramId; skill_open_level_list needs
		/// at least max_gauge entries.
		/// </summary>
		public void Init(int paramId, int current_training_level, int max_gauge, List<int> skill_open_level_list){
            this.paramId = paramId;


			foreach(Transform child in this.transform){
                if(child == transform)
                {
                    continue;
                }
				// Destroy takes effect at frame end, but mGaugeList is cleared, so only new cells
				// get updates.
				MonoBehaviour.Destroy(child.gameObject);
			}

			mGaugeList.Clear();
			for(int i =0; i < max_gauge;i++){
				GameObject gauge = MonoBehaviourExtensions.InstantiateChild(this, mGaugePrefab[paramId], this.gameObject);
                gauge.SetActive(true);
				gauge.name = string.Format("Gauge_{0}",i);
				mGaugeList.Add(gauge.GetComponent<UI_TrainingGuage>());
				mGaugeList[i].Init(i, i< current_training_level, skill_open_level_list[i]);
				// Copies the handler at creation, so onGaugeTouch must be set before Init for
				// cells to report.
				mGaugeList[i].onTouch = onGaugeTouch;
			}
		}

		/// <summary>
		/// With level 3, cells 0 to 2 show the adding overlay unless already filled.
		/// </summary>
		public void UpdateGauge(int new_training_level){
			for(int i=0,i_max=mGaugeList.Count;i<i_max;i++){
				mGaugeList[i].ChangeAddingGauge(i < new_training_level);
			}
		}
	}
}
