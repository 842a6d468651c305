/*
 * Shows a popup and, when hidden, runs the callback given to Show once before deactivating.
 */
using UnityEngine;

public class PermissionPopup : MonoBehaviour {
	private System.Action callback;

	public void Show(System.Action hideCallback = null)
	{
		this.callback = hideCallback;
		this.gameObject.SetActive(true);
	}

	public void Hide()
	{
		if(this.callback != null) {
			this.callback();
			this.callback = null;
		}

		this.gameObject.SetActive(false);
	}
}
