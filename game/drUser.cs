/*
 * Holds one player's account fields and optional third-party platform profile, read from server
 * Hashtables, along with friend lists, earned achievements and a profile picture loaded on
 * request. Users built from a platform profile alone have id 0 and are told apart by platform uid
 * in Equals, and the social-network friend path relies on that to skip duplicates. Friend and
 * achievement lookups go through drClient registries, and the picture download runs as a coroutine
 * on drClient.Util.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class drUser : IdrData {
	private int _id;
	private string _username;
	private int _gamerScore;

	private string _email;
	private DateTime _regDate;
	
	
	private bool _hasPlatformInfo;
	private bool _hasFetchedFriends;
	
	private string _data;

	/**
	 * 3rd Party Platform info
	 */
	private string _platformName;
	private string _platformId;
	private Texture2D _platformImage;	
	private string _platformPictureUrl;	
	private string _platformLocale;
	private string _platformProfileUrl;
	private Hashtable _platformProfile = new Hashtable();
	
	private List<drUser> _appFriends = new List<drUser>();
	private List<drUser> _socialNetworkFriends = new List<drUser>();
	
	/**
	 * Achievements
	 */
	private drAchievement[] _achievements = new drAchievement[] {};
	
	public drUser() {}
	
	/// <summary>
	/// Every listed key must be present, since calling ToString on a missing entry throws;
	/// platformProfile is optional and becomes null when it is absent or not a Hashtable.
	/// </summary>
	public drUser(Hashtable user) : this(
		Int32.Parse(user["userId"].ToString()),
		Int32.Parse(user["gamerScore"].ToString()),
		user["username"].ToString(),
		user["email"].ToString(),
		user["regDate"].ToString(),
		user["platformProfile"] as Hashtable
	) {}
	
	
	/// <summary>
	/// Builds a user from a social-network profile only: id and gamerScore are 0, the strings are
	/// empty, and the empty regDate cannot be parsed.
	/// </summary>
	public drUser(Hashtable platformProfile, bool social) : this(
		0,
		0,
		"",		
		"",
		"",
		platformProfile
	) 
	{}
	
	public drUser(int userId, int gamerScore, string username, string email, string regDate, Hashtable platformProfile) {
		id = userId;
		this.gamerScore = gamerScore;
		this.username = username;
		this.email = email;
		
		// When the date can't be parsed, the exception is swallowed and regDate keeps its default
		// value, DateTime.MinValue.
		try {
			this.regDate = DateTime.Parse(regDate);
		} catch(FormatException e) {}
		
		// Without a profile, hasPlatformInfo stays false, and FetchImage then does nothing.
		if(platformProfile != null) {
			platformName 		= platformProfile["name"].ToString();
			platformId 			= platformProfile["uid"].ToString();
			platformLocale 		= platformProfile["locale"].ToString();
			platformProfileUrl 	= platformProfile["profileUrl"].ToString();
			
			hasPlatformInfo 	= true;
			
			// Strips every backslash, so an escaped path such as "a\/b" becomes "a/b".
			platformPictureUrl 	= platformProfile["picture"].ToString().Replace("\\", "");
			
		}
	}
	
	/**
	 * Bridge functions
	 */
	
	public int id {
				get{return _id;}
				private set{_id = value;}
	}
	
	public string username {
		get{return _username;}
		private set{_username = value;}
	}
	
	/// <summary>
	/// On the "solvobex" platform the username always wins; elsewhere a non-empty platform name
	/// wins, else the username.
	/// </summary>
	public string name {
		get {
			if(drClient.appPlatform == "solvobex") {
				return _username;
			} else if(platformName != null && platformName != "" ) {
				return _platformName;
			} else {
				return _username;
			}
		}
	}
		
	public int gamerScore {
		get{return _gamerScore;}
		private set{_gamerScore = value;}
	}
		
	public string email {
		get{return _email;}
		private set{_email = value;}
	}
		
	public DateTime regDate {
		get{return _regDate;}
		private set{_regDate = value;}
	}
	
	public bool hasPlatformInfo {
		get{return _hasPlatformInfo;}
		private set{_hasPlatformInfo = value;}
	}
	
	public Hashtable platformProfile {
				get{return _platformProfile;}
				private set{_platformProfile = value;}
	}
	
	/**
	 * Friends list of users that have also played this game
	 */
	public drUser[] appFriends{
		// Each access returns a new array copy, so callers cannot change the internal list through
		// it.
		get{return _appFriends.ToArray();}
	}

	/**
	 * Friends list of users that are in the same social network
	 */
	public drUser[] socialNetworkFriends{
		get{return _socialNetworkFriends.ToArray();}
	}
	
	public bool hasFetchedFriends {
		get{return _hasFetchedFriends;}
		set{_hasFetchedFriends = value;}
	}
	
	public drAchievement[] achievements {
		get{return _achievements;}
		set{_achievements = value;}
	}
	
	/**
	 * List of achievements that I haven't earned in this game
	 */
	public drAchievement[] lockedAchievements {
		// Worked out again on every access as the game's achievements minus those HasAchievement
		// finds, kept in the game list's order.
		get{
			List<drAchievement> locked = new List<drAchievement>();
			foreach(drAchievement a in drClient.Achievement.gameAchievements) {
				if(!HasAchievement(a))
					locked.Add(a);
			}
			return locked.ToArray();
		}
	}
	
	public string data {
		get{return _data;}
		set{_data = value;}
	}

	/*******************************
     *		3RD PARTY PLATFORM INFO
     ********************************/
	
	public string platformName {
		get { return _platformName; }
		private set {_platformName = value;}
	}
	
	public string platformId {
		get {return _platformId;}
		private set {_platformId = value;}
	}
	
	public Texture2D platformImage {
		get {return _platformImage;} 
		set {_platformImage = value;}
	}
	
	public bool platformImageLoaded {
		get {return platformImage != null;}
	}
	
	public string platformPictureUrl {
		get {return _platformPictureUrl;}
		private set {_platformPictureUrl = value;}
	}
	
	public string platformLocale {
		get {return _platformLocale;}
		private set {_platformLocale = value;}
	}
	
	public string platformProfileUrl {
		get {return _platformProfileUrl;}
		private set {_platformProfileUrl = value;}
	}
	
	/******************************
	 * 	   Public Functions 
	 *****************************/
	public void AddAppFriend(int friendId) {
		
		// Returns early for an id already in the list, so repeated calls add a given friend at
		// most once.
		foreach(drUser f in appFriends) {
			if(f.id == friendId) return;
		}
		
		// A user the registry can't find is only logged and is not added.
		drUser friend = drClient.User.GetUser(friendId);
		
		if(friend != null) {
			drClient.Log("Added friend, user " + friendId);
			_appFriends.Add(friend);
		} else {
			drClient.Log("Error: drUser.AddAppFriend(): Unable to add friend " + friendId);
		}
	}
	
	public void AddAppFriends(ArrayList friends) {
		
		List<drUser> _friends = new List<drUser>();
		
		// Each element must be a Hashtable holding a numeric userId; an element of any other type
		// fails the foreach cast.
		foreach(Hashtable friend in friends) {
			drUser f = drClient.User.GetUser(
				Int32.Parse(friend["userId"].ToString())
			);
			
			if(f != null) {
				drClient.Log("Added friend, user " + friend["userId"]);
				_friends.Add(f);
			} else {
				drClient.Log("Error: drUser.AddAppFriends(): Unable to add friend " + friend["userId"]);
			}
		}
		
		// Replaces the whole list instead of appending to it, which drops friends absent from this
		// batch and any ids the registry could not resolve.
		_appFriends = _friends;
	}
	
	public void AddSocialNetworkFriend(Hashtable friend) {	
		AddSocialNetworkFriend(new drUser(friend, true));
	}
	
	public void AddSocialNetworkFriend(drUser friend) {
		foreach(drUser f in socialNetworkFriends) {
			// Uses Equals(drUser), so platform-only friends with id 0 are matched by their
			// platform uid.
			if(f.Equals(friend))
				return;
		}

		_socialNetworkFriends.Add(friend);
	}
	
	public bool HasAchievement(drAchievement achievement) {
		// Matching here uses drAchievement's own Equals, while the overload below compares only
		// ids.
		foreach(drAchievement a in achievements) {
			if(a.Equals(achievement))
				return true;
		}
		
		return false;
	}
	
	public bool HasAchievement(int achievementId) {
		foreach(drAchievement a in achievements) {
			if(a.id == achievementId)
				return true;
		}
		
		return false;	
	}

	/**
	 * Loads profile picture from the UserPlatformProfile.picture url
	 */
	public Coroutine FetchImage() {
		return drClient.Util.StartCoroutine(FetchImageCoroutine());
	}
	
	private IEnumerator FetchImageCoroutine() {
		// Once an image is loaded it is not fetched again; after a failed download platformImage
		// stays null, so a later call retries.
		if(hasPlatformInfo && platformImage == null) {
			string url = platformPictureUrl;
			
			WWW www = new WWW(url);
				
			yield return www;
				
			if(www.error != null) {
				drClient.Log("Error: drProfiles.FetchImage(): " + www.error);
			} else {
				drClient.Log("Loaded profile picture for user " + id);
				platformImage = www.texture;
				// Keeps the downloaded texture alive across scene loads.
				UnityEngine.Object.DontDestroyOnLoad(platformImage);
			}
		}
	}
	
	public void ClearData() {
		data = null;
	}
	
	public bool Equals(drUser user) {
		
		if(user == null)
			return false;
	
		// When the other user has id 0, both platform ids must parse as long integers or
		// long.Parse throws; e.g. the uids "123" and "0123" count as equal.
		if(user.id == 0) {
			return (long.Parse(user.platformId) == long.Parse(this.platformId));
		} else {
			return (user.id == this.id);
		}
	}
}
