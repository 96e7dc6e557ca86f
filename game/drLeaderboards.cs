/*
 * Wraps leaderboard web requests as Unity coroutines and caches the results locally. Each fetch
 * builds a drWWW request named by an API call, yields on its Fetch, and only stores data when the
 * request succeeds. Leaderboard info lives in the leaderboards list and is found by id through
 * GetLeaderboard. Entry lists from FetchEntries and FetchUserCentricLeaderboard go through
 * CacheEntries, which first fetches the leaderboard's info if it is not cached yet. FetchEntry
 * keeps a single entry in userEntry instead, PostScore only logs its outcome, and Embed draws a
 * cached leaderboard with GUILayout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class drLeaderboards : MonoBehaviour
{
    /// <summary>
    /// Holds the entry from the last FetchEntry that succeeded with a body; a failed or empty fetch
    /// leaves the previous value.
    /// </summary>
    private drLeaderboardEntry _userEntry;
    /// <summary>
    /// FetchLeaderboard checks this list before adding, so it holds at most one object per id.
    /// </summary>
    private List<drLeaderboard> leaderboards = new List<drLeaderboard>();
    
    public drLeaderboardEntry userEntry
    {
        get 
        { 
            return _userEntry; 
        }
        
        private set
        {
            _userEntry = value;
        }
    }
        
    /// <summary>
    /// The shorter overloads default offset to 0 and friendsOnly to false, and yield on the full
    /// overload, so the caller resumes only after entries are cached.
    /// </summary>
    public IEnumerator FetchEntries(int leaderboardId, int size)
    {
        yield return StartCoroutine(FetchEntries(leaderboardId, size, 0, false));
    }
    
    public IEnumerator FetchEntries(int leaderboardId, int size, bool friendsOnly)
    {
        yield return StartCoroutine(FetchEntries(leaderboardId, size, 0, friendsOnly));
    }
    
    public IEnumerator FetchEntries(int leaderboardId, int size, int offset)
    {
        yield return StartCoroutine(FetchEntries(leaderboardId, size, offset, false));
    }
    
    /// <summary>
    /// On failure nothing is cached and the leaderboard keeps its earlier entries.
    /// </summary>
    public IEnumerator FetchEntries(int leaderboardId, int size, int offset, bool friendsOnly)
    {
        drWWW www = new drWWW(drAPI.Call["FetchEntries"]);
        www.Add("leaderboardId", leaderboardId);
        www.Add("offset", offset);
        www.Add("size", size);
        www.Add("friends", friendsOnly);
        www.Add("platform", drClient.appPlatform);

        yield return www.Fetch();
        
        if (www.isSuccess)
        {
            // Yielding the returned Coroutine waits for caching to finish, including any info
            // fetch it triggers.
            yield return CacheEntries(www.arrayList, leaderboardId);
        }
    }
    
    /// <summary>
    /// The result replaces the leaderboard's entries array in the same way as FetchEntries.
    /// </summary>
    public IEnumerator FetchUserCentricLeaderboard(int leaderboardId, int userId, int pageUp, int pageDown, bool friendsOnly)
    {
        drWWW www = new drWWW(drAPI.Call["FetchUserCentricLeaderboard"]);
        www.Add("leaderboardId", leaderboardId);
        www.Add("pageDown", pageDown);
        www.Add("pageUp", pageUp);
        www.Add("userId", userId);
        www.Add("friends", friendsOnly);
        www.Add("platform", drClient.appPlatform);

        yield return www.Fetch();
        
        if (www.isSuccess)
        {
            yield return CacheEntries(www.arrayList, leaderboardId);
        }
    }
    
    /// <summary>
    /// Uses the local user's id, so drClient.User.localUser must be set before calling.
    /// </summary>
    public IEnumerator FetchEntry(int leaderboardId)
    {
        yield return StartCoroutine(FetchEntry(leaderboardId, drClient.User.localUser.id));
    }
    
    public IEnumerator FetchEntry(int leaderboardId, int userId)
    {
        drWWW www = new drWWW(drAPI.Call["FetchEntry"]);
        www.Add("leaderboardId", leaderboardId);
        www.Add("platform", drClient.appPlatform);
        www.Add("userId", userId);

        yield return www.Fetch();
        
        if (www.isSuccess && www.hashtable != null)
        {
            userEntry = new drLeaderboardEntry(www.hashtable);
        }
    }
    
    /// <summary>
    /// A cached leaderboard is updated in place through SetInfo, so objects already returned by
    /// GetLeaderboard stay current.
    /// </summary>
    public IEnumerator FetchLeaderboard(int leaderboardId)
    {
        drWWW www = new drWWW(drAPI.Call["FetchLeaderboardInfo"]);
        www.Add("leaderboardId", leaderboardId);

        yield return www.Fetch();
        
        if (www.isSuccess)
        {
            drLeaderboard l = GetLeaderboard(leaderboardId);
            if (l == null)
            {
                l = new drLeaderboard(www.hashtable);
                leaderboards.Add(l);
            }
            else
            {
                l.SetInfo(www.hashtable);
            }
        }
    }
    
    public IEnumerator PostScore(int leaderboardId, int score, params object[] vals)
    {
        drWWW www = new drWWW(drAPI.Call["PostScore"]);
        www.Add("leaderboardId", leaderboardId);
        www.Add("score", score);
        // Only the first three values are sent, as val1 to val3; a null skips its key but keeps
        // its slot, so (5, null, "x", 7) sends val1=5 and val3=x.
        for (int i = 0; i < Mathf.Clamp(vals.Length, 0, 3); i++)
        {
            if (vals[i] != null)
            {
                www.Add("val" + (i + 1), vals[i].ToString());
            }
        }
        
        yield return www.Fetch();
        
        if (www.isSuccess)
        {
            // A result of 1 means the score was recorded; any other value means it did not beat
            // the user's record.
            if (Convert.ToInt32(www.result) == 1)
            {
                drClient.Log("Posted new score.");
            }
            else
            {
                drClient.Log("Score was not recorded. Did not beat user record.");
            }
        }
    }

    /// <summary>
    /// Linear search returning the first match, or null when the id is not cached.
    /// </summary>
    public drLeaderboard GetLeaderboard(int leaderboardId)
    {
        foreach (drLeaderboard l in leaderboards)
        {
            if (l.id == leaderboardId)
            {
                return l;
            }
        }
        return null;
    }
    
    /// <summary>
    /// The result matches the ids in order and length, with a null slot for each uncached id.
    /// </summary>
    public drLeaderboard[] GetLeaderboards(params int[] leaderboardIds)
    {
        List<drLeaderboard> result = new List<drLeaderboard>(leaderboardIds.Length);
        foreach (int id in leaderboardIds)
        {
            drLeaderboard l = GetLeaderboard(id);
            result.Add(l);
        }
        
        return result.ToArray();
    }

    /// <summary>
    /// Wrapping the coroutine lets callers yield on it and wait for it to finish.
    /// </summary>
    private Coroutine CacheEntries(ArrayList result, int leaderboardId)
    {
        return StartCoroutine(CacheEntriesCoroutine(result, leaderboardId));
    }

    private IEnumerator CacheEntriesCoroutine(ArrayList result, int leaderboardId)
    {
        // Entries can only be attached to a cached leaderboard, so its info is fetched first and
        // caching is then retried once it is cached.
        drLeaderboard l = GetLeaderboard(leaderboardId);
        if (l == null)
        {
            drClient.Log("Fetching information for leaderboard " + leaderboardId);
            yield return StartCoroutine(FetchLeaderboard(leaderboardId));
            // If the info fetch failed the leaderboard is still missing and the entries are
            // dropped; otherwise the retry finds it cached, so this recursion happens at most
            // once.
            if (GetLeaderboard(leaderboardId) != null) yield return CacheEntries(result, leaderboardId);
            yield break;
        }
        
        List<drLeaderboardEntry> entries = new List<drLeaderboardEntry>(result.Count);
        // Each element of result is cast to Hashtable by the foreach.
        foreach (Hashtable hash in result)
        {
            entries.Add(new drLeaderboardEntry(hash));
        }
        
        // The whole array is replaced; entries from earlier pages are not merged in.
        l.entries = entries.ToArray();
        drClient.Log("Loaded entries for leaderboard " + leaderboardId);
    }
    
    [Obsolete("Use drLeaderboards.FetchLeaderboard instead.")]
    private IEnumerator FetchLeaderboardInfo(int leaderboardId)
    {
        drClient.Console.DeprecationWarning("drLeaderboards.FetchLeaderboardInfo",
                "drLeaderboards.FetchLeaderboard");
        yield return StartCoroutine(FetchLeaderboard(leaderboardId));
    }

    [Obsolete("Use drGUI.DisplayLeaderboards instead.")]
    public void Embed(int leaderboardId)
    {
        Embed(leaderboardId, 80f);
    }
    
    [Obsolete("Use drGUI.DisplayLeaderboards instead.")]
    public void Embed(int leaderboardId, float colWidth)
    {
        drClient.Console.DeprecationWarning("drLeaderboards.Embed", "drGUI.DisplayLeaderboards");
        drLeaderboard l = GetLeaderboard(leaderboardId);
        if (l == null)
        {
            return;
        }
        
        GUILayout.BeginHorizontal();
        GUILayout.Label("Rank", GUILayout.Width(colWidth));
        GUILayout.Label("Name", GUILayout.Width(colWidth));
        GUILayout.Label("Score", GUILayout.Width(colWidth));
        // An extra value column appears only when the leaderboard names it; each row repeats these
        // checks so its cells line up with the header.
        if (l.val1Name != null)
        {
            GUILayout.Label(l.val1Name, GUILayout.Width(colWidth)); 
        }
        if (l.val2Name != null)
        {
            GUILayout.Label(l.val2Name, GUILayout.Width(colWidth)); 
        }
        if (l.val3Name != null)
        {
            GUILayout.Label(l.val3Name, GUILayout.Width(colWidth)); 
        }
        GUILayout.EndHorizontal();
        
        // Reads the entries array set by CacheEntriesCoroutine; an empty array shows a single "No
        // scores!" label.
        if (l.entries.Length > 0)
        {
            foreach (drLeaderboardEntry e in l.entries)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(e.rank.ToString(), GUILayout.Width(colWidth));
                
                // Shows the username in the Editor and the platform name everywhere else.
                if (drClient.platform == drClient.Platform.Editor)
                {
                    GUILayout.Label(e.user.username, GUILayout.Width(colWidth));
                }
                else
                {
                    GUILayout.Label(e.user.platformName, GUILayout.Width(colWidth));
                }
                
                GUILayout.Label(e.score.ToString(), GUILayout.Width(colWidth));
                if (l.val1Name != null)
                {
                    GUILayout.Label(e.val1, GUILayout.Width(colWidth));
                }
                if (l.val2Name != null)
                {
                    GUILayout.Label(e.val2, GUILayout.Width(colWidth));
                }
                if (l.val3Name != null)
                {
                    GUILayout.Label(e.val3, GUILayout.Width(colWidth));
                }
                GUILayout.EndHorizontal();
            }
        }
        else
        {
            GUILayout.Label("No scores!");
        }
    }
}
