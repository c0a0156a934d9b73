/*
 * Collects candidate positions from selected children and hands out one at random. Init must run
 * before any getter and takes each listed child index in turn. A child with its own children
 * contributes all of their world positions, and a childless one contributes its own.
 */
using System;
using UnityEngine;

public class TrainingPosSet : MonoBehaviour
{

    private Vector3[] mPosSet;


    // Use this for initialization
    public void Init(int[] use_set_idx)
    {
        int size = 0;
        foreach (int idx in use_set_idx)
        {
            Transform tmp = transform.GetChild(idx);
            if (tmp.childCount > 0)
            {
                size += tmp.childCount;
            }
            else
            {
                size++;
            }
        }

        // If nothing was collected, e.g. an empty index list, the object's own position is the
        // only candidate, so random picks never face an empty array.
        if (size > 0)
        {
            mPosSet = new Vector3[size];

            int i = 0;
            foreach (int idx in use_set_idx)
            {
                Transform tmp = transform.GetChild(idx);
                if (tmp.childCount > 0)
                {
                    for (int j = 0; j < tmp.childCount; j++)
                    {
                        mPosSet[i] = tmp.GetChild(j).position;
                        i++;
                    }
                }
                else
                {
                    mPosSet[i] = tmp.position;
                    i++;
                }
            }
        }
        else
        {
            mPosSet = new Vector3[1];
            mPosSet[0] = transform.position;
        }
    }

    public int GetRandomPositionIdx()
    {
        return UnityEngine.Random.Range(0, mPosSet.Length);
    }

    public Vector3 GetPosition(int idx)
    {
        return mPosSet[idx];
    }

    public Vector3 GetRandomPosition()
    {
        int idx = GetRandomPositionIdx();
        return GetPosition(idx);
    }

}
