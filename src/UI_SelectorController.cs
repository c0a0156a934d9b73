/*
 * Builds a row of toggles from a prefab. Awake instantiates the prefab as a child and takes its
 * first child's Toggle as node 0. CreateNode, run from Start or later by the owner, clones that
 * child until selectorNodeNum nodes exist, and UpdateSelector turns on the toggle at an index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_SelectorController : MonoBehaviour
{
    public GameObject prefab;
    public int selectorNodeNum = 1;
    /// <summary>
    /// When false, Start skips CreateNode and the owner must call it.
    /// </summary>
    public bool isNodeCreateImmediately = true;

    private GameObject mSelectorInstance;

    private List<Toggle> mSelectorNodeList;

    // Use this for initialization
    void Awake()
    {
        mSelectorNodeList = new List<Toggle>();

        mSelectorInstance = this.InstantiateChild(prefab, this.gameObject);
        mSelectorNodeList.Add(mSelectorInstance.transform.GetChild(0).GetComponent<Toggle>());
    }
    void Start()
    {
        if (isNodeCreateImmediately)
        {
            CreateNode();
        }
    }

    public void CreateNode()
    {
        if (selectorNodeNum > 1)
        {
            GameObject originalObj = mSelectorInstance.transform.GetChild(0).gameObject;

            // Clones are numbered from 1, so selectorNodeNum 3 adds Selector_1 and Selector_2
            // after the original, all switched off.
            for (int i = 1; i < selectorNodeNum; i++)
            {
                GameObject nodeObject = this.InstantiateChild(originalObj, mSelectorInstance);
                nodeObject.name = string.Format("Selector_{0}", i);
                Toggle t = nodeObject.GetComponent<Toggle>();
                t.isOn = false;

                mSelectorNodeList.Add(t);
            }
            RectTransform parentTrans = mSelectorInstance.GetComponent<RectTransform>();
            parentTrans.sizeDelta = Vector2.zero;
            parentTrans.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Only switches the chosen toggle on; it does not switch the others off itself, and idx must
    /// be below the node count.
    /// </summary>
    public void UpdateSelector(int idx)
    {
        mSelectorNodeList[idx].isOn = true;
    }
}
