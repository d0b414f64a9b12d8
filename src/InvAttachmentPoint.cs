using UnityEngine;

/// <summary>
/// Attach this script to an empty child, in closest proximity to the point of interest
/// on a 3D model (for example right above the head of the character).
/// It's used to instantiate visual prefabs equipped by the player -- a hat, a sword, shield, etc.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	/// <summary>
	/// Just for convenience, an item equipment slot is specified here.
	/// It can be checked with the InvGameItem.slot when something is equipped.
	/// </summary>

	public InvBaseItem.Slot slot = InvBaseItem.Slot.None;

	/// <summary>
	/// Remembering the last prefab lets repeated calls with the same prefab be skipped.
	/// </summary>
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Instantiate the specified prefab and parent it to this object.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again creates nothing and returns the existing child.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old model is removed before a new one is made. Passing null only removes it.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;

				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform ct = mChild.transform;

				// Parents the model, then resets its local transform so it sits exactly at this
				// point, aligned with it, at unit local scale.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
