/*
 * A serializable model whose training-set Param values are keyed by int. It always loads from the
 * fixed path json/QuestTrainingSet, whatever id is passed.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace Soccer.Common
{
	[Serializable]
	public class QuestTrainingSetsModel : QuestTrainingSetModelAbstract
	{
		[SerializeField]
		public Dictionary<int,Param> QuestTrainingSet;
		
		public override string GetResourcePath (int id = 0) {
			return "json/QuestTrainingSet";
		}
	}
}
