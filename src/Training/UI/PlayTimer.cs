/*
 * Shows elapsed seconds: Awake finds the SecondsNum child's ImageNum, and writing time floors the
 * float into it, so 12.9 shows as 12; set time only after Awake.
 */
using DG.Tweening;
namespace Training.UI
{
    /// <summary>
    /// 経過秒数の表示用
    /// </summary>
    public class PlayTimer : UnityEngine.MonoBehaviour
    {
        private ImageNum mSecondsNum;

        public float time
        {
            set
            {
                SetTime(value);
            }
        }

        void Awake()
        {
            mSecondsNum = transform.FindChild("SecondsNum").GetComponent<ImageNum>();
        }

        void SetTime(float time)
        {
            // 秒数
            mSecondsNum.value = UnityEngine.Mathf.FloorToInt(time);
        }
    }
}
