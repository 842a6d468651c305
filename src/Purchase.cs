/*
 * Hands its product id to the in-app purchase component when IAPPurchase is called.
 */
using UnityEngine;


public class Purchase : MonoBehaviour
{
	public string productId;

	public ASInAppPurchase asiap;

	public void IAPPurchase()
	{
		asiap.purchase(productId);
	}
}
