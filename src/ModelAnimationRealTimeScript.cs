using UnityEngine;

/// <summary>
/// Animation an image update in real time.
/// </summary>
public class ModelAnimationRealTimeScript : MonoBehaviour
{

	[SerializeField]
	private string[] AnimationNames;
	private float RealTimeTmp;

	void Awake()
	{
		// The start point is set here so the first Update delta is not measured from startup.
		RealTimeTmp = Time.realtimeSinceStartup;
	}

	void Update()
	{
		float deltaTime = Time.realtimeSinceStartup - RealTimeTmp;
		RealTimeTmp = Time.realtimeSinceStartup;

		// If image is paused, play the animation in real time.
		if (Time.deltaTime == 0)
		{
			for (int i = 0; i < AnimationNames.Length; i++)
			{
				GetComponent<Animation>()[AnimationNames[i]].time += deltaTime;
				if (GetComponent<Animation>()[AnimationNames[i]].time > GetComponent<Animation>()[AnimationNames[i]].length)
				{
					GetComponent<Animation>()[AnimationNames[i]].time = GetComponent<Animation>()[AnimationNames[i]].length;
				}
			}
		}
	}
}
