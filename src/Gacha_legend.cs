/*
 * Legend-card helpers. A card is a legend card when its CardType is 1, and the legend line effect
 * held in mR5LineGo is created, shown and hidden here.
 */
using UnityEngine;
using Soccer.Common;

public partial class Gacha : MonoBehaviour {
	// カードがレジェンドか
	private bool IsLegendCard( CardModel.Param card ) {
		if ( card.CardType == 1 ) {
			return true;
		}
        return false;
	}

	private void ShowEffectLineLegend(bool active = true)
	{
		if( null == this.mR5LineGo ) {
			return;
		}
		// Only the children of the effect's first child are switched, so the root and that first
		// child stay active.
		for ( int i = 0, max = mR5LineGo.transform.GetChild(0).childCount ; i < max ; ++i )
		{
			var child = mR5LineGo.transform.GetChild(0).GetChild(i);
			child.gameObject.SetActive(active);
		}
	}

	private void SetEffectLineR5L( bool isSingle = true ) {
		mR5LineGo = Instantiate( r5Effects[isSingle ? 1 : 2] );
		if ( null != mR5LineGo ) {
			ShowEffectLineLegend(false);
		}
	}
	
	private bool IsInLegend() {
		return ( 0 < GetLegendCardCount() );
	}

	private int GetLegendCardCount() {
		int legendCount = 0;
		for ( int i = 0, max = mGachaResultCards.Count ; i < max ; ++i ) {
			if ( mGachaResultCards[i].CardType == 1 ) {
				++legendCount;
			}
		}
		return legendCount;
	}
}
