/*
 * ScenarioSettings gathers all scenario setting records into a serialized list and returns
 * json/ScenarioSetting as its resource path whatever id is passed. ScenarioSettingModel adds
 * nothing to its base.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Soccer.Common{
[System.Serializable]
    public class ScenarioSettingModel : ScenarioSettingModelAbstract {
    }

[System.Serializable]
    public class ScenarioSettings : ScenarioSettingModelAbstract {
       [SerializeField]
        // シナリオ設定・テーブル
        public List<Param> ScenarioSetting;

        public override string GetResourcePath(int id = 0)
        {
            return "json/ScenarioSetting";
        }
        }
    
}
