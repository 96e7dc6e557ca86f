/*
 * Draws a scrollable single-row window of achievement icons, showing either only the local user's
 * earned achievements or all game achievements with the unearned ones greyed out.
 */
using UnityEngine;

class drAchievementsGUI : drGUI, IdrGUI {
	drAchievement[] achievements;
	bool awardedOnly;
	
	public drAchievementsGUI() : this(false) {}
	
	/**
	 * @param awardedOnly Only display achievements awarded to the users
	 */
	public drAchievementsGUI(bool awardedOnly) {
		this.awardedOnly = awardedOnly;
		
		if(awardedOnly) {
			// Only the array reference is stored here, so this window does not see it if the
			// user's achievements array is later replaced.
			achievements = drClient.User.localUser.achievements;
		} else {
			achievements = drClient.Achievement.gameAchievements;
		}
		
		drGUI.windowTitle = "Achievements";
	}
	
	public new void OnGUI() { OnGUI(windowRect); }	
	public new void OnGUI(Rect rect) {
		GUILayout.Window(windowId, rect, Window, drGUI.windowTitle);
	}
	
	public new void Window(int windowId) {		
		scrollPos = GUILayout.BeginScrollView(scrollPos);
		GUILayout.BeginHorizontal();
		
		foreach(drAchievement achievement in achievements) {
			
			if(!awardedOnly && !drClient.User.localUser.HasAchievement(achievement)) {
				GUI.enabled = false;
			}
			
			GUIContent c = new GUIContent(achievement.icon, achievement.description);
			GUILayout.Label(c, GUI.skin.box, GUILayout.ExpandWidth(true));
			
			// Reset after each icon so that one disabled icon does not also disable the next icon
			// or the rest of the window.
			GUI.enabled = true;			
		}

		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		WindowEnd();
	}
}
