using UnityEngine;
using System.Collections;

/// <summary>
/// Corner notification that fades in, waits, then fades out and destroys itself unless sticky.
/// </summary>
public class drNotification : MonoBehaviour {
	
	// A widget that contains what you see in the top right corner.
	
	// Just set the title and message and then instantiate it and destroy it when you want.
	
	// Position helpers.
	float margin = 10;
	float width = 200;
	float height = 60;
	
	// Icon passed with the notification info.
	Texture2D icon;
	
	// Text to display at the top of the notification.
	string title = "";

	// Text to display under the notification title.
	string message = "";
	
	// Notifications are sticky or not.
	bool sticky;
	
	// Fading.
	drFader fader = new drFader(.3f);
	
	// Pause between showing the notification and removing it.
	float pause = 2f;
	
	// Animate the entry of a notification, if not sticky, then animate out.
	IEnumerator Start() {
		// Start runs as a coroutine; sticky notifications stop after fading in and stay until
		// Remove or RemoveAfterFade is called.
		yield return fader.FadeIn();
		if (sticky) yield break;
		yield return new WaitForSeconds(pause);
		yield return RemoveAfterFade();
	}
	
	// Show the notification.
	void OnGUI() {
		
		// Set the skin
		if (drClient.guiSkin != null) {
			GUI.skin = drClient.guiSkin;
		}
		
		// GUI styling.
		Color color = Color.white;
		// Alpha from the fader drives the whole notification, so GUI.color carries the fade to
		// every control drawn after it.
		color.a = fader.alpha;
		GUI.color = color;
		
		// GUI Layout
		Rect rect = new Rect(Screen.width - width - margin, margin, width, height);
		// The title is drawn by the box style itself; the space below pushes the message under it.
		GUILayout.BeginArea(rect, title, GUI.skin.box);
		
			// Title offset.
			GUILayout.Space(15);
			
			// Message.
			GUILayout.Label(message);
		
		// Needs to end.
		GUILayout.EndArea();
		
	}
	
	// Set the text that the notification displays.
	public void SetInfo(string title, string message, Texture2D icon, bool sticky) {
		this.title = title;
		this.message = message;
		this.icon = icon;
		this.sticky = sticky;
	}
	
	// Remove after the notification fades out.
	public Coroutine RemoveAfterFade() {
		return StartCoroutine(RemoveAfterFadeCoroutine());
	}
	
	IEnumerator RemoveAfterFadeCoroutine() {

		yield return fader.FadeOut();
		Remove();
	}
	
	// Clean up.
	public void Remove() {
		// Destroys only this component, not its GameObject.
		Destroy(this);
	}

}
