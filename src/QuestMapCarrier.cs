/*
 * Animates a bus or plane prop from one point to another with DOTween and returns the trip time.
 * Go finishes earlier tweens and runs the caller's prepare callback at once. It then scales the
 * prop up, moves it in two halves and calls complete when the second half ends.
 */
using UnityEngine;
using DG.Tweening;

public class QuestMapCarrier : MonoBehaviour {

	public enum Type
	{
		Bus,
		Plane,
	}

	public Type m_Type = Type.Bus;
	
	void Awake()
	{
		// Starts invisible; each trip scales it up and back down to zero.
		transform.localScale = Vector3.zero;
	}

	public float Go(Vector3 startPos, Vector3 goalPos, System.Action prepare, System.Action complete)
	{
		CompleteTween();
		prepare();

		// Trip time is distance over a fixed speed: 10 units/s for the bus and 20 for the plane.
		// For example, 15 units by bus gives 1.5 s, the midpoint is reached at 0.75 s and
		// shrinking starts at 1.3 s.
		float distance = (startPos - goalPos).magnitude;
		float motionTime = 0.0f;

		transform.position = startPos;

		switch(m_Type)
		{
			case Type.Bus:
			{
					Singleton<SoundUtil>.I.CallSE(120);
					motionTime = distance / 10.0f;
					transform.DOScale(Vector3.one / 3, 0.2f).SetEase(Ease.InCirc);
					transform.DOScale(Vector3.zero, 0.2f).SetDelay(motionTime - 0.2f).SetEase(Ease.OutCirc);
					transform.LookAt(goalPos);
					transform.DOMove((goalPos + transform.position)/ 2, motionTime / 2).SetEase(Ease.InCirc);
					transform.DOMove(goalPos, motionTime / 2).SetDelay(motionTime / 2).SetEase(Ease.OutCirc)
						.OnComplete(() =>
						{
							complete();
						});

					break;
			}
			case Type.Plane:
			{
					Singleton<SoundUtil>.I.CallSE(119);
					motionTime = distance / 20.0f;
					transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.InCirc);
					transform.DOScale(Vector3.zero, 0.2f).SetDelay(motionTime - 0.2f).SetEase(Ease.OutCirc);
					transform.LookAt(goalPos);
					transform.DOMove((goalPos + transform.position)/ 2 + Vector3.up * 10, motionTime / 2).SetEase(Ease.InCirc);
					transform.DOMove(goalPos, motionTime / 2).SetDelay(motionTime / 2).SetEase(Ease.OutCirc)
						.OnComplete(() =>
						            {
							complete();
						});

					break;
			}
		}
		return motionTime;
	}

	public void CompleteTween()
	{
		DG.Tweening.DOTween.Complete(this.transform);
	}
}
