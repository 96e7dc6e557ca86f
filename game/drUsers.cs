/*
 * Keeps an in-memory cache of user profiles fetched from the server, with each request run as a
 * Unity coroutine. Each fetch builds a drWWW request and yields on it. On success it turns the
 * returned hashtables into drUser objects, adding each to the list only when its id is not already
 * there. The friend fetches first fetch the local user if it is missing, then attach the friend
 * data to it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class drUsers : MonoBehaviour
{
	/// <summary>
	/// Lookups search this list in order, and the entry at index 0 is treated as the local user, so
	/// the first profile added decides who that is.
	/// </summary>
	private List<drUser> users = new List<drUser>();

	public drUser localUser
	{
		get
		{
			return (users.Count == 0) ? null : users[0];
		}
	}

	/// <summary>
	/// Fetch the local user profile.
	/// </summary>
	public IEnumerator FetchUser()
	{
		yield return StartCoroutine(FetchUser(null));
	}

	/// <summary>
	/// Fetch a user profile.
	/// </summary>
	/// <param name="userId"></param>
	public IEnumerator FetchUser(System.Int32? userId)
	{
		drWWW www = new drWWW(drAPI.Call["FetchUser"]);

		if (userId.HasValue)
		{
			// A cached id ends the coroutine before any request is sent; with no id the request is
			// always sent, even when the local user is already cached.
			if (GetUser(userId.Value) != null)
			{
				drClient.Log("User " + userId + " already cached. Fetch cancelled.");
				yield break;
			}

			www.Add("userId", userId);
		}

		www.Add("platform", drClient.appPlatform);

		yield return www.Fetch();

		if (www.isSuccess) ParseUser(www.hashtable);
	}

	/// <summary>
	/// Fetch the app friends.
	/// </summary>
	public IEnumerator FetchAppFriends()
	{
		if (localUser == null)
		{
			yield return StartCoroutine(FetchUser());
		}
		
		drWWW www = new drWWW(drAPI.Call["FetchAppFriends"]);
		www.Add("platform", drClient.appPlatform);
		yield return www.Fetch();
		
		if (www.isSuccess)
        {
			// An empty list returns before hasFetchedFriends is set, so the flag stays unchanged.
			if (www.arrayList.Count == 0)
            {
				drClient.Log("You have no app friends");
				yield break;
			}
			
			foreach(Hashtable profile in www.arrayList)
			{
				drUser user = new drUser(profile);
				
				// A user who is already cached keeps the existing object, but the id is still
				// recorded as a friend of the local user.
				if (GetUser(user.id) == null)
				{
					users.Add(user);
				}
				
				localUser.AddAppFriend(user.id);
			}
			localUser.hasFetchedFriends = true;
		}
	}

	/// <summary>
	/// Fetch all the friends of the local user.
	/// </summary>
	public IEnumerator FetchAllFriends()
	{
		if (localUser == null)
		{
			yield return StartCoroutine(FetchUser());
		}

		drWWW www = new drWWW(drAPI.Call["FetchAllFriends"]);
		www.Add("platform", drClient.appPlatform);
		yield return www.Fetch();

		if (www.isSuccess)
		{
			if (www.arrayList.Count == 0)
			{
				drClient.Log ("You have no friends");
				yield break;
			}

			foreach (Hashtable profile in www.arrayList)
			{
				// These friends are stored only on the local user and are never added to the users
				// cache.
				Hashtable platformProfile = profile["platformProfile"] as Hashtable;
				localUser.AddSocialNetworkFriend(platformProfile);
			}
		}
	}

	public IEnumerator FetchImage(int userId)
	{
		drUser user = GetUser(userId);

		if (user == null)
		{
			drClient.Log("Cannot fetch image for user " + userId + "; " + 
				"this uuser has not been fetched yet");
			yield break;
		}

		yield return user.FetchImage();
	}

	public void ParseUser(Hashtable profile)
	{
		if (profile["userId"] == null)
		{
			drClient.Log("Error: drProfiles.ParseUserProfile(): Bad profile given");
			return;
		}
		
		int userId = System.Convert.ToInt32(profile["userId"]);
		drUser user = GetUser(userId);

		// Existing entries are never refreshed, so a later profile with the same id is dropped.
		if (user == null)
		{
			user = new drUser(profile);
			users.Add(user);
			drClient.Log("Fetched profile " + profile["userId"].ToString());
		}
	}

	public drUser GetUser(int userId)
	{
		foreach (drUser user in users)
		{
			if (user.id == userId)
				return user;
		}

		return null;
	}
	/// <summary>
	/// Gets the user.
	/// </summary>
	/// <returns>User(s) that have the given user ID(s).</returns>
	/// <param name="userIds">User IDs.</param>
	public drUser[] GetUsers(params int[] userIds)
	{
		// The result matches the input in length and order, with null for each id not cached; for
		// example, ids 5 and 9 with only 9 cached give [null, user9].
		List<drUser> userList = new List<drUser>(userIds.Length);
		
		foreach (int userId in userIds)
		{
			drUser user = GetUser(userId);
			userList.Add(user);
		}
		
		return userList.ToArray();
	}
	
	[System.Obsolete("Use FetchUser instead.")]
	public IEnumerator FetchLocalUser()
	{
		drClient.Console.DeprecationWarning ("drUsers.FetchLocalUser", "overloaded drUsers.FetchUser");
		yield return StartCoroutine(FetchUser());
	}
}
