/*
 * Shows the substitution display for one team or both. Setup chooses which panel roots are
 * visible, fills each shown team's name and flag and stores its arrays, then UpdateProc spawns one
 * PlayerChangeDemoPanelUI row per substitution, one per frame. After dispTime seconds it sets
 * AnimNo to 1 on each shown team's name animator, waits one more second and destroys itself;
 * OnDestroy then runs the finish callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using Soccer.Common;

public class PlayerChangeDemoUI : MonoBehaviour {

	public enum ChangeType
	{
		MyTeam,
		EnemyTeam,
		BothTeam,
	}

	[SerializeField]
	private GameObject PlayerChangePanel_prefab;
	// 自分の代表名前表示、敵チーム名表示のルートオブジェクト
	[SerializeField]
	private GameObject[] PlayerChangePanelRoot_GO;
	// 自分の代表名前データ、敵チーム名データのルートオブジェクト
	[SerializeField]
	private GameObject[] TeamNameAnimRoot_GOs;
	[SerializeField]
	private Image[] TeamIconImages;
	[SerializeField]
	private Text[] TeamNameTexts;

	private string[] m_OldPlayerNames;
	private string[] m_NewPlayerNames;
	private int[] m_OldPlayerCategories;
	private int[] m_NewPlayerCategories;

	private string[] e_OldPlayerNames;
	private string[] e_NewPlayerNames;
	private int[] e_OldPlayerCategories;
	private int[] e_NewPlayerCategories;

	private float m_DispTime;

	private ChangeType m_Type;
	private Action m_onFinish;

	public void Setup( ChangeType type,
		string myTeamName,
		string[] oldPlayerNames,
		int[] oldPlayerCates,
		string[] newPlayerNames,
		int[] newPlayerCates,
		string eneTeamName,
		string[] eneOldPlayerNames,
		int[] eneOldPlayerCates,
		string[] eneNewPlayerNames,
		int[] eneNewPlayerCates,
		float dispTime,
		Action onFinish = null)
	{
		m_Type = type;

		switch ( type )
		{
		case ChangeType.MyTeam:
			PlayerChangePanelRoot_GO[0].SetActive( true );
			PlayerChangePanelRoot_GO[1].SetActive( false );
			break;
		case ChangeType.EnemyTeam:
			PlayerChangePanelRoot_GO[0].SetActive( false );
			PlayerChangePanelRoot_GO[1].SetActive( true );
			break;
		case ChangeType.BothTeam:
			PlayerChangePanelRoot_GO[0].SetActive( true );
			PlayerChangePanelRoot_GO[1].SetActive( true );
			break;
		}

		// Every type except EnemyTeam includes my team, and every type except MyTeam includes the
		// enemy, so BothTeam passes both blocks.
		if( m_Type != ChangeType.EnemyTeam )
		{
			TeamNameTexts[0].text = myTeamName;
			TeamIconImages [0].SetAssetBundleSprite (AssetBundleManager.TeamIcon.TeamFlagPath (Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.playerTeamInfo.teamId));
			// A team's four arrays are read by the same index, so its new-name and both category
			// arrays must be at least as long as its old-name array. Arrays for a hidden team are
			// not stored and may be null.
			m_OldPlayerNames = oldPlayerNames;
			m_NewPlayerNames = newPlayerNames;
			m_OldPlayerCategories = oldPlayerCates;
			m_NewPlayerCategories = newPlayerCates;
		}

		if( m_Type != ChangeType.MyTeam )
		{
			TeamNameTexts[1].text = eneTeamName;
			TeamIconImages [1].SetAssetBundleSprite (AssetBundleManager.TeamIcon.TeamFlagPath (Singleton<GameManagerScript>.I.GameMatchModel.matchInfo.enemyTeamInfo.teamId));
			e_OldPlayerNames = eneOldPlayerNames;
			e_NewPlayerNames = eneNewPlayerNames;
			e_OldPlayerCategories = eneOldPlayerCates;
			e_NewPlayerCategories = eneNewPlayerCates;
		}

		m_DispTime = dispTime;

		StartCoroutine( UpdateProc() );

		// The coroutine pauses on its first-frame yield, so the callback is in place long before
		// the coroutine can destroy the object.
		m_onFinish = onFinish;
	}

	IEnumerator UpdateProc()
	{
		yield return null;

		if( m_Type != ChangeType.EnemyTeam )
		{
			for( int i = 0; i < m_OldPlayerNames.Length; ++i )
			{
				var go = Instantiate(PlayerChangePanel_prefab);
				// SetParent keeps world scale by default, so the local scale is reset to one after
				// parenting.
				go.transform.SetParent( PlayerChangePanelRoot_GO[0].transform );
				go.transform.localScale = Vector3.one;
				var panelScr = go.GetComponent<PlayerChangeDemoPanelUI>();
				panelScr.Setup(m_OldPlayerNames[i], m_OldPlayerCategories[i], m_NewPlayerNames[i], m_NewPlayerCategories[i], m_DispTime);
				yield return null;
			}
		}

		if( m_Type != ChangeType.MyTeam )
		{
			for (int i = 0; i < e_OldPlayerNames.Length; ++i)
			{
				var go = Instantiate(PlayerChangePanel_prefab);
				go.transform.SetParent( PlayerChangePanelRoot_GO[1].transform );
				go.transform.localScale = Vector3.one;
				var panelScr = go.GetComponent<PlayerChangeDemoPanelUI>();
				panelScr.Setup(e_OldPlayerNames[i], e_OldPlayerCategories[i], e_NewPlayerNames[i], e_NewPlayerCategories[i], m_DispTime);
				yield return null;
			}
		}

		// Each row began its own dispTime wait when it was spawned, so the last rows animate at
		// about the same time as the team names.
		yield return new WaitForSeconds( m_DispTime );


		if( m_Type != ChangeType.EnemyTeam ) {
			// フィールドの表示名を変更する
			Animator anim = TeamNameAnimRoot_GOs[0].GetComponent<Animator>();
			if( null != anim ) {
				anim.SetInteger("AnimNo", 1);
			}
		}

		if( m_Type != ChangeType.MyTeam ) {
			// フィールドの表示名を変更する
			Animator anim = TeamNameAnimRoot_GOs[1].GetComponent<Animator>();
			if( null != anim ) {
				anim.SetInteger("AnimNo", 1);
			}
		}


		yield return new WaitForSeconds( 1f );

		// This triggers OnDestroy and so onFinish; destruction at any other point runs it too.
		Destroy( gameObject );
	}

	void OnDestroy()
	{
		if( m_onFinish != null )
		{
			m_onFinish();
		}
	}
}
