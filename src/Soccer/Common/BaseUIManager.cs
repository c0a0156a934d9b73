/*
 * Keeps a pool of UI objects keyed by an integer type and a per-type index, showing and hiding
 * them by toggling their active state rather than creating them. RequestShow takes the first
 * unused entry of a type, places and activates it, and returns its index, which RequestHide needs
 * later to find that entry again. Entries marked for auto-hide are polled every frame, and once
 * nothing in their hierarchy is still animating, the callback runs and the entry is hidden. No
 * code here adds entries to mInfoList, and the release methods destroy and drop them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soccer.Common
{
    public class BaseUIManager<T> : Singleton<T> where T : Singleton<T>
    {
        /// <summary>
        /// One pooled object; mIsUse is set by RequestShow and cleared by Hide, and only entries
        /// with it unset can be handed out again.
        /// </summary>
        protected class Info
        {
            public int mType;
            public int mSameIndex;
            public bool mIsUse;
            public GameObject mObject;
            public bool mAutoHide;
            public Action mAutoHideCallback;
        }
        /// <summary>
        /// Passed to SearchInfo as the index, it matches any index; RequestShow also returns it
        /// when every entry of the type is in use.
        /// </summary>
        public static readonly int SAME_INDEX_NONE = -1;


        [SerializeField]
        protected GameObject[] mParent0;
        [SerializeField]
        protected GameObject[] mParent1;


        protected List<Info> mInfoList = new List<Info>();

        /// <summary>
        /// Hiding only clears flags and never removes entries, so the list length stays fixed
        /// during this loop.
        /// </summary>
        private void Update()
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                Info info = mInfoList[i];
                if (info.mAutoHide)
                {
                    //再生中か
                    if (!CheckPlaying(info.mObject.transform, false,true))
                    {
                        //再生中でなければ、自動でHideする
                        //ActiveをFalseにした後にコールバックを呼ぶと
                        //真フラグ回転するとかあり得る。
                        if(info.mAutoHideCallback != null)
                        {
                            info.mAutoHideCallback.Invoke();
                        }
                        RequestHide(info.mType,info.mSameIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the transform tree depth first; once playing is true, each later call skips all
        /// checks and returns true at once.
        /// </summary>
        private bool CheckPlaying(Transform t,bool playing=false, bool checkParticle = true)
        {
            if (!playing)
            {
                //アニメーション
                Animation ani = t.GetComponent<Animation>();
                if(ani != null && ani.enabled && ani.isPlaying)
                {
                    playing = true;
                }
                Animator ator = t.GetComponent<Animator>();
                // An enabled Animator on layer 0 counts as finished at 0.99 of its state, so
                // normalizedTime 0.5 counts as playing and 1.0 as done; it also stops particle
                // checks for this object and all its children.
                if (ator != null && ator.enabled)
                {
                    //アニメータがあるときはパーティクルはみない
                    checkParticle = false;

                    //アニメータは終了しているか
                    if(ator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.99f)
                    {
                        playing = true;
                    }

                }

                //パーティクル
                if (checkParticle)
                {
                    ParticleSystem ps = t.GetComponent<ParticleSystem>();
                    if (ps != null && ps.isPlaying)
                    {
                        playing = true;
                    }
                }
                // Children receive the current flags, so particles under an object with an enabled
                // Animator are never checked.
                for (int i = 0; i < t.childCount; i++)
                {
                    if (CheckPlaying(t.GetChild(i), playing, checkParticle))
                    {
                        playing = true;
                    }
                }
            }
            return playing;
        }


        public void ReleaseObject(int type)
        {
            // Runs backwards so that RemoveAt does not shift an unvisited entry into the slot just
            // checked.
            for (int i = mInfoList.Count - 1; 0 <= i; i--)
            {
                if (mInfoList[i].mType == type)
                {
                    if (mInfoList[i].mObject != null) Destroy(mInfoList[i].mObject);
                    mInfoList.RemoveAt(i);
                }
            }
        }

        public void ReleaseObjectAll()
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                Destroy(mInfoList[i].mObject);
            }
            mInfoList.Clear();
        }

        /// <summary>
        /// Returns the first match in list order, or null; with checkUse, entries already in use
        /// are skipped.
        /// </summary>
        protected Info SearchInfo(int type, int sameIndex = -1, bool checkUse = false)
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                if (mInfoList[i].mType != type) continue;
                if (sameIndex != SAME_INDEX_NONE && mInfoList[i].mSameIndex != sameIndex) continue;
                if (checkUse && mInfoList[i].mIsUse) continue;
                return mInfoList[i];
            }
            return null;
        }

        public int RequestShow(int type, float posx = 0, float posy = 0, bool autoHide = false, Action autoHideCallback=null)
        {
            int index = SAME_INDEX_NONE;

            // Any index, free entries only: if type 3 has indices 0 and 1 and 0 is shown, this
            // returns index 1.
            Info info = SearchInfo(type, -1, true);
            if (info != null)
            {
                Vector3 pos = new Vector3(posx, posy, 0);
                info.mObject.transform.localPosition = pos;
                info.mObject.SetActive(true);
                info.mAutoHide = autoHide;
                info.mAutoHideCallback = autoHideCallback;
                info.mIsUse = true;
                index = info.mSameIndex;
            }

            return index;
        }

        public void SetAnimationTrigger(int type, string triggerName="Next", bool autoHide = false, Action autoHideCallback = null)
        {
            // Default arguments match the first entry of the type, whether it is shown or not.
            Info info = SearchInfo(type);
            if (info != null)
            {                
                info.mAutoHide = autoHide;
                info.mAutoHideCallback = autoHideCallback;
                Animator animator = info.mObject.GetComponent<Animator>();
                if (animator != null)
                {
                    animator.SetTrigger(triggerName);
                }
            }
        }

        /// <summary>
        /// A null info does nothing, so RequestHide with a type and index that match nothing has no
        /// effect.
        /// </summary>
        private void Hide(Info info)
        {
            if (info != null)
            {
                if(info.mObject != null)
                {
                    info.mObject.SetActive(false);
                    //念のためローカル座標を初期化する
                    info.mObject.transform.localPosition = Vector3.zero;
                }
                info.mAutoHide = false;
                info.mAutoHideCallback = null;
                info.mIsUse = false;
            }           
        }

        public void RequestHide(int type, int sameIndex)
        {
            Info info = SearchInfo(type, sameIndex);
            Hide(info);
        }

        public void RequestHideAll()
        {
            for (int i = 0; i < mInfoList.Count; i++)
            {
                Hide(mInfoList[i]);
            }
        }

        /// <summary>
        /// The default index here is 0, not SAME_INDEX_NONE, so omitting it checks only index 0.
        /// </summary>
        public bool IsActive(int type, int sameIndex = 0)
        {
            Info info = SearchInfo(type, sameIndex);
            if (info != null)
            {
                if (info.mObject.activeSelf) return true;
            }
            return false;
        }

        public bool IsLoaded(int type, int sameIndex = 0)
        {
            Info info = SearchInfo(type, sameIndex);
            return (info != null);
        }
    }
}
