using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The client's log. Lines go to Debug.Log when verboseOutputInDebugLog is set and to the on-screen
/// list when verboseOutputInConsole is set; consoleToggleKey shows and hides the list.
/// </summary>
public class drConsole : MonoBehaviour {
	private List<string> lines = new List<string>();
	private bool visible;
	private Vector2 scrollPos;

	public void Log(object message) {
		Log(message == null ? "Null" : message.ToString(), LogType.Log);
	}

	public void Log(string message, LogType type) {
		if (type != LogType.Log) {
			message = type + ": " + message;
		}
		if (drClient.verboseOutputInDebugLog) {
			Debug.Log(message);
		}
		if (drClient.verboseOutputInConsole) {
			lines.Add(message);
		}
	}

	public void DeprecationWarning(string oldName, string newName) {
		Log(oldName + " is deprecated. Use " + newName + " instead.", LogType.Warning);
	}

	private void Update() {
		if (Input.GetKeyDown(drClient.consoleToggleKey)) {
			visible = !visible;
		}
	}

	private void OnGUI() {
		if (!visible) return;

		GUILayout.BeginArea(new Rect(10, 10, Screen.width - 20, Screen.height / 2), "Console", GUI.skin.box);
		GUILayout.Space(15);
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		foreach (string line in lines) {
			GUILayout.Label(line);
		}
		GUILayout.EndScrollView();
		GUILayout.EndArea();
	}
}
