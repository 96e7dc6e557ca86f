/*
 * Wraps achievement web calls as Unity coroutines: each request builds a drWWW for a named API
 * call, adds parameters, yields on Fetch, and acts only when isSuccess is set. Fetched lists are
 * parsed by ProcessAchievements into drAchievement arrays, which are stored on a user or in
 * gameAchievements. GetAchievement and GetAchievements search only the cached gameAchievements, so
 * FetchGameAchievements must finish first or lookups return null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class drAchievements : MonoBehaviour {
    private drAchievement _latestAchievement;
    /// <summary>
    /// Starts empty so lookups before any fetch loop zero times and return null instead of
    /// throwing.
    /// </summary>
    private drAchievement[] _gameAchievements = new drAchievement[0];
    public drAchievement latestAchievement { get { return _latestAchievement; } private set { _latestAchievement = value; } }
    public drAchievement[] gameAchievements {
        get { return _gameAchievements; }
        private set { _gameAchievements = value; }
    }

    /// <summary>
    /// Returns the started Coroutine so callers can yield on it; the int overload returns an
    /// IEnumerator the caller must run with StartCoroutine.
    /// </summary>
    public Coroutine Award (drAchievement achievement) {
        return StartCoroutine( Award(achievement.id) );
    }

    public IEnumerator Award (int achievementId) {
        yield return StartCoroutine( AwardCoroutine(achievementId) );
    }

    IEnumerator AwardCoroutine (int achievementId) {
        var www = new drWWW( drAPI.Call["Award"] );
        www.Add("achievementId", achievementId);

        yield return www.Fetch();

        if (www.isSuccess) {
            // A failed request leaves the previous latestAchievement unchanged.
            latestAchievement = new drAchievement(www.hashtable);
            drClient.Log("Awarded achievement: " + latestAchievement.name);
        }
    }

    public Coroutine Unaward (drAchievement achievement) {
        return StartCoroutine( UnawardCoroutine(achievement.id) );
    }

    public IEnumerator Unaward (int achievementId) {
        yield return StartCoroutine(UnawardCoroutine(achievementId));
    }

    IEnumerator UnawardCoroutine (int achievementId) {
        var www = new drWWW( drAPI.Call["Unaward"] );
        www.Add("achievementId", achievementId);
        yield return www.Fetch();

        if (www.isSuccess) {
            drClient.Log("Unawarded achievement: " + achievementId);
        }
    }

    public IEnumerator FetchAchievements () {
        yield return StartCoroutine(FetchAchievements(null));
    }

    /// <summary>
    /// A null userId sends no userId parameter and assigns the result to the local user.
    /// </summary>
    public IEnumerator FetchAchievements (int? userId) {
        var www = new drWWW( drAPI.Call["FetchAchievements"] );

        if (userId != null) {
            www.Add("userId", userId);
        }
        yield return www.Fetch();

        if (www.isSuccess) {
            var achievements = ProcessAchievements(www.arrayList);
            if (userId != null) {
                drClient.Log("Fetched achievements for user " + userId);
                // The user must already be cached by drClient.User, otherwise the fetched list is
                // dropped with an error log.
                var user = drClient.User.GetUser((int) userId);
                if (user == null) {
                    drClient.Console.Log("Unable to set user's achievements. User " + userId + " hasn't been fetched from the server yet.",  LogType.Error);
                    yield break;
                }
                user.achievements = achievements;
            } else {
                drClient.Log("Fetched achievements for local user.");
                drClient.User.localUser.achievements = achievements;
            }
        }
    }

    public IEnumerator FetchGameAchievements () {
        var www = new drWWW( drAPI.Call["FetchGameAchievements"] );
        yield return www.Fetch();

        if (www.isSuccess) {
            gameAchievements = ProcessAchievements(www.arrayList);
            drClient.Log("Fetched Game Achievements");
        }
    }

    public drAchievement GetAchievement (int achievementId) {
        foreach (drAchievement achievement in gameAchievements) {
            if (achievement.id == achievementId) {
                return achievement;
            }
        }
        return null;
    }

    /// <summary>
    /// Keeps one slot per requested id in order, so ids 3 and 99 with only 3 cached give an array
    /// of the achievement with id 3, then null.
    /// </summary>
    public drAchievement[] GetAchievements (params int[] achievementIds) {
        var output = new List<drAchievement>(achievementIds.Length);
        foreach (int achievementId in achievementIds) {
            drAchievement achievement = GetAchievement(achievementId);
            output.Add(achievement);
        }
        return output.ToArray();
    }

    static drAchievement[] ProcessAchievements (ArrayList result) {
        var output = new List<drAchievement>(result.Count);
        foreach (var item in result) {
            // A non-Hashtable element makes this cast throw and aborts the whole parse.
            var ht = (Hashtable) item;
            var achievement = new drAchievement(ht);
            output.Add(achievement);
        }
        return output.ToArray();
    }
}
