// Stand-in for the native store-page plug-in (storeManager): prints the product page it would open.
using UnityEngine;

public static class storeManager
{
	public static void showStoreWithProduct(string productId)
	{
		Debug.Log("Store page: " + productId);
	}
}
