/*
 * On Start, picks one of three league views at random, shows it and hides the other two.
 */
using UnityEngine;

public class UI_Header_League : MonoBehaviour {

	[SerializeField]
	Transform RankView;
	[SerializeField]
	Transform NextView;
	[SerializeField]
	Transform CurrentView;

	public enum LeagueType
	{
		Rank,
		Next,
		Current,
	}

	LeagueType m_LeagueType = LeagueType.Current;
	
	// Use this for initialization
	void Start () {
		// The integer Random.Range excludes its upper bound, so this yields 0 to 2, which map to
		// Rank, Next and Current.
		m_LeagueType = (LeagueType)Random.Range (0, 3);
		SetData ();
	}
	
	public void SetData()
	{
		// Any value outside the three cases leaves all view states unchanged.
		switch (m_LeagueType)
		{
		case LeagueType.Rank:
			RankView.gameObject.SetActive (true);
			NextView.gameObject.SetActive (false);
			CurrentView.gameObject.SetActive (false);
			break;
		case LeagueType.Next:
			RankView.gameObject.SetActive (false);
			NextView.gameObject.SetActive (true);
			CurrentView.gameObject.SetActive (false);
			break;
		case LeagueType.Current:
			RankView.gameObject.SetActive (false);
			NextView.gameObject.SetActive (false);
			CurrentView.gameObject.SetActive (true);
			break;
		}
	}
}
