/*
 * Positions a waiting popup in front of a transform and destroys it on Close.
 */
using UnityEngine;

public class PopupWaitPhoto : MonoBehaviour {
	public void ShowPopup(Transform trans, float y, float zDelta) {
		transform.position = new Vector3(0f, y, trans.position.z + zDelta);
	}
	public void Close() {
		DestroyImmediate(gameObject);
	}
}
