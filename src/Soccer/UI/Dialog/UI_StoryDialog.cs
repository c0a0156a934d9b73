/*
 * Plays a conversation as stacked talk nodes inside a scroll view. Open builds five hidden
 * templates and the three emotion controllers. Each added line clones the template for its talk
 * type, goes first in the list and greys out the earlier lines. Taps go to the newest node, and
 * when that node reports it has finished, or skip is pressed, OnFinish is invoked through CallOnce
 * and the dialog is destroyed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Soccer.UIScene;
using DG.Tweening;
using Soccer.Common;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Soccer.UI.Dialog
{
	public class UI_StoryDialog : UI_DialogAbstract,IPointerClickHandler
    {
		#region SerializeFild

#pragma warning disable 649
		GameObject mTalkNodeRoot;
        
        /// <summary>
        /// Every cloned line gets this name, which is how SetDisableTalkNode tells lines apart from
        /// the templates.
        /// </summary>
        readonly string TALK_NODE_NAME = "TalkNode";
        
		List<GameObject> mTalkNodeBaseList;

        List<UI_EmotionController> mEmotionList;

        UI_TalkNode mCurrentTalkNode;

        bool mIsBeginDrag = false;

        /// <summary>
        /// 終了時のコールバック.
        /// </summary>
        public Action OnFinish;
#pragma warning restore 649
        #endregion
        public override void Open ()
		{
	        mTalkNodeBaseList = new List<GameObject>();
            mEmotionList = new List<UI_EmotionController>();

	        var contentsNode = transform.FindChild("Contents");
	        mTalkNodeRoot = contentsNode.FindChild("ScrollView/Content").gameObject;
        
            mEmotionList.Add(contentsNode.FindChild("EmotionLeft").GetComponent<UI_EmotionController>());
            mEmotionList.Add(contentsNode.FindChild("EmotionCenter").GetComponent<UI_EmotionController>());
            mEmotionList.Add(contentsNode.FindChild("EmotionRight").GetComponent<UI_EmotionController>());
	        
	        var tTalkNodeRoot = mTalkNodeRoot.transform;
	        
			// Templates are added in the order Normal, Strong, Strongest, Narration, Repoter, and
			// talkType cast to int indexes this list, so this order is the mapping.
			GameObject baseObj = tTalkNodeRoot.FindChild("NormalTalkNode").GetComponent<UI_ListNodeController>().Create();
	        baseObj.name = "NormalTalkNode";
            baseObj.SetActive(false);
            mTalkNodeBaseList.Add(baseObj);


            baseObj = tTalkNodeRoot.FindChild("StrongTalkNode").GetComponent<UI_ListNodeController>().Create();
		    baseObj.name = "StrongTalkNode";
            baseObj.SetActive(false);
            mTalkNodeBaseList.Add(baseObj);

	        
            baseObj = tTalkNodeRoot.FindChild("StrongestTalkNode").GetComponent<UI_ListNodeController>().Create();
	        baseObj.name = "StrongestTalkNode";
            baseObj.SetActive(false);
            mTalkNodeBaseList.Add(baseObj);
            
            baseObj = tTalkNodeRoot.FindChild("NarrationTalkNode").GetComponent<UI_ListNodeController>().Create();
	        baseObj.name = "NarrationTalkNode";
			baseObj.SetActive(false);
            mTalkNodeBaseList.Add(baseObj);
            
            baseObj = tTalkNodeRoot.FindChild("RepoterTalkNode").GetComponent<UI_ListNodeController>().Create();
	        baseObj.name = "RepoterTalkNode";
			baseObj.SetActive(false);
            mTalkNodeBaseList.Add(baseObj);

            mIsBeginDrag = false;
		}
		
		public override void Close()
		{
			Destroy(gameObject);
		}


        private void AddTalkNode(TalkNodeData talk_data)
        {
            // Earlier lines are disabled before the new one is added, so only the newest stays
            // enabled.
            SetDisableTalkNode(true);
            
            var  createObj = this.InstantiateChild(mTalkNodeBaseList[(int)talk_data.talkType], mTalkNodeRoot);
            createObj.name = TALK_NODE_NAME;
            // Making it the first sibling puts the newest line at the top of the content.
            createObj.GetComponent<RectTransform>().SetAsFirstSibling();
            createObj.SetActive(true);

            // The newest node receives screen taps and reports its end through
            // OnTalkFinishCallBack.
            mCurrentTalkNode = createObj.GetComponent<UI_TalkNode>();
            mCurrentTalkNode.SetTalkData(talk_data);
            mCurrentTalkNode.OnTalkFinish = OnTalkFinishCallBack;
        }

        private void SetDisableTalkNode(bool is_on)
        {
            var trans = mTalkNodeRoot.transform;
            foreach (Transform child in trans)
            {
                if (child == trans)
                    continue;
                
                if(child.name.Equals(this.TALK_NODE_NAME))
                    child.GetComponent<UI_TalkNode>().SetDisable(is_on);
            }
        }

        #region CallBack 

        /// <summary>
        /// スキップボタン.
        /// </summary>
		public void OnButtonSkip() 
		{
		    Util.Action.CallOnce(ref OnFinish);
            this.Close();
		}

        public void OnScrollValueChanged(Vector2 value)
        {
            // Only a user drag re-enables the older lines; scroll changes from anything else leave
            // them disabled.
            if (mIsBeginDrag)
            {
                SetDisableTalkNode(false);
            }
        }

	    public void OnBeginDrag()
        {
            mIsBeginDrag = true;
        }
        public void OnEndDrag()
        {
            mIsBeginDrag = false;
        }

        public void OnScreenTouch()
        {
	        // Needs a line to have been added first, since mCurrentTalkNode is only set in
	        // AddTalkNode.
	        mCurrentTalkNode.OnPointerClick();
        }
		/// <summary>
		/// Clicks anywhere on the dialog are forwarded the same way as OnScreenTouch.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData)
		{
			OnScreenTouch();
		}
        public void OnTalkFinishCallBack()
        {
            Util.Action.CallOnce(ref OnFinish);
            this.Close();
        }

        #endregion
    }
}
