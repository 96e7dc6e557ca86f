using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Client side manager for the Lockers Module: fetched lockers are kept for GetLocker.
/// </summary>
public class drLockers : MonoBehaviour {
	private List<drLocker> lockers = new List<drLocker>();

	public IEnumerator FetchLocker(int lockerId) {
		drWWW www = new drWWW(drAPI.Call["FetchLocker"]);
		www.Add("lockerId", lockerId);

		yield return www.Fetch();

		if (www.isSuccess) {
			// A cached locker keeps its object and only has its items replaced.
			drLocker locker = GetLocker(lockerId);
			if (locker == null) {
				lockers.Add(new drLocker(lockerId, www.arrayList));
			} else {
				locker.ReplaceItems(www.arrayList);
			}
			drClient.Log("Fetched locker " + lockerId);
		}
	}

	public drLocker GetLocker(int lockerId) {
		foreach (drLocker locker in lockers) {
			if (locker.id == lockerId)
				return locker;
		}

		return null;
	}
}
