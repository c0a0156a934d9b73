/*
 * Shows a town character's tap message in a balloon. Touching the panel or pressing back runs the
 * caller's callback and then opens the town menu. Create stores the character and callback in
 * static fields before creating the dialog, because Awake reads the message from the stored
 * character. Those fields are shared by every instance and replaced on each Create call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Soccer.Common;

namespace Soccer.UI
{
    namespace Dialog
    {


        public class UI_TownBalloonDialog : UI_TownDialog
        {
            private static Action onClose = null;
            private static TownChr targetTownChr = null;
            //----------------------------------------------------------------
            public override void Open()
            {


            }

            //----------------------------------------------------------------
            public override void Close()
            {
                base.Close();
            }

            //----------------------------------------------------------------
            protected override void Awake()
            {
                base.Awake();

                Text text = TransformTool.GetTargetTransformEquals(transform, "TextMsg").GetComponent<Text>();
                text.text = targetTownChr.TapMsg;

            }

            //----------------------------------------------------------------
            public void OnTouchPanel(UnityEngine.Object obj)
            {
                // The stored callback runs before the town menu is created, here and in
                // OnBackButton alike.
                onClose();
                UI_TownMenuDialog.Create();
            }

            public override void OnBackButton()
            {
                onClose();
                UI_TownMenuDialog.Create();
            }

            //-----------------------------------------------------------------
            public static void Create(TownChr tc ,Action onClose)
            {
                targetTownChr = tc;
                UI_TownBalloonDialog.onClose = onClose;

                Singleton<UIManager>.I.CreateDialog<UI_TownBalloonDialog>
                    (ResourceInfo.UI.TownDialog.CreateTownBalloonDialog());
            }

        }

    }
}
