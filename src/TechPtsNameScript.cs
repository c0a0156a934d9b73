/*
 * Lists goal scorers for one side of the match. ShowPlayerNameInfo writes each named entry's name,
 * half and rounded minute into that side's template text fields and clones the template under the
 * side's parent. Awake finds the hint image and both templates by child path and hides them along
 * with the scroll view; Update shows the hint and scroll view again every frame, while the
 * templates stay hidden so only the clones appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class TechPtsNameScript : MonoBehaviour
{
	[SerializeField] private GameObject mHintImage;
	[SerializeField] private GameObject mTextGroup;

	[SerializeField] private Text m_PLname;
	[SerializeField] private Text m_time;
	[SerializeField] private Text m_round;

	[SerializeField] private GameObject eTextGroup;
	[SerializeField] private Text ePLname;
	[SerializeField] private Text timeE;
	[SerializeField] private Text roundE;

	private int m_tm;
	/// <summary>
	/// Counts entries with a null name over every ShowPlayerNameInfo call; this class only ever
	/// increments it, and HideBG reads it.
	/// </summary>
	private int t;

	[SerializeField] private GameObject mTextGroupParent;
	[SerializeField] private GameObject eTextGroupParent;

	[SerializeField] private GameObject mScrollView;
	void Awake()
	{
		// These lookups by child path overwrite whatever was assigned to the same fields in the
		// Inspector.
		mHintImage = transform.FindChild ("HintImage").gameObject;
		mTextGroup = transform.FindChild ("ScrollView/Content/GroupParent/TextGroup").gameObject;
		eTextGroup = transform.FindChild ("ScrollView/Content/EGroupParent/ETextGroup").gameObject;


		mHintImage.SetActive (false);
		mScrollView.SetActive (false);
		mTextGroup.SetActive(false);
		eTextGroup.SetActive(false);

	}

	// Use this for initialization
	void Start()
	{
		mTextGroup.SetActive(false);
		eTextGroup.SetActive(false);
	}

	// Update is called once per frame
	void Update()
	{
		mHintImage.SetActive (true);
		mScrollView.SetActive (true);
	}

	public void ShowPlayerNameInfo(GameManagerScript.MtcGoalLog[] goalLog, int teamNo)
	{
		GameObject newObj;
		GameObject newOjbLords;
		Transform textGroupParentTrans = mTextGroupParent.transform;
		Transform textGroupTrans = mTextGroup.transform;
		Transform textGroupParentPrans = eTextGroupParent.transform;
		Transform textGroupTransEri = eTextGroup.transform;
		

		//対してるチームナンバーがいくつかのを判断
		m_tm = teamNo;
		//0なら自分のーむ
		if (m_tm == 0) {
				// A teamNo other than 0 or 1 adds no rows and leaves the counter unchanged.
				for (int i = 0, l = goalLog.Length; i < l; i++) {
						if (goalLog [i].name == null) {
								t++;
						} else {
								// The template's texts are set before it is cloned so that each
								// clone carries this entry's values; the hidden template is left
								// holding the last entry.
								m_PLname.text = goalLog [i].name;
								if (goalLog [i].round == 0) {
										m_round.text = "前半";
								} else {
										m_round.text = "後半";
								}
								// Seconds become minutes through Mathf.RoundToInt, which rounds
								// halves to even: 150 seconds gives 2.5 and shows "2分", while 210
								// seconds gives 3.5 and shows "4分".
								m_time.text = Mathf.RoundToInt (goalLog [i].second / 60f).ToString () + "分";
				newObj = this.InstantiateChild(mTextGroup, mTextGroupParent);
				newObj.SetActive (true);
						}
				}
		} //そうじゃないかつ1だったら相手チーム
		// The enemy branch mirrors the own-team branch, using the E-prefixed text fields, template
		// and parent.
		if(m_tm == 1){
				for (int i = 0, l = goalLog.Length; i < l; i++) {
					if (goalLog [i].name == null) {
						t++;
				} else {

					ePLname.text = goalLog [i].name;

					if (goalLog [i].round == 0) {
					roundE.text = "前半";
					} else {

					roundE.text = "後半";
					}
					timeE.text = Mathf.RoundToInt (goalLog [i].second / 60f).ToString () + "分";
					newObj = this.InstantiateChild(eTextGroup, eTextGroupParent);
				newObj.SetActive (true);
				}
			}
		}



		
	}

	public void HideBG ()
	{
		// Hides the whole object only when exactly 32 nameless entries have been counted.
		if (t == 32) {
				this.gameObject.SetActive (false);
		}
			
	}

	public void HidePlayerNameInfo()
	{
		this.gameObject.SetActive (false);
	}
}
