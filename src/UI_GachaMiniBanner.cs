/*
 * Cycles through mini banners for a gacha cabinet, one at a time, and reports the tapped banner's
 * cabinet id. SetData builds one clone per entry, and Update rotates them on a UI-time timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Soccer.Common;
using Soccer.Common.Util;


public class UI_GachaMiniBanner : MonoBehaviour
{
    [SerializeField]
    GameObject m_NodeParent;

    [SerializeField]
    GameObject m_NodePrefab;

    public System.Action<int> onClickBanner;
    readonly List<GameObject> m_Banners = new List<GameObject>();

    [Range(1f, 5f), SerializeField]
    float bannerInterval;

    int currentIndex;
    float time;

	void Update () {
        if (m_Banners.Count > 0)
        {
            // Uses the UI delta time from TimeManager. When the timer passes bannerInterval it
            // resets, and only the next banner is left active, wrapping to index 0 after the last.
            time += Singleton<TimeManager>.I.DeltaTimeUI;
            if (time > bannerInterval)
            {
                time = 0f;
                currentIndex++;
                if (currentIndex >= m_Banners.Count)
                {
                    currentIndex = 0;
                }
                for (int i = 0; i < m_Banners.Count; i++)
                {
                    m_Banners[i].SetActive(currentIndex == i);
                }
            }
        }
    }

    public void SetData(GachaCabinetModel.Param cabinet)
    {
        //バナーがないのでバナー画像を非表示
        if (cabinet.showMiniBanners == null || cabinet.showMiniBanners.Count == 0)
        {
            m_NodePrefab.SetActive(false);
            return;
        }

        // The template is active while cloning so each clone starts active; it is hidden again
        // afterwards.
        m_NodePrefab.SetActive(true);
        for (int i = 0; i < cabinet.showMiniBanners.Count; i++)
        {
            GameObject node;
            // Element 0 is parsed as the cabinet id and element 1 is used as the banner image.
            var cabinetData = cabinet.showMiniBanners[i].Split(':');
            node = this.InstantiateChild(m_NodePrefab, m_NodeParent);
            node.GetComponent<Image>().SetNetImage(cabinetData[1]);
            var cabinetId = int.Parse(cabinetData[0]);
            node.GetComponent<Button>().onClick.AddListener(() =>
            {
                Action.CallOnce(ref onClickBanner, cabinetId);
            });

            m_Banners.Add(node);
        }

        m_NodePrefab.SetActive(false);
        // Starting the timer at the interval makes the first Update switch at once. With three
        // banners, currentIndex goes from 0 to 1, so banner 1 is shown first.
        time = bannerInterval;
    }
}
