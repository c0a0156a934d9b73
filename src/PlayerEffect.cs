using UnityEngine;

public class PlayerEffect : MonoBehaviour
{
	float lifeTIme;
	// Use this for initialization
	void Start ()
	{
		lifeTIme = 1.0f;
	}

	// Update is called once per frame
	void Update ()
	{
		// Counts down one second of TimeManager 3D time, so pausing that clock also holds the
		// effect alive.
		lifeTIme -= Singleton<TimeManager>.I.DeltaTime3D;
		if (lifeTIme < 0)
		{
			Destroy(gameObject);
		}
	}
}
