/*
 * Reuses UI_SelectFilterListDialog as is, under a separate component type.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_SelectFilterListSkillDialog : UI_SelectFilterListDialog
	{
	}
}
