/*
 * Identical to UI_SelectFilterListDialog apart from being its own component type.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_SelectFilterListYearDialog : UI_SelectFilterListDialog
	{
	}
}
