using UnityEngine;

/// <summary>
/// 選択中の建物の移動カーソル. Follows the selected TownObj; hidden while nothing is selected.
/// </summary>
public class MovCursor : MonoBehaviour
{
	private TownObj mOwner;

	public void SetOwner(TownObj owner)
	{
		mOwner = owner;
		SetVisible(owner != null);
		LateUpdate();
	}

	private void SetVisible(bool visible)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(visible);
		}
	}

	private void LateUpdate()
	{
		if (mOwner != null)
		{
			transform.position = mOwner.transform.position;
		}
	}
}
