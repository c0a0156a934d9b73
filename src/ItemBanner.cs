/*
 * Shows one item-effect banner: Awake looks up the multiplier image, gauge and remaining-time
 * label, caches every child Graphic (inactive ones included) and hides them; SetData fills those
 * parts, and SetVisible shows or hides the banner by toggling the cached graphics.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemBanner : MonoBehaviour {

	private const string FORMAT_REST_TEXT_MIN  = "のこり {0}分" ;
	private const string FORMAT_REST_TEXT_SEC = "のこり {0}秒" ;

	[SerializeField]
	private Sprite[] m_MultipleSprites;

	private Image m_MultipleImage;
	private Image m_MultipleGauge;
	private Text m_RestText;

	private Graphic[] graphicList;
	
	private void Awake() {
		Transform root = this.transform ;

		m_MultipleImage = root.FindChild( "Banner/MultipleText" ).GetComponent<Image>();
		m_MultipleGauge = root.FindChild("Background/Gauge").GetComponent<Image>() ;
		m_RestText = root.FindChild( "RestTimeText" ).GetComponent<Text>() ;

		graphicList = this.gameObject.GetComponentsInChildren<Graphic>(true) ;
		SetVisible(false) ;
	}

	public void SetData( UI_ItemBanner.MultipleType type , float rest , long max ) {
		m_MultipleImage.sprite = m_MultipleSprites[(int)type] ;
		m_MultipleGauge.fillAmount = rest / max ;
		// Above 60 seconds the label shows whole minutes, truncated, so rest 150 gives 2; at 60 or
		// less it shows whole seconds.
		if (rest > 60) {
			m_RestText.text = string.Format( FORMAT_REST_TEXT_MIN , (int)(rest / 60)  ) ;
		} else {
			m_RestText.text = string.Format( FORMAT_REST_TEXT_SEC , (int)rest ) ;
		}
	}

	public void SetVisible( bool visible ) {
		if (graphicList == null) {
			return ;
		}
		for(int i = 0; i < graphicList.Length ; i++ ) {
			graphicList[i].enabled = visible ;
		}
	}

	
}
