/*
 * Plays the league class promotion sequence. Init sets the promotion and bonus texts and the
 * target rank. StartLeagueUpAnim then activates the object and loads the text, light and
 * rank-specific model UI entries through the asset bundle collector. It shows them with a jingle
 * and a scaled-in text panel, waits for OnClickOK, then hides them and deactivates the object
 * again.
 */
using Soccer.Common;
using Soccer.UIScene;
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_Result_LeagueRankUp : MonoBehaviour
{
	private const string RANKUP_TEXT = "{0}クラスに昇格しました\nクラスボーナスがUP";

	private const string UP_PARAM_TEXT = "{0}% → <color=red>{1}%</color>";

	[SerializeField]
	private Text m_RankUpText;

	[SerializeField]
	private Text m_UpParamText;

	[SerializeField]
	private GameObject m_TextDialog;

	private UI_League.LEAGUE_RANK m_NextRank;

	private bool isSkip;

	/// <summary>
	/// The object is hidden from the start; while it is inactive, the enumerator from
	/// StartLeagueUpAnim has to be started by another active MonoBehaviour.
	/// </summary>
	private void Awake()
	{
		this.m_TextDialog.transform.localScale = Vector3.zero;
		base.gameObject.SetActive(false);
	}

	public void Init(UI_League.LEAGUE_RANK nextRank, int currentParam, int nextParam)
	{
		this.m_NextRank = nextRank;
		this.m_RankUpText.text = string.Format("{0}クラスに昇格しました\nクラスボーナスがUP", nextRank);
		// Parameters 10 and 15 give "10% → 15%", with the new value in red.
		this.m_UpParamText.text = string.Format("{0}% → <color=red>{1}%</color>", currentParam, nextParam);
	}

	public IEnumerator StartLeagueUpAnim()
	{
		base.gameObject.SetActive(true);
		yield return base.StartCoroutine(this.ShowLeagueUpModelUI());
		base.gameObject.SetActive(false);
		yield break;
	}

	private IEnumerator ShowLeagueUpModelUI()
	{
		// Defaults to the G variant, so a rank not listed in the switch falls back to it.
		ModelUIManager.ModelType rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToG;
		switch (this.m_NextRank)
		{
		case UI_League.LEAGUE_RANK.G:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToG;
			break;
		case UI_League.LEAGUE_RANK.F:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToF;
			break;
		case UI_League.LEAGUE_RANK.E:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToE;
			break;
		case UI_League.LEAGUE_RANK.D:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToD;
			break;
		case UI_League.LEAGUE_RANK.C:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToC;
			break;
		case UI_League.LEAGUE_RANK.B:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToB;
			break;
		case UI_League.LEAGUE_RANK.A:
			rankupType = ModelUIManager.ModelType.League_MatchResult_ClassUp_ToA;
			break;
		}
		// The load collection runs in order: initialize, append the three entries, then load. The
		// append step is skipped when ModelUIManager is not valid.
		Singleton<AssetBundleManager>.I.LoadCollectInit();
		if (Singleton<ModelUIManager>.IsValid())
		{
			System.Collections.Generic.List<ModelUIManager.ModelUIDataFromAssetBundle> list = new System.Collections.Generic.List<ModelUIManager.ModelUIDataFromAssetBundle>();
			list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_MatchResult_ClassUp_Txt, 1, 0, 1));
			list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(ModelUIManager.ModelType.League_MatchResult_ClassUp_Light, 1, 0, 1));
			list.Add(new ModelUIManager.ModelUIDataFromAssetBundle(rankupType, 1, 0, 1));
			Singleton<ModelUIManager>.I.AddAssetBundlesLoadCollectAppend(list);
		}
		// The load callback only clears this flag, and the loop below polls it once per frame
		// until loading is done.
		bool isLoading = true;
		Singleton<AssetBundleManager>.I.LoadCollectLoad(delegate(BundlePointers ptrs)
		{
			isLoading = false;
		});
		while (isLoading)
		{
			yield return null;
		}
		Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_MatchResult_ClassUp_Light);
		Singleton<ModelUIManager>.I.RequestShow(rankupType);
		Singleton<ModelUIManager>.I.RequestShow(ModelUIManager.ModelType.League_MatchResult_ClassUp_Txt);
		this.m_TextDialog.transform.DOScale(1f, 0.3f);
		Singleton<SoundUtil>.I.CallJingle("jingle_003", null);
		Singleton<SoundUtil>.I.MuteBgmTime(6f, 0.25f, 0.25f, 0f);
		// The flag is reset here so a click made before the panel appeared does not end the wait
		// at once.
		this.isSkip = false;
		while (!this.isSkip)
		{
			yield return null;
		}
		// This wait matches the 0.3 s scale-out started in OnClickOK, and the models are hidden
		// only after it.
		yield return new WaitForSeconds(0.3f);
		Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_MatchResult_ClassUp_Light, 0);
		Singleton<ModelUIManager>.I.RequestHide(rankupType, 0);
		Singleton<ModelUIManager>.I.RequestHide(ModelUIManager.ModelType.League_MatchResult_ClassUp_Txt, 0);
		yield break;
	}

	/// <summary>
	/// Sets the flag the coroutine waits on and shrinks the text panel; when no sequence is
	/// running, only the panel shrinks.
	/// </summary>
	public void OnClickOK()
	{
		this.isSkip = true;
		this.m_TextDialog.transform.DOScale(0f, 0.3f);
	}
}
