/*
 * Drives Android runtime permission checks through an AndroidPermission helper that Start creates
 * once and wires to five handlers. CheckPermissions requests any denied entries of permissions,
 * after the popup closes if one is set; when none are denied, it starts the plugin with the device
 * id. OnRequestResult quits if a denied permission is in needPermissions.
 */
using UnityEngine;

public class PermissionTest : MonoBehaviour {
	private AndroidPermission permissionCheck;

	private const int SINGLE_PERMISSION = 0;
	private const int MULTIPLE_PERMISSION = 1;

	public PermissionPopup popup;

	public string permission;
	public string[] permissions;
	public string[] needPermissions;

	void Start()
	{
		if(permissionCheck == null) {
			permissionCheck = new AndroidPermission();
			permissionCheck.Init();
			permissionCheck.OnCheckExplainAction = OnCheckExplain;
			permissionCheck.OnCheckNonExplainAction = OnCheckNonExplain;
			permissionCheck.OnCheckAlreadyAction = OnCheckAlready;
			permissionCheck.OnCheckFailedAction = OnCheckFailed;
			permissionCheck.OnResultAction = OnRequestResult;
		}
	}

	public void CheckPermission()
	{
		if(permissionCheck != null && !string.IsNullOrEmpty(permission)) {
			permissionCheck.CheckPermission(permission, SINGLE_PERMISSION);
		}
	}

	public void CheckPermissions()
	{
		if(permissionCheck != null && permissions != null) {
			string[] deninedArray = permissionCheck.DeninedPermissions(permissions);

			if(deninedArray != null) {
				// An empty denied array means all are granted; a null one does nothing.
				if(deninedArray.Length <= 0) {
					AndroidJavaClass unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
					AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
					AndroidJavaObject contentResolver = activity.Call<AndroidJavaObject>("getContentResolver");
					AndroidJavaClass secure = new AndroidJavaClass ("android.provider.Settings$Secure");
					// The Settings.Secure android_id, read through the current activity's content
					// resolver, is the id passed to both init and open.
					string uuid = secure.CallStatic<string>("getString", contentResolver, "android_id");
					Nas.Plugin.Instance.init(false, uuid, "Warrior");
					Nas.Plugin.Instance.open(uuid);

					return;
				}

				if(popup != null) {
					// The request waits until popup.Hide invokes this callback.
					popup.Show(() => {
						permissionCheck.RequestPermissions(deninedArray, MULTIPLE_PERMISSION);
					});
				} else{
					permissionCheck.RequestPermissions(deninedArray, MULTIPLE_PERMISSION);
				}
			}
		}
	}

	public void OnCheckExplain(CheckEventArgs args)
	{
		if(permissionCheck != null) {
			// The dialog names the permission field, not args.permission.
			permissionCheck.ShowDialog(permission, SINGLE_PERMISSION, "Request Permission", "Need allow permission.");
		}
	}

	public void OnCheckNonExplain(CheckEventArgs args)
	{
		if(permissionCheck != null) {
			permissionCheck.RequestPermission(args.permission, SINGLE_PERMISSION);
		}
	}

	public void OnCheckAlready(CheckEventArgs args)
	{
	}

	public void OnCheckFailed(ErrorEventArgs errArgs)
	{
	}
	
	public void OnRequestResult(ResultEventArgs args)
	{
		if(args.denined.Length > 0) {
			bool needPermission = false;

			// Stops at the first match; e.g. denied [A, B] with needPermissions [B] matches at i =
			// 1 and quits.
			for(int i=0; i<args.denined.Length; ++i) {
				for(int j=0; j<needPermissions.Length; j++) {
					if(args.denined[i] == needPermissions[j]) {
						needPermission = true;
						break;
					}
				}

				if(needPermission == true) {
					break;
				}
			}

			if(needPermission == true) {
				Application.Quit();
			}
		}
	}
}
