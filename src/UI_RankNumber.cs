/*
 * Draws a rank as a row of sprite images cloned from ImageBase under this object: digits, a comma
 * every three places, then the unit sprite. Ranks of zero or below draw OutRange, ranges put a
 * hyphen between two numbers, and SetNoRank draws three hyphens and the unit. Each method first
 * destroys every child except the ImageBase template, so each call replaces the previous output.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RankNumber : MonoBehaviour
{
	[SerializeField]
	private GameObject ImageBase = null;

	[SerializeField]
	private Sprite[] NumSprite = null;

	[SerializeField]
	private Sprite CommmaSprite = null;

	[SerializeField]
	private Sprite UnitSprite = null;

	[SerializeField]
	private Sprite OutRange = null;

	[SerializeField]
	private Sprite Hyphen = null;

	public void SetNoRank()
	{
		foreach (Transform item in base.transform)
		{
			if (item != base.transform && item != ImageBase.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = Hyphen;
		this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = Hyphen;
		this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = Hyphen;
		this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = UnitSprite;
	}

	public void SetRank(int rank)
	{
		foreach (Transform item in base.transform)
		{
			if (item != base.transform && item != ImageBase.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		if (rank > 0)
		{
			// Places count down from the most significant digit, and a comma goes before places 3,
			// 6, … but never before the leading digit. 1234567 becomes 1,234,567 followed by the
			// unit.
			int digitCount = rank.ToString().Length;
			for (int place = digitCount; place > 0; place--)
			{
				Image image;
				if (place != digitCount && place % 3 == 0)
				{
					image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
					image.sprite = CommmaSprite;
				}
				// placeValue is 10^(place-1), so for 1234567 at place 6 it is 100000, giving 12 %
				// 10 = 2. NumSprite must hold the ten digits 0–9 in order.
				int placeValue = 1;
				for (int i = 0; i < place - 1; i++)
				{
					placeValue *= 10;
				}
				int digit = rank / placeValue % 10;
				image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
				image.sprite = NumSprite[digit];
			}
			this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = UnitSprite;
		}
		else
		{
			this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = OutRange;
		}
	}

	/// <summary>
	/// Equal ranks fall back to the single form, and swapping puts the smaller first. A
	/// non-positive end draws no digits, and the unit only follows a positive rank2. For (10, 4)
	/// the output is 4-10 plus the unit.
	/// </summary>
	public void SetRank(int rank1, int rank2)
	{
		if (rank1 == rank2)
		{
			SetRank(rank1);
			return;
		}
		if (rank1 > rank2)
		{
			int temp = rank1;
			rank1 = rank2;
			rank2 = temp;
		}
		foreach (Transform item in base.transform)
		{
			if (item != base.transform && item != ImageBase.transform)
			{
				UnityEngine.Object.Destroy(item.gameObject);
			}
		}
		if (rank1 > 0)
		{
			int digitCount = rank1.ToString().Length;
			for (int place = digitCount; place > 0; place--)
			{
				Image image;
				if (place != digitCount && place % 3 == 0)
				{
					image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
					image.sprite = CommmaSprite;
				}
				int placeValue = 1;
				for (int i = 0; i < place - 1; i++)
				{
					placeValue *= 10;
				}
				int digit = rank1 / placeValue % 10;
				image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
				image.sprite = NumSprite[digit];
			}
		}
		this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = Hyphen;
		if (rank2 > 0)
		{
			int digitCount = rank2.ToString().Length;
			for (int place = digitCount; place > 0; place--)
			{
				Image image;
				if (place != digitCount && place % 3 == 0)
				{
					image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
					image.sprite = CommmaSprite;
				}
				int placeValue = 1;
				for (int j = 0; j < place - 1; j++)
				{
					placeValue *= 10;
				}
				int digit = rank2 / placeValue % 10;
				image = this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>();
				image.sprite = NumSprite[digit];
			}
			this.InstantiateChild(ImageBase, gameObject).GetComponent<Image>().sprite = UnitSprite;
		}
	}

	/// <summary>
	/// Inspector context-menu entry that previews 1234567.
	/// </summary>
	[ContextMenu("Test")]
	public void TestSet()
	{
		SetRank(1234567);
	}
}
