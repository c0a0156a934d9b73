/*
 * Fills one roulette prize entry by loading the prize icon into prizeImage through Rou.LoadIcon
 * and writing the prize names, one per line, into decsText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_RoulettePrize : MonoBehaviour {
	[SerializeField]
	private	Image	prizeImage;
	[SerializeField]
	private Text	decsText;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetPrize( Rou.RouletteInfo.Prize prize ){
		Rou.LoadIcon( prizeImage, prize.itemType, prize.iconId, true );

		// For itemType 5 the icon's X scale is multiplied by 0.75 relative to its current value,
		// so repeated calls keep shrinking it: 1, then 0.75, then 0.5625.
		if ( prize.itemType == 5 ){
			prizeImage.transform.SetLocalScaleX( prizeImage.transform.localScale.x * 0.75f );
		}

		string	text	= string.Empty;

		// The count comes from items, but names is indexed, so names needs at least as many
		// entries. Two items with names A and B produce "A\nB".
		for ( int i = 0;i < prize.items.Count;i++ ){
			if ( 0 < i ){
				text	+= "\n";
			}
			text	+= prize.names[i];
		}

		decsText.text	= text;
	}
}
