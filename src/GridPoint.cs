/*
 * Grid cell with a lettered column and a numbered row.
 */
using UnityEngine;

[System.Serializable]
public struct GridPoint
{
    public int x;
    public int z;
    public int ix;
    public int iz;

    public override string ToString()
    {
        string[] c = {"A","B","C","D","E" };
        // x must be 0 to 4; "(" + ix + iz joins the digits as strings, e.g. x=2, z=0, ix=1, iz=3
        // gives "C1(13)".
        return c[x] + (z + 1).ToString() + "(" + ix + iz + ")";
    }
}
