using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client side manager for the Storefront Module: fetched stores are kept for GetStore.
/// </summary>
public class drStorefront : MonoBehaviour {
	private List<drStore> stores = new List<drStore>();

	public IEnumerator FetchStore(int storeId) {
		drWWW www = new drWWW(drAPI.Call["FetchStore"]);
		www.Add("storeId", storeId);

		yield return www.Fetch();

		if (www.isSuccess) {
			stores.RemoveAll(s => s.id == storeId);
			stores.Add(new drStore(www.hashtable));
			drClient.Log("Fetched store " + storeId);
		}
	}

	/// <summary>
	/// Buys an item with a fresh token: fieldId and fieldInstanceId name the locker and slot that take
	/// the item, costId and costInstanceId the wallet that pays.
	/// </summary>
	public IEnumerator Buy(int itemId, int fieldId, int fieldInstanceId, int costId, int costInstanceId) {
		yield return drClient.Token.Generate();

		drWWW www = new drWWW(drAPI.Call["Buy"]);
		www.Add("_token", drClient.Token.GetToken());
		www.Add("itemId", itemId);
		www.Add("fieldId", fieldId);
		www.Add("fieldInstanceId", fieldInstanceId);
		www.Add("costId", costId);
		www.Add("costInstanceId", costInstanceId);

		yield return www.Fetch();

		if (www.isSuccess) {
			drClient.Log("Bought item " + itemId + ". New Balance: " + System.Convert.ToInt32(www.result));
		}
	}

	public drStore GetStore(int storeId) {
		foreach (drStore store in stores) {
			if (store.id == storeId)
				return store;
		}

		return null;
	}
}
