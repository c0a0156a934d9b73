/*
 * A dialog with no content logic of its own. Init stores the close callback. Close destroys the
 * object, runs the callback once if one is set and fades the screen back in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Soccer.Common;
using Soccer.UIScene;
using Soccer.Common.Util;
using DG.Tweening;

namespace Soccer.UI.Dialog
{
    public class UI_LeagueFriendDetailDialog : UI_DialogAbstract
    {
        public System.Action onClose;

        public UI_LeagueFriendDetailDialog()
        {

        }

        protected override void Awake()
        {
            base.Awake();
        }

        public override void Open()
        {
            
        }

        public override void Close()
        {
            Destroy(this.gameObject);
            if(onClose != null)
            {
                Soccer.Common.Util.Action.CallOnce(ref onClose);
            }
            // The fade-in runs whether or not a callback was given.
            UIManager.I.UIFade.In();
        }

        public void Init(System.Action close) 
        {
            onClose = close;
        }
    }
}
