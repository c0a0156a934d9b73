/*
 * An empty debug dialog whose Open and enemy-match handler do nothing and whose Close destroys its
 * own GameObject.
 */
using Soccer.Common;
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_DebugEnemyDeckMatchDialog : UI_DialogAbstract
    {
        public UI_DebugEnemyDeckMatchDialog()
        {
        }

        public override void Open()
        {
        }

        public override void Close()
        {
            GameObject.Destroy(this.gameObject);
        }

        public void OnEnemyMatchButton()
        {
        }
    }
}
