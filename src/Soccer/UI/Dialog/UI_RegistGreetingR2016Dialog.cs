/*
 * Reuses the registration greeting dialog's behaviour unchanged under a separate component type.
 */
using UnityEngine;

namespace Soccer.UI.Dialog
{
    public class UI_RegistGreetingR2016Dialog : UI_RegistGreetingDialog
    {
    }
}
