/*
 * Bootstraps a client object that lives across scene loads and exposes its settings and services
 * through static members. Awake copies the inspector fields into statics and attaches one
 * component per service. The Start coroutine then works out the platform, checks the settings and,
 * when configured, waits for an editor session and the server address lookups. After that it
 * launches the optional start-up fetches and sets isReady once drRoutines.isReady turns true. The
 * nested API class wraps single web calls that report their result through a callback.
 */
#pragma warning disable 0219
#pragma warning disable 0168

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using drRoutines = drDataStore.drWebRequestRoutines;

/// <summary>
/// Every instance's Awake overwrites the shared statics, so the statics hold the values of
/// whichever instance woke last.
/// </summary>
public class drClient : MonoBehaviour
{
    /// <summary>
    /// Request paths are appended straight after the trailing slash, so this value must keep it.
    /// </summary>
    public const string apiUrl = "https://api.example/api/";
    /// <summary>
    /// Sets both the retry count for the local user fetch and the attempt count passed to each
    /// leaderboard fetch.
    /// </summary>
    private const int userFetchAttempts = 10;

    /// <summary>
    /// Each underscore field is set in the inspector and copied into its static twin in Awake; the
    /// statics are what the rest of the code reads, and they only hold these values after Awake has
    /// run.
    /// </summary>
    public int _versionId;
    public static int versionId;

    /// <summary>
    /// An empty key only produces a logged error in CheckRequiredInformation; the key also seeds
    /// the hash that renames the object in Start.
    /// </summary>
    public string _secretKey = "";
    public static string secretKey;

    // username and password of stack user in IDE
    public string _stackUsername = "";
    /// <summary>
    /// These credentials are only used when running in the editor, where Start passes them to
    /// Util.FetchSession.
    /// </summary>
    public static string stackUsername;
    public string _stackPassword = "";
    public static string stackPassword;

    public GUISkin _guiSkin;
    public static GUISkin guiSkin;

    public bool _useDRMasterServer;
    public static bool useDRMasterServer;

    public bool _devMode = true;
    public static bool devMode;

    public bool _verboseOutputInConsole;
    public static bool verboseOutputInConsole;

    public bool _verboseOutputInDebugLog;
    public static bool verboseOutputInDebugLog;

    public int _tokenExpiry = 60;
    public static int tokenExpiry;

    public KeyCode _consoleToggleKey = KeyCode.BackQuote;
    public static KeyCode consoleToggleKey;

    /// <summary>
    /// These flags are read once, in Start, so changing them later has no effect.
    /// </summary>
    public bool fetchLocalUserOnStart = true;
    public bool fetchGameAchievementsOnStart = true;

    public bool fetchLeaderboardsOnStart = false;
    /// <summary>
    /// Start launches one fetch per id and does not wait for them; an empty list starts nothing.
    /// </summary>
    public List<int> leaderboardIdsToFetch = new List<int>();

    public bool fetchLockersOnStart = false;
    public List<int> lockerIdsToFetch = new List<int>();

    public bool fetchStoresOnStart = false;
    public List<int> storeIdsToFetch = new List<int>();

    public bool fetchWalletsOnStart = false;
    public List<int> walletIdsToFetch = new List<int>();

    /// <summary>
    /// These stay null until Awake adds the components, so any static use before then fails.
    /// </summary>
    public static drAchievements Achievement;
    public static drConsole Console;
    public static drDataStore DataStore;
    public static drGUIs Gui;
    public static drLeaderboards Leaderboard;
    public static drLockers Locker;
    public static drSocialPublishing SocialPublishing;
    public static drStorefront Storefront;
    public static drToken Token;
    public static drUsers User;
    public static drUtil Util;
    public static drWallets Wallet;

    /// <summary>
    /// GetServerIPsCoroutine fills these addresses from the lookup responses, while the ports keep
    /// these fixed values.
    /// </summary>
    private string masterServerIP = "";
    private int masterServerPort = 12345;
    private string natFacilitatorIP = "";
    private int natFacilitatorPort = 50000;
    private string connectionTesterIP = "";
    private int connectionTesterPort = 10735;

    public enum Platform { WebSupported, WebUnknown, Editor, Standalone, Unknown };
    public static System.Version clientVersion = new System.Version(1, 3, 3);
    /// <summary>
    /// This is the default app platform; DeterminePlatform replaces it when a web player URL
    /// carries a platform parameter.
    /// </summary>
    public static string appPlatform = "solvobex";
    public static Platform platform = Platform.Unknown;
    /// <summary>
    /// PauseGame saves the current time scale here so that ResumeGame can restore it.
    /// </summary>
    public static float gameTime = Time.timeScale;

    /// <summary>
    /// Only the end of Start sets this, after drRoutines.isReady becomes true.
    /// </summary>
    public static bool isReady = false;
    public static bool failedToInitialize = false;

    // on launch
    private void Awake()
    {
        // Keeps the client and its attached service components alive across scene loads.
        DontDestroyOnLoad(this);

        versionId = _versionId;
        secretKey = _secretKey;
        stackUsername = _stackUsername;
        stackPassword = _stackPassword;
        guiSkin = _guiSkin;
        useDRMasterServer = _useDRMasterServer;
        devMode = _devMode;
        verboseOutputInConsole = _verboseOutputInConsole;
        verboseOutputInDebugLog = _verboseOutputInDebugLog;
        tokenExpiry = _tokenExpiry;
        consoleToggleKey = _consoleToggleKey;

        // The services are added in Awake so they already exist when Start and other scripts'
        // Start methods call them.
        Achievement = gameObject.AddComponent<drAchievements>();
        Console = gameObject.AddComponent<drConsole>();
        DataStore = gameObject.AddComponent<drDataStore>();
        Gui = gameObject.AddComponent<drGUIs>();
        Leaderboard = gameObject.AddComponent<drLeaderboards>();
        Locker = gameObject.AddComponent<drLockers>();
        SocialPublishing = gameObject.AddComponent<drSocialPublishing>();
        Storefront = gameObject.AddComponent<drStorefront>();
        Token = gameObject.AddComponent<drToken>();
        User = gameObject.AddComponent<drUsers>();
        Util = gameObject.AddComponent<drUtil>();
        Wallet = gameObject.AddComponent<drWallets>();

        // The listener lives on a separate object that is also kept across scene loads.
        GameObject interApp = new GameObject("solvoBex Listener");
        interApp.AddComponent<drListener>();
        DontDestroyOnLoad(interApp);
    }

    // at first GUI frame
    private IEnumerator Start()
    {
        // This call must come first, because CheckRequiredInformation and the editor session step
        // both test the platform.
        DeterminePlatform();

        Log("Using platform: " + platform);
        Log("Using app platform: " + appPlatform);

        // Check that the required information is set, and print helpful hints if not.
        CheckRequiredInformation();

        // IDE ONLY: Get a web session for the stackUser before anything else
        // WebSessions are not possible in the editor (can't support cookies, etc)
        if (platform == Platform.Editor)
        {
            // Yielding here makes every later request wait until the session exists.
            yield return Util.FetchSession(stackUsername, stackPassword);
        }

        // Optionally fetch master server IP addresses from solvoBex.
        if (useDRMasterServer)
        {
            // Waits until all three address lookups have finished.
            yield return GetServerIPs();
        }

        // Fake randomize client object's name so multiple versions of this game's client can't share the same Connection ID.
        this.gameObject.name = drUtil.drSha1.Sha1(secretKey + Time.time + UnityEngine.Random.Range(0, 9999));

        // This call is not awaited, so the local user fetch runs alongside the fetches started
        // below.
        if (fetchLocalUserOnStart) FetchLocalPlayerProfile();

        // Get the achievements for this game
        if (fetchGameAchievementsOnStart) StartCoroutine(drClient.Achievement.FetchGameAchievements());

        // Each id gets its own coroutine and none is awaited, so these requests run at the same
        // time.
        if (fetchLeaderboardsOnStart) foreach (int leaderboardId in leaderboardIdsToFetch) StartCoroutine(drClient.Leaderboard.FetchEntries(leaderboardId, drClient.userFetchAttempts));
        if (fetchLockersOnStart) foreach (int lockerId in lockerIdsToFetch) StartCoroutine(drClient.Locker.FetchLocker(lockerId));
        if (fetchStoresOnStart) foreach (int storeId in storeIdsToFetch) StartCoroutine(drClient.Storefront.FetchStore(storeId));
        if (fetchWalletsOnStart) foreach (int walletId in walletIdsToFetch) StartCoroutine(drClient.Wallet.FetchWallet(walletId));

        while (!drRoutines.isReady) yield return null; // wait for local user to finish processing

        isReady = true;
    }

    /// <summary>
    /// Unity calls this message when a master server connection fails; the handler only logs the
    /// address and the error.
    /// </summary>
    void OnFailedToConnectToMasterServer(NetworkConnectionError info)
    {
        Log("Error: drClient.OnFailedToConnectToMasterServer(): " + MasterServer.ipAddress + ":" + MasterServer.port + " (" + info + ")");
    }

    // Shortcut to Util.FetchUser for local player
    public Coroutine FetchLocalPlayerProfile()
    {
        // Returns the Coroutine so a caller can yield on it and wait for the whole profile fetch.
        return StartCoroutine(FetchLocalPlayerProfileCoroutine(true, true, true));
    }

    private IEnumerator FetchLocalPlayerProfileCoroutine()
    {
        yield return StartCoroutine(FetchLocalPlayerProfileCoroutine(true, true, true));
    }

    // fetch the local user, then optionally their profile image, their app friends and the friends' images
    private IEnumerator FetchLocalPlayerProfileCoroutine(bool getLocalUserImage, bool getFriends, bool getFriendsImage)
    {
        // Nothing is fetched for any other combination, and in that case failedToInitialize is
        // left unchanged.
        if (appPlatform == "solvobex" || platform == Platform.WebSupported)
        {
            const int tries = drClient.userFetchAttempts;

            // A success sets i to tries so the loop ends on the next check, while a failure waits
            // one second first; ten failed attempts therefore spend about ten seconds waiting in
            // addition to the request time.
            for (int i = 1; i <= tries; i++)
            {
                Log("Attempt " + i + " to fetch local user");
                yield return StartCoroutine(User.FetchUser());

                // backoff pattern
                if (User.localUser != null) { i = tries; }
                else yield return new WaitForSeconds(1f);
            }

            // terminate the process if we don't have a user.
            if (User.localUser == null) { drClient.failedToInitialize = true; yield break; }

            // The profile image is fetched only after the retry loop has confirmed that localUser
            // exists.
            if (getLocalUserImage)
            {
                yield return StartCoroutine(User.FetchImage(User.localUser.id));     // get the images for appUsers
            }

            // The friends list is only requested on WebSupported, but hasFetchedFriends is still
            // set on other platforms.
            if (getFriends)
            {
                if (User.localUser == null)
                {
                    drClient.failedToInitialize = true;
                }
                else if (drClient.platform == Platform.WebSupported)
                {
                    yield return StartCoroutine(User.FetchAppFriends());   // fetch a list of local player's app friends

                    if (getFriendsImage)
                    {
                        // Friend images are fetched one after another, and each one waits for the
                        // previous to finish.
                        foreach (drUser appFriend in User.localUser.appFriends)
                        {
                            yield return StartCoroutine(User.FetchImage(appFriend.id));     // get the images for appUsers
                        }
                    }
                }

                User.localUser.hasFetchedFriends = true;
            }
        }
    }

    /// <summary>
    /// The checks only log messages and never stop initialization.
    /// </summary>
    private void CheckRequiredInformation()
    {
        if (secretKey.Length == 0)
        {
            Log("Error: drClient.CheckRequiredInformation(): Secret key has not been set.");
        }

        // A version id of zero is treated as not set.
        if (versionId == 0)
        {
            Log("Error: drClient.CheckRequiredInformation(): Version ID has not been set.");
        }

        if (platform == Platform.Editor)
        {
            if (stackUsername == "" || stackPassword == "")
            {
                Log("Warning: drClient.CheckRequiredInformation(): Test username or password not set. API calls will not work in IDE.");
            }
        }
    }

    // Grab master server and NAT server IPs from solvoBex
    private Coroutine GetServerIPs()
    {
        return StartCoroutine(GetServerIPsCoroutine());
    }

    private IEnumerator GetServerIPsCoroutine()
    {
        bool error = false;

        // The three lookups run one after another, and each response body is stored as the address
        // unchanged.
        WWW www = new WWW(apiUrl + "ip/resolve/hostname/masterserver.example");

        yield return www;
        if (www.error != null)
        {
            Console.Log("Error: drClient.GetServerIPs(): " + www.error);
            error = true;
        }
        else
        {
            this.masterServerIP = www.data;
        }

        www = new WWW(apiUrl + "ip/resolve/hostname/facilitator.example");

        yield return www;
        if (www.error != null)
        {
            Console.Log("Error: drClient.GetServerIPs(): " + www.error);
            error = true;
        }
        else
        {
            this.natFacilitatorIP = www.data;
        }

        www = new WWW(apiUrl + "ip/resolve/hostname/connectiontester.example");

        yield return www;
        if (www.error != null)
        {
            Console.Log("Error: drClient.GetServerIPs(): " + www.error);
            error = true;
        }
        else
        {
            this.connectionTesterIP = www.data;
        }

        // The Unity networking settings change only if all three lookups succeeded; after a
        // partial failure the fields hold the new addresses while the MasterServer and Network
        // settings keep their old values.
        if (!error)
        {
            MasterServer.ipAddress = this.masterServerIP;
            MasterServer.port = this.masterServerPort;
            Network.natFacilitatorIP = this.natFacilitatorIP;
            Network.natFacilitatorPort = this.natFacilitatorPort;
            Network.connectionTesterIP = this.connectionTesterIP;
            Network.connectionTesterPort = this.connectionTesterPort;
        }
    }

    /// <summary>
    /// Runtime platforms that are not listed here stay Unknown.
    /// </summary>
    private void DeterminePlatform()
    {
        Platform tempPlatform = Platform.Unknown;
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.OSXEditor:
                tempPlatform = Platform.Editor;
                break;

            case RuntimePlatform.WindowsPlayer:
            case RuntimePlatform.OSXPlayer:
            case RuntimePlatform.OSXDashboardPlayer:
                tempPlatform = Platform.Standalone;
                break;

            case RuntimePlatform.OSXWebPlayer:
            case RuntimePlatform.WindowsWebPlayer:
                tempPlatform = Platform.WebUnknown;
                break;
        }

        // determine app platform (facebook|myspace|(etc)|solvobex)
        if (tempPlatform == Platform.WebUnknown)
        {
            // For a source URL ending in "game?platform=abc&x=1", the parameter is found,
            // startIndex moves past it, and splitting "abc&x=1" on '&' yields "abc". The match
            // needs "?platform=", so the parameter is only found when it comes first in the query.
            string url = Application.srcValue;
            string platformString = "?platform=";
            int startIndex = url.IndexOf(platformString);

            if (startIndex != -1)
            {
                startIndex += platformString.Length;

                string platformNameTemp = url.Substring(startIndex).Split('&')[0];
                // An empty value such as "?platform=&x=1" keeps the default app platform.
                if (platformNameTemp.Length > 0)
                {
                    appPlatform = platformNameTemp;
                }

                if (appPlatform.Length > 0)
                {
                    // Only these two names promote the platform to WebSupported; any other name is
                    // stored in appPlatform but leaves the platform as WebUnknown.
                    if (appPlatform == "facebook" || appPlatform == "myspace")
                    {
                        tempPlatform = Platform.WebSupported;
                    }
                }
            }
        }

        // The static is assigned once, at the end, so readers never see the intermediate
        // WebUnknown value.
        platform = tempPlatform;
    }

    public static void PauseGame()
    {
        // Calls should alternate with ResumeGame: a second PauseGame in a row saves the
        // already-zero scale.
        gameTime = Time.timeScale;
        Time.timeScale = 0f;
    }

    public static void ResumeGame()
    {
        Time.timeScale = gameTime;
    }

    /// <summary>
    /// 	Convenience function to post a log to the client's console. Requires drConsole component attached, and verboseOutputInConsole set to true.
    /// </summary>
    public static void Log(System.Object message)
    {
        // This relies on Awake having set Console.
        drClient.Console.Log(message);
    }

    /// <summary>
    /// 	Calls to the web API that hand the decoded answer to a callback; a failed call hands on a table with an "error" key.
    /// </summary>
    public static class API
    {
        public static class Wallet
        {
            /// <summary>
            /// The coroutine runs on the Util component, so it stops if that component is
            /// destroyed.
            /// </summary>
            public static Coroutine Info(int walletId, Action<Hashtable> callback)
            {
                return drClient.Util.StartCoroutine(InfoCoroutine(walletId, callback));
            }

            private static IEnumerator InfoCoroutine(int walletId, Action<Hashtable> callback)
            {
                // The endpoint is looked up by name in drAPI.Call.
                drWWW www = new drWWW(drAPI.Call["FetchBalance"]);
                www.Add("walletId", walletId);
                yield return www.Fetch();

                Hashtable response = www.hashtable;
                // Both a failed request and an empty decoded answer are replaced by an error
                // table, so the callback runs exactly once after the request completes.
                if (!www.isSuccess || response == null)
                {
                    response = new Hashtable();
                    // For wallet id 7 the message reads "Wallet 7 could not be fetched."
                    response["error"] = "Wallet " + walletId + " could not be fetched.";
                }
                callback(response);
            }
        }
    }
}
