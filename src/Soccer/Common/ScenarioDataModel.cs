/*
 * ScenarioDataAll holds every scenario record in one list and returns json/ScenarioData as its
 * resource path, ignoring the id argument.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common{
    public class ScenarioDataModel : ScenarioDataModelAbstract {
    }

    public class ScenarioDataAll : ScenarioDataModelAbstract {
    // 全シナリオ
    public List<Param> ScenarioData;

    public override string GetResourcePath(int id = 0)
    {
        return "json/ScenarioData";
    }
    }

}
