/*
 * Adds nothing to UI_SelectFilterListDialog; it only provides a distinct component type.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_SelectFilterListRarityDialog : UI_SelectFilterListDialog
	{
	}
}
