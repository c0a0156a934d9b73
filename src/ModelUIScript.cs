using UnityEngine;

public class ModelUIScript : MonoBehaviour {
	
	private bool KillFlag;

	// Use this for initialization
	void Start () {
		// キルフラグオフ
		KillFlag = false;
	}
	
	// Update is called once per frame
	void Update () {
		// キルフラグが経ったら
		if( KillFlag ) {
			// The object is destroyed on the Update after EraseKill, not immediately.
			Destroy(gameObject);
		}
	}

	public void EraseKill()
	{
		KillFlag = true;
	}
}
