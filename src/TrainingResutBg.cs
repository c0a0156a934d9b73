/*
 * At start, fades the child image named Bg from fully transparent to fully opaque over one second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TrainingResutBg : MonoBehaviour {

	// Use this for initialization
	void Start () {
		var bg = transform.FindChild("Bg").GetComponent<Image>();
		var color = bg.color;
		color.a = 0;
		bg.color = color;
		bg.DOFade(1,1);
	}
}
