/*
 * A card showing one registered player's name, rarity as a row of stars, and a position icon, plus
 * a helper that places the card by its anchored position.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Soccer.UI.Dialog
{
    public class UI_RegistPlayerInfo : MonoBehaviour
    {

        [SerializeField]
        Text mName;

        [SerializeField]
        List<GameObject> mStar;

        [SerializeField]
        Image mPosIcon;

        [SerializeField]
        List<Sprite> mPosSpr;


        //コピーコンストラクタ
        public UI_RegistPlayerInfo(UI_RegistPlayerInfo data)
        {
            mName = data.mName;
            mStar = data.mStar;
            mPosIcon = data.mPosIcon;
            mPosSpr = data.mPosSpr;
         }

        public void SetInfo(string name, int rarity, int pos)
        {
            mName.text = name;
            // The first `rarity` stars are switched on and the rest off; rarity 3 with five stars
            // shows three, and a rarity above the star count shows them all.
            for (int i = 0; i < mStar.Count; i++)
            {
                if (rarity > i)
                    mStar[i].SetActive(true);
                else
                    mStar[i].SetActive(false);
            }
            // pos counts from 1: pos 1 picks the first sprite, so pos must be between 1 and
            // mPosSpr.Count.
            mPosIcon.sprite = mPosSpr[pos - 1];
        }

        public void SetPosition(Vector2 pos)
        {
            this.gameObject.GetComponent<RectTransform>().anchoredPosition = pos;
        }
    }
}
