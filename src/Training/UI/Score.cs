/*
 * Wraps the ImageNum on the same object as a score display with a unit icon: value reads and
 * writes the number through ImageNum, and ChangeUnit maps a UNIT_TYPE to one of four inspector
 * sprites and hands it to ImageNum.
 */
using DG.Tweening;
namespace Training.UI
{
    public class Score : UnityEngine.MonoBehaviour
    {
        public enum UNIT_TYPE
        {
            NONE = 0,
            HON,
            KAI,
            MAI,
            TEN,
        }

        public UnityEngine.Sprite honSprite;  // 本
        public UnityEngine.Sprite kaiSprite;  // 回
        public UnityEngine.Sprite maiSprite;  // 枚
        public UnityEngine.Sprite tenSprite;  // 点

        private ImageNum mImageNum;

        public int value
        {
            get { return mImageNum.value; }
            set { mImageNum.value = value; }
        }

        public ImageNum imageNum
        {
            get { return mImageNum; }
        }

        void Awake()
        {
            // value and imageNum go through this lookup, so neither works before Awake has run.
            mImageNum = GetComponent<ImageNum>();
        }


        /// <summary>
        /// 単位を 変更する
        /// </summary>
        public void ChangeUnit(UNIT_TYPE type)
        {
            UnityEngine.Sprite unitSprite = GetUnitSprite(type);
            mImageNum.ChangeUnitSprite(unitSprite);
        }


        UnityEngine.Sprite GetUnitSprite(UNIT_TYPE type)
        {
            // NONE, or any value outside the four listed cases, leaves this null, and ChangeUnit
            // passes that null on to ImageNum.
            UnityEngine.Sprite unitSprite = null;

            switch (type)
            {
                case UNIT_TYPE.HON:
                    unitSprite = honSprite;
                    break;
                case UNIT_TYPE.KAI:
                    unitSprite = kaiSprite;
                    break;
                case UNIT_TYPE.MAI:
                    unitSprite = maiSprite;
                    break;
                case UNIT_TYPE.TEN:
                    unitSprite = tenSprite;
                    break;
            }

            return unitSprite;
        }
    }
}
