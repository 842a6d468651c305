/*
 * Base for cloud save stores: defines status codes for sign-in, load and save results and info
 * messages, which are reported with a detail string through storeDelegate.
 */
using UnityEngine;

public abstract class CloudStoreInterface : MonoBehaviour {
	public const int STATUS_AUTH_SUCCESS = 100;
	public const int STATUS_AUTH_FAILED = 200;
	public const int STATUS_LOAD_SUCCESS = 300;
	public const int STATUS_LOAD_FAILED = 400;
	public const int STATUS_SAVE_SUCCESS = 500;
	public const int STATUS_SAVE_FAILED = 600;
	public const int STATUS_INFO = 900;
	

	public delegate void storeDelegate(int status, string detail);
}
