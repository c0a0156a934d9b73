/*
 * Shows the first rarity stars and hides the rest, either by enabling each Image or by activating
 * its whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class RarityStar : MonoBehaviour
{
	[SerializeField] Image[] stars;

	public void SetRarity(int rarity)
	{
		for (var i = 0; i < stars.Length; i++)
		{
			stars[i].enabled = rarity > i;
		}
	}

	public void SetRarityObj(int rarity)
	{
		for (var i = 0; i < stars.Length; i++)
		{
			stars[i].gameObject.SetActive(rarity > i);
		}
	}
}
