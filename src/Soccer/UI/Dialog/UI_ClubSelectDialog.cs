/*
 * Lets the user switch between J1 and J2 tabs and pick a club from one shared scrolling list. Init
 * stores copies of both leagues and creates one node per club of the larger league, using the
 * template itself as node zero. UpdateListView assigns data to the leading nodes and deactivates
 * the surplus. Changing tabs updates the button visuals, repopulates the list, and on J2 raises
 * onFirstSelectJ2. A tapped node reports its club id through OnSelectClub to onSelectClub.
 */
using Soccer.Common;
using Soccer.UIScene;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_ClubSelectDialog : UI_DialogAbstract
	{
		/// <summary>
		/// Its int value is the index into mClubDataList, which Init fills in J1, J2 order.
		/// </summary>
		private LEAGUE_TYPE mTargetLeagueType;
		private List<List<ClubData>> mClubDataList;
		[SerializeField]
		private Button mButtonJ1;
		[SerializeField]
		private GameObject mButtonJ1On;
		[SerializeField]
		private GameObject mButtonJ1Off;
		[SerializeField]
		private Button mButtonJ2;
		[SerializeField]
		private GameObject mButtonJ2On;
		[SerializeField]
		private GameObject mButtonJ2Off;

		[SerializeField]
		private Text m2015Caution;

		[SerializeField]
		private RectTransform mClubNodeRoot;
		[SerializeField]
		private GameObject mClubListNodeBase;
		private List<UI_ClubNode> mClubNodeList;

		[SerializeField]
		private RectTransform mScrollContents;

		public Action<int> onSelectClub;
		public Action onFirstSelectJ2;

		public UI_ClubSelectDialog()
		{
		}

		protected override void Awake()
		{
			base.Awake();

			mClubDataList = new List<List<ClubData>>();
			mClubNodeList = new List<UI_ClubNode>();
		}

		public override void Open()
		{
            if (m2015Caution != null)
            {
                // Only when the caution text is assigned, its colour cycles toward translucent red
                // and back each second without end.
                m2015Caution.DOColor(new Color(1.0f, 0.25f, 0.25f, 0.5f), 1.0f).SetLoops(-1, LoopType.Yoyo);
            }
		}

		public override void Close()
		{
			Destroy(gameObject);
		}

		public void Init(List<ClubData> j1_data_list, List<ClubData> j2_data_list)
		{
			mTargetLeagueType = LEAGUE_TYPE.J1;
			// The lists are copied, so the caller can change its own lists without affecting this
			// dialog.
			mClubDataList.Add(new List<ClubData>(j1_data_list));
			mClubDataList.Add(new List<ClubData>(j2_data_list));

			// 先にリストを作成しておく。
			for (int i = 0, max = Mathf.Max(mClubDataList[0].Count, mClubDataList[1].Count); i < max; ++i)
			{
				GameObject clubListNodeObject = null;

				// 先に作成したリストを流用する形で作らないとリストが正常に動かないのでここだけ特別処理。
				if (i == 0)
				{
					clubListNodeObject = mClubListNodeBase;
				}
				else
				{
					// Node count is the larger league size; for example, 18 and 22 clubs yield 22
					// nodes.
					clubListNodeObject = this.InstantiateChild(mClubListNodeBase, mClubNodeRoot.gameObject);
				}

				UI_ClubNode clubNode = clubListNodeObject.GetComponent<UI_ClubNode>();
				clubNode.onSelect = OnSelectClub;
				mClubNodeList.Add(clubNode);
			}

			// ノードにデータを設定する
			UpdateListView(mClubDataList[(int)mTargetLeagueType]);
		}

		private void UpdateListView(List<ClubData> target_data_list)
		{
			int dataCount = target_data_list.Count;

			// Resets the scroll to the top on each refill.
			mScrollContents.localPosition = Vector3.zero;

			for (int i = 0, count = mClubNodeList.Count; i < count; ++i)
			{
				if (i < dataCount)
				{
					mClubNodeList[i].gameObject.SetActive(true);
					mClubNodeList[i].SetData(target_data_list[i].clubId, target_data_list[i].description);
				}
				else
				{
					// Surplus nodes are deactivated; with the example numbers, J1 hides nodes 18
					// to 21.
					mClubNodeList[i].gameObject.SetActive(false);
				}
			}
		}

		public void OnSelectLeagueTypeJ1()
		{
			// Does nothing if J1 is already active, so no tap sound is played and the list is not
			// rebuilt.
			if (mTargetLeagueType == LEAGUE_TYPE.J2)
			{
				mButtonJ1On.SetActive(true);
				mButtonJ1Off.SetActive(false);
				mButtonJ2On.SetActive(false);
				mButtonJ2Off.SetActive(true);
				mTargetLeagueType = LEAGUE_TYPE.J1;

				Singleton<SoundUtil>.I.CallSysSE_Tap();

				UpdateListView(mClubDataList[(int)mTargetLeagueType]);
			}
		}

		public void OnSelectLeagueTypeJ2()
		{
			if (mTargetLeagueType == LEAGUE_TYPE.J1)
			{
				mButtonJ1On.SetActive(false);
				mButtonJ1Off.SetActive(true);
				mButtonJ2On.SetActive(true);
				mButtonJ2Off.SetActive(false);
				mTargetLeagueType = LEAGUE_TYPE.J2;

				Singleton<SoundUtil>.I.CallSysSE_Tap();

				UpdateListView(mClubDataList[(int)mTargetLeagueType]);

                // 最初の一回しか動かないように
				Common.Util.Action.CallOnce(ref onFirstSelectJ2);
			}
		}

		public void OnSelectClub(int club_id)
		{
			Common.Util.Action.Call<int>(onSelectClub, club_id);
		}

		public void OnChangeInfoView()
		{
			foreach (var v in mClubNodeList)
			{
				// Includes inactive nodes, keeping every node on the same panel.
				v.ChangePanel();
			}
		}

		private enum LEAGUE_TYPE
		{
			J1,
			J2
		}
	}
}
