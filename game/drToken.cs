using System.Collections;
using UnityEngine;

/// <summary>
/// Transaction tokens: Generate fetches a fresh one, good for drClient.tokenExpiry seconds, and
/// GetToken hands it to the next wallet or store call.
/// </summary>
public class drToken : MonoBehaviour {
	private string token = "";

	public Coroutine Generate() {
		return StartCoroutine(GenerateCoroutine());
	}

	private IEnumerator GenerateCoroutine() {
		drWWW www = new drWWW(drAPI.Call["Generate"]);
		www.Add("expiry", drClient.tokenExpiry);

		yield return www.Fetch();

		// A failed request leaves no token, so the next call is refused rather than reusing an old one.
		token = "";
		if (www.isSuccess) {
			token = www.hashtable["token"].ToString();
			drClient.Log("Generated a transaction token.");
		}
	}

	public string GetToken() {
		return token;
	}
}
