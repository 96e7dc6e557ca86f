using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Client side manager for the Wallets Module.
/// Attach to a GameObject in the Scene to use the Module from the Client.
/// Use drClient.GetModule<drWallets>() to grab a reference to it.
/// </summary>
public class drWallets : MonoBehaviour {
	
	/// <summary>
	/// Local cache of wallets fetched this session. GetWallet and GetWallets read only from this
	/// list, so a wallet is known here only after FetchWallet's callback has stored it.
	/// </summary>
	private List<drWallet> wallets = new List<drWallet>();

	#region "public" Methods

	/// <summary>
	/// Fetches information about a particular Wallet owned by the current User.
	/// </summary>
	/// <returns>This method returns "a Coroutine", which is a type that allows Unity to access the async nature of these methods.</returns>
	public IEnumerator FetchWallet(int walletId) {
		yield return drClient.API.Wallet.Info(walletId, delegate(Hashtable response) {
			// A response carrying an "error" key leaves the cache untouched and is logged.
			if(!response.ContainsKey("error")) {

				// A cached wallet keeps its object and only has its balance refreshed, so
				// references handed out earlier see the new value. An unknown id is added once,
				// which keeps ids unique in the list.
				drWallet wallet = (from w in wallets where w.id == walletId select w).FirstOrDefault();

				if (wallet != null) {
					wallet.balance = int.Parse(response["balance"].ToString());
				} else {
					wallet = new drWallet(response);
					wallets.Add(wallet);
				}
			} else {
				drClient.Log("Error: drWallets.FetchWallet(): " + response["error"]);
			}
		});

		yield break;
	}

	/// <summary>
	/// Removes credits from a particular Wallet.
	/// </summary>
	/// <returns>This method returns "a Coroutine", which is a type that allows Unity to access the async nature of these methods.</returns>
	public IEnumerator Debit(int walletId, int amount) {
		drWallet wallet = GetWallet(walletId);

		// Fetches only when the wallet is not cached yet. A cached wallet is used with its current
		// local state, without a refresh.
		if(wallet == null)
			yield return StartCoroutine(FetchWallet(walletId));

		// Looks the wallet up again because FetchWallet may have added a new object to the list.
		wallet = GetWallet(walletId);
		if (wallet == null) yield break;

		yield return wallet.Debit(amount);
	}

	/// <summary>
	/// Adds credits to a particular Wallet.
	/// </summary>
	/// <returns>This method returns "a Coroutine", which is a type that allows Unity to access the async nature of these methods.</returns>
	public IEnumerator Credit(int walletId, int amount) {
		drWallet wallet = GetWallet(walletId);

		if(wallet == null)
			yield return StartCoroutine(FetchWallet(walletId));

		wallet = GetWallet(walletId);

		if (wallet == null) {
			Debug.Log ("ee");
			yield break;
		}

		yield return wallet.Credit(amount);
	}

	/// <summary>
	/// Transfers credits from one wallet to another User's Wallet.
	/// </summary>
	/// <returns>This method returns "a Coroutine", which is a type that allows Unity to access the async nature of these methods.</returns>
	public IEnumerator Transfer(int walletId, int amount, int toUserId) {
		drWallet wallet = GetWallet(walletId);

		if(wallet == null)
			yield return StartCoroutine(FetchWallet(walletId));

		wallet = GetWallet(walletId);
		if (wallet == null) yield break;

		yield return wallet.Transfer(amount, toUserId);
	}

	/// <summary>
	/// Returns the locally loaded Wallet with the given id, or null if it has not been fetched.
	/// </summary>
	public drWallet GetWallet(int walletId) {
		foreach(drWallet wallet in wallets) {
			if(wallet.id == walletId)
				return wallet;
		}

		return null;
	}

	/// <summary>
	/// Returns the locally loaded Wallets with the given ids; unknown ids give null entries.
	/// </summary>
	public drWallet[] GetWallets(params int[] walletIds){
		// The result keeps the order and length of walletIds, duplicates included, so index i
		// matches walletIds[i]. No ids give an empty array.
		List<drWallet> newWallets = new List<drWallet>(walletIds.Length);
		foreach(int id in walletIds){
			var newWallet = GetWallet(id);

			newWallets.Add(newWallet);
		}

		return newWallets.ToArray();
	}
	#endregion

	#region "Deprecated"

	/// <summary>
	/// <para>DEPRECATED! Will be removed in a future version.</para>
	/// <para>Replaced by: FetchWallet</para>
	/// </summary>
	[Obsolete("Use drWallets.FetchWallet instead.")]
	public IEnumerator FetchBalance(int walletId) {
		drClient.Console.DeprecationWarning("drWallets.FetchBalance", "drWallets.FetchWallet");
		
		// Runs as a nested coroutine, so a caller yielding on this one also waits for FetchWallet.
		yield return StartCoroutine (FetchWallet (walletId));
	}

	#endregion
	
}
