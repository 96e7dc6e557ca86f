using System.Collections;
using UnityEngine;

/// <summary>
/// Save starts its own coroutine and returns it, while Load and Clear return iterators that the
/// caller must start.
/// </summary>
public class drDataStore : MonoBehaviour {
	/** Save local user data.
	 * @param userData Any JSON-compatible object.
	 */
	public Coroutine Save(object userData) {
		// Passing null omits the userId field, so the server targets the local user.
		return Save(null, userData);
	}

	/** Save any user's data.
	 * @param userId Merchant specific user identifier.
	 * @param userData Any JSON-compatible object.
	 */
	public Coroutine Save(int? userId, object userData) {
		string s = drJSON.JsonEncode(userData);
		return StartCoroutine(SaveString(userId, s));
	}

	/** Save any user's data as a string.
	 * @param userId Merchant specific user identifier.
	 * @param saveData The string to save on the player's account.
	 */
	public IEnumerator SaveString(int? userId, string saveData) {
		drWWW request = new drWWW(drAPI.Call["SaveString"]);
		request.Add("data", saveData);

		if(userId.HasValue)
			request.Add("userId", userId.Value);

		// Fetch
		yield return request.Fetch();
		if(request.isSuccess) {
			// Only a result of exactly 1 counts as a save; any other value is logged as a failure.
			// When isSuccess is false nothing is logged at all.
			if(System.Convert.ToInt32(request.result) == 1) {
				drClient.Log("Saved data for user " + userId);
			} else {
				drClient.Log("Could not save data for user " + userId);
			}	
		}
	}

	/** Load local user data. */
	public IEnumerator Load() {
		yield return StartCoroutine(Load(null));
	}
	
	/** Load any user's data.
	 * @param userId Merchant specific user identifier.
	 */
	public IEnumerator Load(int? userId) {
		drWWW request = new drWWW(drAPI.Call["Load"]);

		if(userId.HasValue)
			request.Add("userId", userId.Value);

		// Fetch
		yield return request.Fetch();
		if(request.isSuccess) {
			// An empty result ends the coroutine before any record is touched, so previously
			// loaded data is kept.
			if(request.result.ToString().Length < 1) {
				drClient.Log("You have no data to load");
				yield break;
			}

			// A given userId writes the loaded string onto that player's record; without one it
			// lands on the local user.
			if(userId.HasValue) {
				drUser user = drClient.User.GetUser(userId.Value);
				user.data = request.result.ToString();
			} else {
				drUser user = drClient.User.localUser;
				user.data = request.result.ToString();
			}
			drClient.Log("Loaded your data: " + request.result.ToString());
		}
	}
	
	/** Clear all user data. This cannot be undone. */
	public IEnumerator Clear() {
		// Prepare WWW
		drWWW request = new drWWW(drAPI.Call["Clear"]);
		
		// Attempt to fetch
		yield return request.Fetch();
		
		// Process results if not disconnected
		if(request.isSuccess) {
			// Local data is cleared only when the server answers 1, so a refused clear leaves the
			// local copy unchanged.
			if(System.Convert.ToInt32(request.result) == 1) {
				drClient.User.localUser.ClearData();
				drClient.Log("Cleared your data.");
			} else {
				drClient.Log("You have no data to load");
			}

		}
	}
	
	/*** Deprecated Data Functions ***/
	[System.Obsolete("Use drDataStore.Clear instead.")]
	public IEnumerator ClearMyData() {
		drClient.Console.DeprecationWarning("drDataStore.ClearMyData", "drDataStore.Clear");
		yield return StartCoroutine(Clear());
	}
	
	[System.Obsolete("Use drDataStore.Load instead.")]
	public IEnumerator LoadById(int? userId) {
		drClient.Console.DeprecationWarning("drDataStore.LoadById", "drDataStore.Load");
		yield return StartCoroutine(Load(userId));
	}

	/// <summary>
	/// Counts the web requests in flight; drClient.Start waits for none to be left, failed ones
	/// included, before the client is ready.
	/// </summary>
	public class drWebRequestRoutines {
		private static int running;

		public static bool isReady {
			get { return running == 0; }
		}

		public static void Begin() {
			running++;
		}

		public static void End() {
			running--;
		}
	}
}
