/*
 * Animates an image number toward targetValue each frame, moving a fraction of the gap per step;
 * Skip jumps straight there, and SetValue sets the display without changing the target.
 */
using UnityEngine;

namespace Training.UI
{
	public class CountUpImageNum : MonoBehaviour
	{
		public int targetValue;
		ImageNum mImageNum;

		[Range(0,1.0f)]
		public float addSpeed=0.3f;

		public int value
		{
			get
			{
				return mImageNum.value;
			}

			set
			{
				targetValue=value;
				mImageNum.value=value;
			}
		}

		void Awake()
		{
			mImageNum=gameObject.GetComponent<ImageNum>();
			if(!mImageNum)
			{
				enabled=false;
				return;
			}
		}


		void Update()
		{
			int val=mImageNum.value;
			int dif=targetValue-val;

			if(dif!=0)
			{
				// With addSpeed 0.3 from 0 to 100, steps are 30, then 21, and so on. Rounding up
				// keeps a rising count moving, and a falling step that rounds to 0 jumps to the
				// target.
				int cal=Mathf.CeilToInt(dif*addSpeed);
				if(dif>0)
				{
					if(val+cal>targetValue)
					{//オーバするなら、丁度に設定
						cal=dif;
					}
				}
				else
				{
					if(targetValue>val+cal)
					{
						cal=dif;
					}

					if(cal==0)
					{
						cal=dif;
					}
				}

				mImageNum.value+=cal;
			}
		}



		public void Skip()
		{
			mImageNum.value=targetValue;
		}

		public void SetValue(int value)
		{
			mImageNum.value=value;
		}

	}

}
