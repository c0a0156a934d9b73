using UnityEngine;
using UnityEngine.Events;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// Implementers receive the icon that was picked as the only argument.
	/// </summary>
	public interface UI_PlayerChangeInGameIconInterface
	{
		void PickIcon(UI_PlayerChangeInGameIcon icon);
	}
}
