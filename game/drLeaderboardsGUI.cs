using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window listing leaderboard entries, one tab per leaderboard when there is more than one.
/// </summary>
internal class drLeaderboardsGUI : drGUI, IdrGUI {

	// The leaderboards to display in the toolbar
	drLeaderboard[] leaderboards;
	int selectedLeaderboard;

	public drLeaderboardsGUI(drLeaderboard[] leaderboards) {
		this.leaderboards = leaderboards;
		
		/// Set the window title based on the leaderboards.
		if (windowTitle == "") {
			if (leaderboards.Length == 1) {
				windowTitle = leaderboards[0].name;
			}
			else {
				windowTitle = "Leaderboards";
			}
		}
		
	}
	
	///////////////////////////////////////////////////////////////
	// Configuration.
	
	// Width of different score columns.
	static int _scoreColWidth = 70;
	public static int scoreColWidth {
		private get { return _scoreColWidth; }
		set { _scoreColWidth = value; }
	}
	static int _valColWidth = 110;
	public static int valColWidth {
		private get { return _valColWidth; }
		set { _valColWidth = value; }
	}
	

	///////////////////////////////////////////////////////////////
	// GUI Code.
	
	// Draw the window in the default rect.
	public void OnGUI() {
		OnGUI(windowRect);
	}
	
	// Draw the window in the given rect.
	public void OnGUI(Rect rect) {
		GUILayout.Window(windowId, rect, Window, windowTitle);
	}
	
	// Define the controls for this type of window.
	public void Window(int windowId) {
		
		// No leaderboards stored, let them know!
		if (leaderboards.Length == 0) {
			GUILayout.Label("There are no leaderboards to display.");
			return;
		}
				
		// Display leaderboard names as a toolbar if more than one.
		List<GUIContent> leaderboardTabs = new List<GUIContent>(leaderboards.Length);
		foreach (drLeaderboard ldr in leaderboards) {
			GUIContent tab = new GUIContent(ldr.name, ldr.description);
			leaderboardTabs.Add(tab);
		}
		// With a single leaderboard no toolbar is drawn and selectedLeaderboard stays 0.
		if (leaderboards.Length > 1) {
			selectedLeaderboard = GUILayout.Toolbar(selectedLeaderboard, leaderboardTabs.ToArray());
		}
		
		// Display the currently selected leaderboard.
		drLeaderboard ld = leaderboards[selectedLeaderboard];
		
		/// Start leaderboard horizontal.
		GUILayout.BeginHorizontal();
		
		// Headings
		drGUIs.ColumnHeading("Name");
		// Name has no width so it takes the space the fixed-width columns leave.
		drGUIs.ColumnHeading("Score", scoreColWidth);

		
		// Headings: values
		if (ld.val1Name != "") {
			drGUIs.ColumnHeading(ld.val1Name, valColWidth);
		}
		if (ld.val2Name != "") {
			drGUIs.ColumnHeading(ld.val2Name, valColWidth);
		}
		if (ld.val3Name != "") {
			drGUIs.ColumnHeading(ld.val3Name, valColWidth);
		}

		// End leaderboard horizontal
		GUILayout.EndHorizontal();
		
		// Scroll view.
		scrollPos = GUILayout.BeginScrollView(scrollPos);

		// One row per entry with name, score and the named values.

		foreach (drLeaderboardEntry entry in ld.entries) {
			
			// Start entry horizontal.
			GUILayout.BeginHorizontal();
			
			// Name: Label as box.
			string name = "";
			// Platform name is preferred when the user has platform info, otherwise the backend
			// username.
			if (entry.user.hasPlatformInfo) {
				name = entry.user.platformName;
			} else {
				name = entry.user.username;
			}
			GUILayout.Label(name, GUI.skin.box);
			
			// Score, label as box.
			GUILayout.Label(entry.score.ToString(), GUI.skin.box, GUILayout.Width(scoreColWidth));
			
			// Value1, label as box.
			if (ld.val1Name != "") {
				GUILayout.Label(entry.val1, GUI.skin.box, GUILayout.Width(valColWidth));
			}

			// Value2, label as box.
			if (ld.val2Name != "") {
				GUILayout.Label(entry.val2, GUI.skin.box, GUILayout.Width(valColWidth));
			}
			

			// Value3, label as box.
			if (ld.val3Name != "") {
				GUILayout.Label(entry.val3, GUI.skin.box, GUILayout.Width(valColWidth));
			}
			
			// End horizontal to add the next entry.
			GUILayout.EndHorizontal();
			
		}
		
		GUILayout.EndScrollView();
		
		// Close button and window focus.
		WindowEnd();
		
	}

}
