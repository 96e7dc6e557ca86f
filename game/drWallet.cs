/*
 * Mirrors a server-side wallet's id and balance. Debit, Credit and Transfer each run as a
 * coroutine on drClient.Util that generates a token, sends the request through drWWW and, only on
 * success, overwrites the balance with the number the server returns. A failed request leaves the
 * balance unchanged and logs nothing.
 */
using UnityEngine;
using System.Collections;

public class drWallet : IdrData {
	private int _id;
	private int _balance;
	
	/// <summary>
	/// Both the walletId and balance entries must be present and parse as integers, or construction
	/// throws.
	/// </summary>
	public drWallet(Hashtable wallet) : this(
		int.Parse(wallet["walletId"].ToString()),
		int.Parse(wallet["balance"].ToString())
	) {}
	
	public drWallet(int id, int balance) {
		this.id = id;
		this.balance = balance;
	}
	
	/*******************************
     *		  BRIDGE FUNCTIONS
     *******************************/
	
	public int id {
		get{return _id;}
		private set{_id = value;}
	}
	
	public int balance {
		get{return _balance;}
		set{_balance = value;}
	}
	
	/*******************************
     *		PUBLIC FUNCTIONS
     *******************************/
	
	public Coroutine Debit(int amount) {
		return drClient.Util.StartCoroutine(DebitCoroutine(amount));
	}
	
	private IEnumerator DebitCoroutine(int amount) {
		// The token has to be generated before GetToken is read for the request.
		yield return drClient.Token.Generate();
		
		drWWW www = new drWWW(drAPI.Call["Debit"]);
		www.Add("_token", drClient.Token.GetToken());
		www.Add("amount", amount);
		www.Add("walletId", this.id);
		
		yield return www.Fetch();
		
		if(www.isSuccess) {
			// The local balance takes the server's.
			int newBalance = System.Convert.ToInt32(www.result);
			
			balance = newBalance;
			
			drClient.Log("New Balance: " + newBalance + ". (Debited " + amount + " to wallet " + this.id + ")");
		} 
	}
	
	public Coroutine Credit(int amount) {
		return drClient.Util.StartCoroutine(CreditCoroutine(amount));	
	}
	
	private IEnumerator CreditCoroutine(int amount) {
		yield return drClient.Token.Generate();
		
		drWWW www = new drWWW(drAPI.Call["Credit"]);
		www.Add("_token", drClient.Token.GetToken());
		www.Add("amount", amount);
		www.Add("walletId", this.id);
		
		yield return www.Fetch();
				
		if(www.isSuccess) {
			int newBalance = System.Convert.ToInt32(www.result);
			
			balance = newBalance;
			
			drClient.Log("New Balance: " + newBalance + ". (Credited " + amount + " to wallet " + this.id + ")");
		} 
	}
	
	public Coroutine Transfer(int amount, int toUserId) {
		return drClient.Util.StartCoroutine(TransferCoroutine(amount, toUserId));
	}
	
	private IEnumerator TransferCoroutine(int amount, int toUserId) {
		yield return drClient.Token.Generate();
		
		drWWW www = new drWWW(drAPI.Call["Transfer"]);
		www.Add("_token", drClient.Token.GetToken());
		www.Add("amount", amount);
		www.Add("toUserId", toUserId);
		www.Add("walletId", this.id);

		yield return www.Fetch();
		
		if(www.isSuccess) {
			int newBalance = System.Convert.ToInt32(www.result);
			
			// Sets the wallet held by the wallet registry with this id, which need not be this
			// object.
			drClient.Wallet.GetWallet(this.id).balance = newBalance;
			
			drClient.Log("New Balance: " + newBalance + ". (Transferred " + amount + " to wallet " + this.id + ")");
		}
	}
	
	/*******************************
     *		PRIVATE FUNCTIONS
     *******************************/
    
	private void UpdateBalance(int modifier) {
		// Adds modifier straight to the local balance without contacting the server; e.g. a
		// balance of 100 with -30 gives 70.
		balance += modifier;
	}
	
	public bool Equals(drWallet wallet) {
		if(wallet == null)
			return false;
		
		// Two wallets are equal when their ids match, whatever their balances.
		return (wallet.id == this.id);
	}
}
