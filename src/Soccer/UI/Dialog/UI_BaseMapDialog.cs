/*
 * Shows the quest area map for one club and portal, and forwards the player's choices to whoever
 * opens it through public Action fields. Awake caches widgets under "Contents". Init then fills in
 * the emblem, map, name, banners and portal sprites, and subscribes to the user model cache.
 * OnModelCacheNotify and the mission dialog's update handler both set the town-mission button,
 * badge and "new" marker from a UserModel.Param. Open slides the panels in from off screen. Close
 * destroys the object, which runs OnDestroy and removes the cache listener.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Soccer.UIScene;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_BaseMapDialog : UI_DialogAbstract, IModelEventLisitener<UserModel.Param>
	{
		private Text mTextAreaName;
		private Image mAreaClubImage;
		private Image mAreaMapImage;
		private UI_EventBannerController mEventBannerCtrl;
		private GameObject mButtonChangeYear;
		private GameObject mButtonEventQuest;
		/// <summary>
		/// Starts empty in Awake and is replaced by Init or UpdateData; OnSelectStage indexes
		/// straight into it.
		/// </summary>
		private List<QuestAreaNodeData> mAreaDataList;
		[SerializeField]
		private GameObject mEventNew;
		[SerializeField]
		private GameObject mAnotherPortalNew;
		[SerializeField]
		private GameObject m_MissionBtn;
		[SerializeField]
		private Image m_MissionStateNew;
		[SerializeField]
		private UI_BadgeController m_MissionBadge;
		[Header("UIをAB化")]
		[SerializeField]
		private Image m_AreanameBack;
		[SerializeField]
		private Image m_WorldMapBtn;
		/// <summary>
		/// Raised by OnButtonGotoWorldMap.
		/// </summary>
		public Action onBack;
		/// <summary>
		/// Raised by OnSelectStage with the area chosen from mAreaDataList.
		/// </summary>
		public Action<QuestAreaNodeData> onSelectStage;
		public Action<bool> onChangeDifficult;
		/// <summary>
		/// Raised only after the player confirms in the dialog from OnButtonChangeYear.
		/// </summary>
		public Action onShiftThisFiscalYear;
		protected override void Awake()
		{
			base.Awake();
			this.mAreaDataList = new List<QuestAreaNodeData>();
			// Every path below is relative to "Contents"; FindChild returns null for a missing
			// child, so a renamed child fails here with a NullReferenceException.
			Transform contents = base.transform.FindChild("Contents");
			this.mTextAreaName = contents.FindChild("AreaNamePlate/TextAreaName").GetComponent<Text>();
			this.mAreaClubImage = contents.FindChild("AreaClubIcon").GetComponent<Image>();
			this.mAreaMapImage = contents.FindChild("AreaNamePlate/MapImg").GetComponent<Image>();
			this.mButtonChangeYear = contents.FindChild("ButtonChangeYear").gameObject;
			this.mButtonEventQuest = contents.FindChild("ButtonEventQuest").gameObject;
		}
		private void OnDestroy()
		{
			// Unregisters so the cache stops notifying this dialog once it is destroyed.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.RemoveEventListener(this);
		}
		public override void Open()
		{
			float duration = 1f;
			Transform contents = base.transform.FindChild("Contents");
			RectTransform panelRect = this.mTextAreaName.transform.parent.GetComponent<RectTransform>();
			// From() makes the tween start at the given value and end at the current position, so
			// with a screen width of 1080 the plate slides in from x = -2160 over one second.
			panelRect.DOAnchorPos(new Vector2((float)(-(float)Screen.width * 2), panelRect.anchoredPosition.y), duration, false).From<Tweener>();
			panelRect = this.mAreaClubImage.GetComponent<RectTransform>();
			panelRect.DOAnchorPos(new Vector2((float)(-(float)Screen.width * 2), panelRect.anchoredPosition.y), duration, false).From<Tweener>();
			panelRect = contents.FindChild("UI_ButtonChangeDifficult").GetComponent<RectTransform>();
			panelRect.DOAnchorPos(new Vector2((float)(-(float)Screen.width * 2), panelRect.anchoredPosition.y), duration, false).From<Tweener>();
			// The difficulty button gets the same slide but is deactivated at once, so it is not
			// shown.
			panelRect.gameObject.SetActive(false);
			panelRect = contents.FindChild("UI_EventBanner").GetComponent<RectTransform>();
			// The banner comes in from the right instead, starting at +2 × screen width.
			panelRect.DOAnchorPos(new Vector2((float)Screen.width * 2, panelRect.anchoredPosition.y), duration, false).From<Tweener>();
			// The event "new" marker is visible only while the scene data reports at least one new
			// event quest.
			if (Singleton<DataManager>.I.SceneData.SelectQuestNewEventCount > 0)
			{
				this.mEventNew.SetActive(true);
			}
			else
			{
				this.mEventNew.SetActive(false);
			}
		}
		public override void Close()
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		public void Init(int team_id, string world_name, int portalId, List<QuestAreaNodeData> area_list, List<EventBannerData> event_banner_list, bool anotherPortalNew = false)
		{
			this.mAreaClubImage.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamEmblemPath(team_id));
			this.mAreaMapImage.SetAssetBundleSprite(AssetBundleManager.TeamIcon.TeamMapIconPath(team_id));
			this.mTextAreaName.text = world_name;
			this.mAreaDataList = area_list;
			// With an empty list the whole banner object is hidden instead of initialised; Open
			// still tweens its RectTransform.
			if (event_banner_list.Count > 0)
			{
				base.transform.FindChild("Contents/UI_EventBanner").GetComponentInChildren<UI_EventBannerController>().Init(event_banner_list);
			}
			else
			{
				base.transform.FindChild("Contents/UI_EventBanner").gameObject.SetActive(false);
			}
			this.m_AreanameBack.SetAssetBundleSprite(AssetBundleManager.Quest.AreaMapNameBack(portalId));
			this.m_WorldMapBtn.SetAssetBundleSprite(AssetBundleManager.Quest.ToWorldMapBtn(portalId));
			// The marker is optional, so prefabs without it are accepted.
			if (this.mAnotherPortalNew != null)
			{
				this.mAnotherPortalNew.SetActive(anotherPortalNew);
			}
			// Registers for later changes first, then fetches the current value so the mission
			// widgets are set right away through the same handler.
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.AddEventListener(this);
			ModelCacheAbstrcat<UserModelCache, UserModel.Param>.I.Get(delegate(UserModel.Param ret)
			{
				this.OnModelCacheNotify(ret);
			}, false);
		}
		public void OnModelCacheNotify(UserModel.Param param)
		{
			this.m_MissionBtn.SetActive(param.ext.IsFooterEnableTown);
			this.m_MissionBadge.OnChangeNumber(param.townMissionCompleteCount);
			// The "new" marker shows only when no mission is complete and the status is 0; for
			// example, a complete count of 2 hides it.
			if (param.townMissionCompleteCount > 0 || param.TownMissionStatus != 0)
			{
				this.m_MissionStateNew.enabled = false;
			}
			else
			{
				this.m_MissionStateNew.enabled = true;
			}
		}
		public void UpdateData(List<QuestAreaNodeData> area_list)
		{
			this.mAreaDataList = area_list;
		}
		public void OnButtonGotoWorldMap()
		{
			// The world-map button reports back through onBack.
			Soccer.Common.Util.Action.CallOnce(ref this.onBack);
		}
		public void OnButtonChangeYear()
		{
			// OK closes the confirm dialog and then raises onShiftThisFiscalYear; Cancel only
			// closes it.
			UI_ConfirmDialog dialog = Singleton<UIManager>.I.CreateDialog<UI_ConfirmDialog>(ResourceInfo.UI.Common.CreateConfirmDialog(), true);
			dialog.message.text = UIScene.UI_Quest.CHANGE_QUEST_DATA_CONFIRM_MESSAGE;
			dialog.SetCallback(delegate
			{
				dialog.Close();
				Soccer.Common.Util.Action.Call(this.onShiftThisFiscalYear);
			}, delegate
			{
				dialog.Close();
			});
			dialog.Open();
		}
		public void OnSelectStage(int idx)
		{
			// idx must be a valid index into the current mAreaDataList, or the list indexer throws
			// ArgumentOutOfRangeException.
			Soccer.Common.Util.Action.CallOnce<QuestAreaNodeData>(ref this.onSelectStage, this.mAreaDataList[idx]);
		}
		public void OnClickMission()
		{
			// Applies the same mission state as OnModelCacheNotify whenever the mission dialog
			// reports an updated user. When the marker is shown, it is also moved to draw on top
			// and made to pulse.
			UI_TownMissionDialog.Create().onUpdateUser = delegate(UserModel.Param ret)
			{
				this.m_MissionBtn.SetActive(ret.ext.IsFooterEnableTown);
				this.m_MissionBadge.OnChangeNumber(ret.townMissionCompleteCount);
				if (ret.townMissionCompleteCount > 0 || ret.TownMissionStatus != 0)
				{
					this.m_MissionStateNew.enabled = false;
				}
				else
				{
					this.m_MissionStateNew.enabled = true;
					this.m_MissionStateNew.GetComponent<RectTransform>().SetAsLastSibling();
					// Kills any running tween and resets the scale before the pulse starts, so
					// repeated updates don't stack loops: the scale goes 0.8 → 1.0 over 0.5 s,
					// yoyo, forever.
					this.m_MissionStateNew.GetComponent<RectTransform>().DOKill(false);
					this.m_MissionStateNew.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
					this.m_MissionStateNew.GetComponent<RectTransform>().DOScale(Vector3.one * 1f, 0.5f).SetLoops(-1, LoopType.Yoyo);
				}
			};
		}
		public void OnClickEventButton()
		{
			// Needs a UI_Quest in the scene; with none, FindObjectOfType returns null and the call
			// throws.
			UnityEngine.Object.FindObjectOfType<Soccer.UIScene.UI_Quest>().ShowEventQuestFromQuest();
		}
	}
}
