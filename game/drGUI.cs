using UnityEngine;

/// <summary>
/// Base for the debug windows: every subclass shares one window id and the static title and margin,
/// so only one of these windows is meant to be on screen at a time.
/// </summary>
abstract class drGUI {

	// The close button at the top right for the open GUI.
	const int closeButtonWidth = 20;
	const int closeButtonHeight = 15;
	static GUIStyle closeButtonStyle;
	
	// Any id > 2048 for non-ixravia windows.
	protected const int windowId = 87654321;
	
	// Window Title
	static string _windowTitle = "";
	public static string windowTitle {
		protected get {return _windowTitle;}
		set {_windowTitle = value;}
	}
	
	// Window Margin
	static int _windowMargin = 20;
	public static int windowMargin {
		protected get {return _windowMargin;}
		set {_windowMargin = value;}
	}
	
	// The margin that the GUI has offset from the viewport edge.
	protected Rect windowRect {
		get {
			// Margin is taken off both sides, e.g. a 1280x720 screen with margin 20 gives a
			// 1240x680 window at (20, 20).
			float width = Screen.width - 2 * windowMargin;
			float height = Screen.height - 2 * windowMargin;
			Rect rect = new Rect(windowMargin, windowMargin, width, height);
			return rect;
		}
	}

	// Where we scroll to in a scroll view.
	protected Vector2 scrollPos;

	// End the drawing of this window. 
	// Draw the close button in the top right corner.  
	protected void WindowEnd() {
		
		///////////////////////////////////////////////////////
		// First create the close button style.
		
		// Create the style if necessary.
		if (closeButtonStyle == null) {
			// Built lazily inside OnGUI because GUI.skin can only be read during a GUI call; the
			// style is static and shared by all windows.
			closeButtonStyle = new GUIStyle(GUI.skin.button);
			closeButtonStyle.fixedHeight = closeButtonHeight;
			closeButtonStyle.margin = new RectOffset();
			closeButtonStyle.padding = new RectOffset();
		}
		
		///////////////////////////////////////////////////////
		// Add the Close button for the window.
		Rect closeButtonRect = new Rect(
			windowRect.width - closeButtonWidth - 13, // 13 is the padding between right edge and the button edge.
			7, // for aesthetics.
			closeButtonWidth,
			closeButtonHeight
		);
		// The rect is in window-local coordinates, so the x offset is measured from the window
		// width rather than the screen.
		if (GUI.Button(closeButtonRect, "x", closeButtonStyle)) {
			drClient.Gui.ResetGUI();
		}
		
		// Focus on the GUI
		GUI.FocusWindow(windowId);
	}
}
