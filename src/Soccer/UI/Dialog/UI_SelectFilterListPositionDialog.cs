/*
 * Inherits all behaviour from UI_SelectFilterListDialog unchanged, giving it its own component
 * type.
 */
using UnityEngine;
using Soccer.Common;

namespace Soccer.UI.Dialog
{
	public class UI_SelectFilterListPositionDialog : UI_SelectFilterListDialog
	{
	}
}
