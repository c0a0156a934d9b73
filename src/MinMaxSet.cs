/*
 * Holds a serializable float range and returns a random value between Min and Max through Unity's
 * Random.Range.
 */
using System;
using System.Linq;
using UnityEngine;
[Serializable]
public class MinMaxSet
{
    [SerializeField]
    public float Min;
    [SerializeField]
    public float Max;


    public MinMaxSet(float min, float max)
    {
        this.Min = min;
        this.Max = max;
    }


    public float GetRandom()
    {
        return UnityEngine.Random.Range(this.Min, this.Max);
    }
}
