using UnityEngine;
using UnityEngine.Events;

namespace Soccer.UI.Dialog
{
	/// <summary>
	/// Receives drag notifications from player icons; the hosting dialog decides how a picked icon
	/// moves and what it swaps with.
	/// </summary>
	public interface UI_PlayerChangeInGameIconInterface
	{
		/// <summary>
		/// アイコンの選択を告知
		/// Implementers receive the icon that was picked as the only argument.
		/// </summary>
		void PickIcon( UI_PlayerChangeInGameIcon icon );

		/// <summary>
		/// Ends the current pick, returning any dragged icon to its slot.
		/// </summary>
		void ReleasePickIcon();
	}
}
