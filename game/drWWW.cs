using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One call to the services' web API as the drAPI table describes it. Fields are added, Fetch is
/// yielded on, and the JSON answer is decoded into result, hashtable or arrayList.
/// </summary>
public class drWWW {
	public enum drMethod { GET, POST }

	private readonly API api;
	private readonly WWWForm form = new WWWForm();
	private string query = "";

	private bool _isSuccess;
	private object _result;

	public drWWW(API api) {
		this.api = api;
	}

	public bool isSuccess {
		get { return _isSuccess; }
	}

	public object result {
		get { return _result; }
	}

	public Hashtable hashtable {
		get { return _result as Hashtable; }
	}

	public ArrayList arrayList {
		get { return _result as ArrayList; }
	}

	/// <summary>
	/// GET calls send their fields in the query, POST calls in the form.
	/// </summary>
	public void Add(string name, object value) {
		string text = value.ToString();
		if (api.method == drMethod.POST) {
			form.AddField(name, text);
		} else {
			query += "&" + Uri.EscapeDataString(name) + "=" + Uri.EscapeDataString(text);
		}
	}

	public Coroutine Fetch() {
		return drClient.Util.StartCoroutine(FetchCoroutine());
	}

	private IEnumerator FetchCoroutine() {
		// The game's versionId and secretKey go with every call, and the IDE session when there is one.
		string url = drClient.apiUrl + "v" + api.version + "/" + api.path
			+ "?versionId=" + drClient.versionId + "&secretKey=" + Uri.EscapeDataString(drClient.secretKey ?? "")
			+ query + drUtil.session;

		drDataStore.drWebRequestRoutines.Begin();
		WWW www = (api.method == drMethod.POST) ? new WWW(url, form) : new WWW(url);
		yield return www;
		drDataStore.drWebRequestRoutines.End();

		if (www.error != null) {
			drClient.Log("Error: drWWW.Fetch(): " + api.function + ": " + www.error);
			yield break;
		}

		// The answer is {"success": true, "result": ...} or {"success": false, "error": "..."}.
		Hashtable answer = drJSON.JsonDecode(www.text) as Hashtable;
		if (answer == null) {
			drClient.Log("Error: drWWW.Fetch(): " + api.function + ": the answer is not JSON");
		} else if (true.Equals(answer["success"])) {
			_result = answer["result"];
			_isSuccess = true;
		} else {
			drClient.Log("Error: drWWW.Fetch(): " + api.function + ": " + answer["error"]);
		}
	}
}
