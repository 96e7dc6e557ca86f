/*
 * Builds a table of remote calls, keyed by function name, where each entry holds a relative path,
 * version number, controller name, HTTP method and result type. Each API constructor adds itself
 * to drAPI.Call, so drAPI's static constructor only creates instances and discards them. The table
 * is filled the first time drAPI is touched, because C# runs the static constructor before any
 * static member of drAPI is used.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public static class drAPI {
	/// <summary>
	/// The key is the function name alone, not the controller as well. All 29 names below differ,
	/// so every entry is stored.
	/// </summary>
	public static Dictionary<string, API> Call = new Dictionary<string, API>();
	/// <summary>
	/// The field initializer runs before this body, so Call already exists when each API
	/// constructor adds to it.
	/// </summary>
	static drAPI() {
		new API("achievements/award/",      1, "drAchievements", "Award",       drWWW.drMethod.POST, typeof(Hashtable));
		new API("achievements/unaward/",    1, "drAchievements", "Unaward",     drWWW.drMethod.POST, typeof(Hashtable));
		new API("achievements/get-user-achievements/", 1, "drAchievements", "FetchAchievements", drWWW.drMethod.GET, typeof(ArrayList));
		new API("achievements/get-game-achievements/", 1, "drAchievements", "FetchGameAchievements", drWWW.drMethod.GET, typeof(ArrayList));
		new API("datastore/save-user-data/",1, "drDataStore", "SaveString", drWWW.drMethod.POST, typeof(int));
		new API("datastore/get-user-data/", 1, "drDataStore", "Load",       drWWW.drMethod.GET,  typeof(String));
		new API("datastore/clear/",         1, "drDataStore", "Clear",      drWWW.drMethod.POST, typeof(int));
		new API("leaderboard/get-top-scores/", 1, "drLeaderboards", "FetchEntries", drWWW.drMethod.GET, typeof(ArrayList));
		new API("leaderboard/get-user-leaderboard/", 1, "drLeaderboards", "FetchUserCentricLeaderboard", drWWW.drMethod.GET, typeof(ArrayList));
		new API("leaderboard/get-user-record/", 1, "drLeaderboards", "FetchEntry", drWWW.drMethod.GET, typeof(Hashtable));
		new API("leaderboard/get-leaderboard-info/", 1, "drLeaderboards", "FetchLeaderboardInfo", drWWW.drMethod.GET, typeof(Hashtable));
		new API("leaderboard/post-score/",  1, "drLeaderboards", "PostScore",   drWWW.drMethod.POST, typeof(int));
		new API("locker/add/",              1, "drLockers",      "AddItem",     drWWW.drMethod.POST, typeof(String));
		new API("locker/remove/",           1, "drLockers",      "RemoveItem",  drWWW.drMethod.POST, typeof(String));
		new API("locker/list/",             1, "drLockers",      "FetchLocker", drWWW.drMethod.GET,  typeof(ArrayList));
		new API("locker/transfer/",         1, "drLockers",      "TransferItem", drWWW.drMethod.POST, typeof(String));
		new API("storefront/buy/",          1, "drStorefront",  "Buy",         drWWW.drMethod.POST, typeof(int));
		// This is the only entry with version 2; every other entry uses version 1.
		new API("storefront/list/",         2, "drStorefront",  "FetchStore",  drWWW.drMethod.GET,  typeof(Hashtable));
		new API("transaction-token/generate/", 1, "drToken",     "Generate",    drWWW.drMethod.GET,  typeof(Hashtable));
		new API("profiles/get-user-profile/", 1, "drUsers",       "FetchUser",  drWWW.drMethod.GET,  typeof(Hashtable));
		new API("friends/get-app-friends/", 1, "drUsers", "FetchAppFriends", drWWW.drMethod.GET, typeof(ArrayList));
		new API("friends/get-all-friends/", 1, "drUsers", "FetchAllFriends", drWWW.drMethod.GET, typeof(ArrayList));
		new API("utilities/get-time/",      1, "drUtil",         "FetchTime",   drWWW.drMethod.GET,  typeof(int));
		new API("utilities/get-session/",   1, "drUtil",         "FetchSession", drWWW.drMethod.POST, typeof(String));
		new API("utilities/get-api-count/", 1, "drUtil",         "FetchApiCallsLeft", drWWW.drMethod.GET, typeof(Hashtable));
		new API("wallet/balance/",          1, "drWallets",      "FetchBalance", drWWW.drMethod.GET,  typeof(String));
		new API("wallet/debit/",            1, "drWallets",      "Debit",       drWWW.drMethod.POST, typeof(String));
		new API("wallet/credit/",           1, "drWallets",      "Credit",      drWWW.drMethod.POST, typeof(String));
		new API("wallet/transfer/",         1, "drWallets",      "Transfer",    drWWW.drMethod.POST, typeof(String));
	}
}

/// <summary>
/// An immutable description of one remote call. Its fields are set only in the constructor.
/// </summary>
public class API {
	public readonly string path;
	public readonly int version;
	public readonly string controller;
	public readonly string function;
	public readonly drWWW.drMethod method;
	/// <summary>
	/// Each entry here uses Hashtable, ArrayList, int or String.
	/// </summary>
	public readonly Type type;
	public API(string path, int version, string controller, string function, drWWW.drMethod method, Type type) {
		this.path = path;
		this.version = version;
		this.controller = controller;
		this.function = function;
		this.method = method;
		this.type = type;
		
		// Static initialization of API.
		if (!drAPI.Call.ContainsKey(this.function)) {
			// The first registration under a name wins, and later duplicates are skipped instead
			// of throwing as Dictionary.Add would. Reading drAPI.Call runs the static constructor
			// first, so an API built elsewhere with one of the names above cannot replace that
			// entry.
			drAPI.Call.Add(this.function, this);
		}
	}
}
