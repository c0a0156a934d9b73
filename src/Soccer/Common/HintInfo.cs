/*
 * Turns a flat comma list into hint entries of three fields each: text, then width and height
 * parsed with the invariant culture. Each Advice method returns the text of one fixed entry, so
 * the data needs at least as many entries as the highest index used.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace Soccer.Common
{
	public class HintData
	{
		public string text;
		public float sizex;
		public float sizey;
	}

	/// <summary>
	/// ヒントシートの情報
	/// </summary>
	public class HintInfo
	{
		/// <summary>
		/// トレーニングのアドバイスの依頼id
		/// </summary>
		public enum Advice
		{
			NONE = 0,
			SHOOT_PANEL,
			SHOOT_OUTLINE,
			VOLLEY_JIMEN,
		}

		public List<HintData> hintDatas;

		public HintInfo(string hintInfo)
		{
			this.hintDatas = new List<HintData>();
			string[] ts = hintInfo.Split(new char[] { ',' });
			int max = ts.Length;
			// Whole triples only. Seven values give two entries, and the trailing value is
			// dropped. Because of this, the count < max checks below always pass.
			int length = max / 3;
			int count = 0;
			for (int i = 0; i < length; i++)
			{
				HintData data = new HintData();
				if (count < max)
				{
					// The text is a raw comma field, so a hint cannot contain a comma.
					data.text = ts[count++];
				}
				if (count < max)
				{
					data.sizex = float.Parse(ts[count++], CultureInfo.InvariantCulture);
				}
				if (count < max)
				{
					data.sizey = float.Parse(ts[count++], CultureInfo.InvariantCulture);
				}
				this.hintDatas.Add(data);
			}
		}

		public string AdvicePassTwoMiss()
		{
			// Needs at least three entries. Several advice methods share this same index.
			return this.hintDatas[2].text;
		}

		public string AdvicePassFourLineOut()
		{
			return this.hintDatas[2].text;
		}

		public string AdvicePassFourEnemy()
		{
			return this.hintDatas[3].text;
		}

		public string AdviceShootPanel()
		{
			// Index 1 requires at least two entries. Entry 0 is not returned by any method here.
			return this.hintDatas[1].text;
		}

		public string AdviceShootOutLine()
		{
			return this.hintDatas[2].text;
		}

		public string AdviceDShootBallGround()
		{
			return this.hintDatas[2].text;
		}

		public string AdviceDShootPanel()
		{
			return this.hintDatas[3].text;
		}

		public string AdviceTackleOutLine()
		{
			return this.hintDatas[2].text;
		}

		public string AdvicePkBlock()
		{
			return this.hintDatas[1].text;
		}

		public string AdvicePkOutLine()
		{
			return this.hintDatas[2].text;
		}

		public string AdvicePassTapMiss()
		{
			return this.hintDatas[1].text;
		}
	}
}
