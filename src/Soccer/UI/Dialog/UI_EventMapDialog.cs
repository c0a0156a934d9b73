/*
 * Drives a dialog that shows a world name, an optional event banner strip and a town-mission
 * button with a badge. Init fills the name and banners, registers the dialog as a listener on the
 * user model cache and requests the current user model, whose callback feeds OnModelCacheNotify.
 * Close removes that listener before destroying the object. Open only plays entry animations, and
 * the stage, back and tour handlers hand off to callbacks or shared scene data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
	using Common = Soccer.Common;
	public class UI_EventMapDialog : UI_DialogAbstract, Common.IModelEventLisitener<Common.UserModel.Param>
	{
		[SerializeField]
		Text				mTextAreaName = null;
		[SerializeField]
		UI_EventBannerController mEventBannerCtrl = null;
		[SerializeField]
		GameObject m_MissionBtn;
		[SerializeField]
		Image m_MissionStateNew;
		[SerializeField]
		UI_BadgeController m_MissionBadge;
		[SerializeField]
		GameObject mEventNew = null;

		/// <summary>
		/// Starts empty in Awake and is replaced by the list passed to Init. OnSelectStage indexes
		/// into it, so the index must lie within that list.
		/// </summary>
		System.Collections.Generic.List<UIScene.QuestAreaNodeData> mAreaDataList = null;

		public System.Action										onBack = null;

		public System.Action<UIScene.QuestAreaNodeData>			onSelectStage = null;

		System.Action												onClose = null;



		protected override void Awake()
		{
			base.Awake();

			mAreaDataList = new System.Collections.Generic.List<UIScene.QuestAreaNodeData>();

		}

		public override void Open()
		{
			float duration = 1.0f;            
            
            var contents = transform.FindChild( "Contents" );

			var rt = mTextAreaName.transform.parent.GetComponent<RectTransform>();
			// From() starts the tween at the offscreen offset and ends it at the current anchored
			// position. The name panel therefore slides in from the left over one second, and the
			// banner below does the same from the right.
			rt.DOAnchorPos( new Vector2( -Screen.width*2, rt.anchoredPosition.y ), duration).From();

			rt = mEventBannerCtrl.GetComponent<RectTransform>();
			rt.DOAnchorPos( new Vector2( Screen.width*2, rt.anchoredPosition.y ), duration).From();


            if( Singleton<DataManager>.I.SceneData.SelectQuestNewEventCount > 0 )
            {
                // 新規イベントマークのアニメ
                mEventNew.SetActive( true );
                mEventNew.GetComponent<RectTransform>().SetAsLastSibling();
                // Earlier tweens are killed first so that repeated opens don't stack scale loops.
                // The mark is drawn on top and pulses between 0.8 and 1.0 scale every half second
                // with no end (-1 loops, yoyo).
                mEventNew.GetComponent<RectTransform>().DOKill();
                mEventNew.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
                mEventNew.GetComponent<RectTransform>().DOScale( Vector3.one * 1.0f, 0.5f ).SetLoops( -1, LoopType.Yoyo );
            }
            else
            {
                mEventNew.SetActive( false );
            }
        }

		public override void Close()
		{
			// This undoes the listener registration made in Init before the object is destroyed.
			Common.UserModelCache.I.RemoveEventListener(this);
			Destroy(gameObject);
		}


		public void Init( string world_name, System.Collections.Generic.List<UIScene.QuestAreaNodeData> area_list, System.Collections.Generic.List<UIScene.EventBannerData> event_banner_list, System.Action close)
		{
			mTextAreaName.text = world_name;

			onClose = close;

			mAreaDataList = area_list;

			if( event_banner_list.Count > 0 )
			{
				mEventBannerCtrl.Init( event_banner_list );
			}
			else
			{
				mEventBannerCtrl.gameObject.SetActive( false );
			}

			Common.ModelCacheAbstrcat<Common.UserModelCache, Common.UserModel.Param>.I.AddEventListener(this);
			Common.ModelCacheAbstrcat<Common.UserModelCache, Common.UserModel.Param>.I.Get((ret) => {
				OnModelCacheNotify(ret);
			});
		}

		/// <summary>
		/// Button visibility follows IsFooterEnableTown, and the badge shows the completed-mission
		/// count. The pulsing marker appears only when that count is 0 and TownMissionStatus is 0.
		/// Any completed mission or a nonzero status hides it.
		/// </summary>
		public void OnModelCacheNotify(Common.UserModel.Param param)
		{
			m_MissionBtn.SetActive(param.ext.IsFooterEnableTown);

			m_MissionBadge.OnChangeNumber (param.townMissionCompleteCount);

			if (param.townMissionCompleteCount > 0 || param.TownMissionStatus != 0)
			{
				m_MissionStateNew.enabled=false;
			}
			else
			{
				m_MissionStateNew.enabled=true;
				m_MissionStateNew.GetComponent<RectTransform>().SetAsLastSibling();
				m_MissionStateNew.GetComponent<RectTransform>().DOKill();
				m_MissionStateNew.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
				m_MissionStateNew.GetComponent<RectTransform>().DOScale( Vector3.one * 1.0f, 0.5f ).SetLoops( -1, LoopType.Yoyo );
			}
		}

		public void OnSelectStage(int idx)
		{
			Common.Util.Action.CallOnce(ref onSelectStage, mAreaDataList[idx]);
		}

		public void OnClickMission()
		{
			// This applies the same button, badge and marker update as OnModelCacheNotify when the
			// mission dialog passes back a user model.
			UI_TownMissionDialog.Create().onUpdateUser = (ret) => {
				m_MissionBtn.SetActive(ret.ext.IsFooterEnableTown);

				m_MissionBadge.OnChangeNumber (ret.townMissionCompleteCount);

				if (ret.townMissionCompleteCount > 0 || ret.TownMissionStatus != 0)
				{
					m_MissionStateNew.enabled=false;
				}
				else
				{
					m_MissionStateNew.enabled=true;
					m_MissionStateNew.GetComponent<RectTransform>().SetAsLastSibling();
					m_MissionStateNew.GetComponent<RectTransform>().DOKill();
					m_MissionStateNew.GetComponent<RectTransform>().localScale = Vector3.one * 0.8f;
					m_MissionStateNew.GetComponent<RectTransform>().DOScale( Vector3.one * 1.0f, 0.5f ).SetLoops( -1, LoopType.Yoyo );
				}
			};
		}

		public override void OnBackButton()
		{
			Common.Util.Action.Call(onClose);
		}

		public void OnClickTourTop()
		{
			Singleton<DataManager>.I.SceneData.QuestTopWorldMap = true;
			Singleton<Common.SceneManager>.I.ChangeScene(Common.SceneManager.Scene.Quest, true, false);
		}
	}
}
