/*
 * Fills one substitution row with the outgoing and incoming names and category icons, then after
 * dispTime seconds sets the Animator's AnimNo to 1. Category values index CategoryIcons directly
 * and must lie within its length.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerChangeDemoPanelUI : MonoBehaviour {

	[SerializeField]
	private Text OldPlayerName;
	[SerializeField]
	private Text NewPlayerName;
	[SerializeField]
	private Image OldPlayerIcon;
	[SerializeField]
	private Image NewPlayerIcon;
	[SerializeField]
	private Sprite[] CategoryIcons;

	public void Setup( string oldPlayerName, int oldPlayerCategory, string newPlayerName, int newPlayerCategory, float dispTime )
	{
		OldPlayerName.text = oldPlayerName;
		NewPlayerName.text = newPlayerName;

		OldPlayerIcon.sprite = CategoryIcons[ oldPlayerCategory ];
		NewPlayerIcon.sprite = CategoryIcons[ newPlayerCategory ];

		StartCoroutine( UpdateProc(dispTime) );
	}

	IEnumerator UpdateProc( float waitTime )
	{
		yield return new WaitForSeconds( waitTime );

		// With no Animator, the row simply stays as shown.
		Animator anim = gameObject.GetComponent<Animator>();
		if (null != anim) {
			anim.SetInteger("AnimNo", 1);
		}
	}
}
