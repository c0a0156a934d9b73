/*
 * Holds the referee table as a list of entries; every id maps to one resource path.
 */
using System.Collections.Generic;
using UnityEngine;


namespace Soccer.Common
{
public class RefereesModel : RefereeModel
{
    public List<Param> referee_table;

    public override string GetResourcePath (int id = 0)
    {
        return "json/referee_table";
    }
}
}
