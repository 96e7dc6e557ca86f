using UnityEngine;
using System.Collections;

/// <summary>GameObject that is responsible for drawing the all screen-dimming and GUIs onto the screen.  It also has a queryable flag 
/// to tell whether or not the screen is dimmed.
/// </summary>
public class drGUIs : MonoBehaviour {
    /// <summary>
    /// Lower GUI depth draws on top, so -1000 keeps these GUIs above OnGUI drawing from scripts
    /// with higher depths.
    /// </summary>
    private const int guiDepth = -1000; //Depth of all out GUI renders
    public const float fadeDuration = 0.3f; //Duration of all screen-dimming animations
    private const float faderMax = 0.8f; //Max alpha value of screen-dimmer (0 is no dim and 1 is full dim)

    private IdrGUI guiToDisplay; //Currently displayed IGUI
    private drFader fader = new drFader(fadeDuration, 0.0f, faderMax); //Fader that is affecting the screen-dimmer
    private Texture2D fadeTexture; //Texture that is used to draw the dimmed screen; will drawn black and alpha is modified

    //--------------------------INTERFACE PROPERTIES-------------------------

    /// <summary><c>bool</c> value that tells whether or not a <c>drNotification</c> is being displayed.</summary>
    public bool notificationVisible { 
        // True when at least one drNotification component is on this GameObject, however many
        // there are.
        get { return (GetComponents<drNotification>().Length == 0) ? false : true; }
    }

    /// <summary><c>bool</c> value that tells whether or not the screen is currently dimmed.</summary>
    public bool screenDimmed { 
        get { return fader.fadedIn; }
    }

    //-----------------------------------------------------------------------

    private void Start() {
        //Set up screen dimming texture
        fadeTexture = new Texture2D(1, 1);
        fadeTexture.SetPixel(0, 0, Color.black);
        // Apply uploads the SetPixel change; without it the texture would not be drawn black.
        fadeTexture.Apply();
    }

    private void OnGUI() {
        //If there is no GUI set or the screen is not dimmed, do not draw any GUIs
        if (guiToDisplay == null || fader.alpha == 0.0f) return;

        //Set GUI skin to that of drClient
        if (drClient.guiSkin != null) GUI.skin = drClient.guiSkin;

        // Scaled against faderMax rather than 1, because the dimmer's alpha never goes above
        // faderMax.
        float alpha = drUtil.Normalize(fader.alpha, 0.0f, faderMax); //GUI alpha normalized from fader's alpha
        GUI.color = new Color(1.0f, 1.0f, 1.0f, alpha); //Set GUI color with normalized alpha

        //Save current depth and set GUI depth
        int savedDepth = GUI.depth;
        // The previous depth is restored at the end so later drawing in this call is unaffected.
        GUI.depth = guiDepth;

        guiToDisplay.OnGUI();

        //Dim the screen
        GUI.color = new Color(0.0f, 0.0f, 0.0f, fader.alpha);
        Rect screenRect = new Rect(0.0f, 0.0f, Screen.width, Screen.height);
        GUI.DrawTexture(screenRect, fadeTexture);

        //Set GUI depth back to its original value
        GUI.depth = savedDepth;
    }

    /// <summary>Displays the logged-in player's achievements to the local client.  Pauses execution until the achievements are finished 
    /// downloading and then displays them in the <c>GUI</c>.
    /// </summary>
    /// <param name="awardedOnly">Flag that will filter out all achievements not awarded to the logged-in player if set to true</param>
    public void DisplayAchievements(bool awardedOnly) {
        // The fade-in starts before the GUI is assigned, but both happen in the same call, so
        // OnGUI never runs between them. Any GUI already shown is replaced at once, without a
        // fade.
        DimScreen();
        guiToDisplay = new drAchievementsGUI(awardedOnly);
    }

    /// <summary>Displays up to three leaderboards to the local client.  The leaderboards can be of any type and scope.  Pauses execution 
    /// until all the leaderboard entries are downloaded and then displays them in the <c>GUI</c>.
    /// </summary>
    /// <param name="leaderboards">An array of <c>drLeaderboard</c> objects containing all the leaderboards that should be displayed</param>
    public void DisplayLeaderboards(params drLeaderboard[] leaderboards) {
        DimScreen();
        guiToDisplay = new drLeaderboardsGUI(leaderboards);
    }

    /// <summary>Displays up to five stores to the local client.  The stores can be of any length and contain any types of store items.  
    /// Also, you should pass in a <c>drWallet</c> that the stores should use when displaying prices and buying items.  Pauses execution 
    /// until the server approves the magnitiudes of each currency (in case they were changed since the last <c>drWallet</c> update) and 
    /// then displays the stores in the <c>GUI</c>.
    /// </summary>
    /// <param name="wallet"><c>drWallet</c> that contains the currencies that should be used in the stores' prices</param>
    /// <param name="stores">An array of <c>drStore</c> objects containing all the stores that should be displayed</param>
    public void DisplayStores(drWallet wallet, params drStore[] stores) {
        DimScreen();
        guiToDisplay = new drStoresGUI(wallet, stores);
    }

    /// <summary>Causes the screen-dimmer to fade out and removes the currently displayed GUI.</summary>
    /// <returns>Coroutine handle to the fade-out process; can be used to wait until the screen is not dimmed</returns>
    public Coroutine ResetGUI() {
        // The coroutine runs on this component, so if the GameObject is deactivated part-way, it
        // stops and the GUI is never cleared.
        return StartCoroutine(ResetGUICoroutine());
    }

    private IEnumerator ResetGUICoroutine() {
        // Waits for the fade-out coroutine to complete before going on.
        yield return UndimScreen();
        // Cleared only after the fade-out finishes, so the GUI keeps drawing and fades out along
        // with the dimmer instead of vanishing at once.
        guiToDisplay = null;
    }

    /// <summary>Causes the screen-dimmer to fade in, obscuring the entirety of the screen.</summary>
    /// <returns>Coroutine handle to the fade-in process</returns>
    public Coroutine DimScreen() {
        return fader.FadeIn();
    }

    /// <summary>Causes the screen-dimmer to fade out, making the screen clear once again.</summary>
    /// <returns>Coroutine handle to the fade-out process</returns>
    public Coroutine UndimScreen() {
        return fader.FadeOut();
    }


    /// <summary>Helper function for drawing a centered title with the current label style.  The title 
    /// is horizontally centered in the area it is drawn.  <c>title</c> is the string to display in the GUI 
    /// area.
    /// </summary>
    public static void ColumnHeading(string title) {
        ColumnHeading(title, null);
    }

    ///<summary>Creates a centered title with the current label style.  The title is 
    /// horizontally centered in the area it is drawn.  <c>title</c> is the string to display in the GUI area and <c>width</c> is 
    /// an optional value that specifies the width of the area to draw in.
    /// </summary>
    public static void ColumnHeading(string title, int? width) {
        // With no width, the row takes whatever width the enclosing layout gives it.
        if (width != null)
            GUILayout.BeginHorizontal(GUILayout.Width(width.Value));
        else
            GUILayout.BeginHorizontal();

        // Equal flexible space on both sides of the label centres it within the row.
        GUILayout.FlexibleSpace();
        GUILayout.Label(title);
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    /// <summary>Creates a non-negotiable popup notification to be displayed to the local client with the given <c>title</c>, 
    /// <c>message</c>, and optionally, <c>icon</c>.  The notification is displayed slightly darker than the fully-opaque screen-dimmer so 
    /// that it stands out from the rest of the screen more than any other dimmed GUI.  It also is displayed on top of any other dimmed GUIs 
    /// so that it is always visible.  The notification cannot be hidden other than by programmatically removing it with the 
    /// <c>RemoveNotification</c> function.  The function returns the notification object so that it may be removed at a future time.
    /// Title should be no more than 40 characters and message no more than 125.  Also, you must first call 
    /// <c>drMessagingManager.AllowLocalClientNotifications</c> to enable its use.
    /// </summary>
    /// <returns><c>drNotification</c> the created notification object</returns>
    /// <example>Show the notification:
    /// <code> 
    /// drNotification notification = GUIs.ShowNotification("Whoa!", "You did something important!"); 
    /// //Do something with the notification
    /// </code>
    /// </example>
    /// <param name="title">Text to display in the header of the notification</param>
    /// <param name="message">Text to display in the body of the notification</param>
    /// <param name="icon">Small <c>Texture2D</c> object that represents the notification</param>
    public drNotification ShowNotification(string title, string message) { //Function for when not using icon
        return ShowNotification(title, message, null);
    }

    public drNotification ShowNotification(string title, string message, Texture2D icon) { //Full function
        // Each call adds another component, so several notifications can exist at once.
        drNotification notification = gameObject.AddComponent<drNotification>();
        notification.SetInfo(title, message, icon, false);
        return notification;
    }

    /// <summary>Removes any previously created notifications.</summary>
    public void RemoveNotification() {
        // Removes every notification on this GameObject, not only the most recent one.
        drNotification[] notifications = gameObject.GetComponents<drNotification>();
        foreach (drNotification notification in notifications)
            notification.Remove();
    }
}
