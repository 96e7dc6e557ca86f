using UnityEngine;
using System.Collections;
using System;
using System.Diagnostics;
using System.Text;
using System.Security.Cryptography;
using System.Reflection;

public class drUtil : MonoBehaviour
	{
	public static bool hasPro = SystemInfo.supportsRenderTextures;
	public static string session = "";
	
	private int _lastTimeCheck;
	
	public int lastTimeCheck
		{
		get { return _lastTimeCheck; }
		private set { _lastTimeCheck = value; }
		}
	
	private int _apiCallsLeft;
	
	public int apiCallsLeft
		{
		get { return _apiCallsLeft; }
		private set { _apiCallsLeft = value; }
		}
	
	public IEnumerator FetchTime ()
		{
		drWWW www = new drWWW(drAPI.Call["FetchTime"]);
		yield return www.Fetch();
		
		// Only a positive time replaces the last one.
		if (www.isSuccess && Convert.ToInt32(www.result) > 0)
			{
			lastTimeCheck = Convert.ToInt32(www.result);
			drClient.Log("Fetched server time " + lastTimeCheck);
			}
		}
	
	public IEnumerator FetchApiCallsLeft()
		{
		drWWW www = new drWWW(drAPI.Call["FetchApiCallsLeft"]);
		yield return www.Fetch();
		
		if (www.isSuccess)
			{
			apiCallsLeft = Convert.ToInt32(www.hashtable["count"]);
			drClient.Log(apiCallsLeft + " API calls left for this user's session.");
			}
		}
	
	public string GetMethod()
		{
		StackTrace st = new StackTrace (0, true);
		// Frame 0 is this method and frame 1 its caller, so frame 2 is the caller's caller. A name
		// of "MoveNext" means that frame is a coroutine step, and it yields an empty string.
		StackFrame sf = st.GetFrame (2);
		string result = sf.GetMethod().Name;
		if (result == "MoveNext")
			return "";
		else
			return result;
		}
	
	#region Session Key
	public Coroutine FetchSession(string username, string password)
	{
		return StartCoroutine(FetchSessionCoroutine(username, password));
	}
	
	IEnumerator FetchSessionCoroutine(string username, string password)
	{
		drWWW www = new drWWW(drAPI.Call["FetchSession"]);
		www.Add("username", username);
		www.Add("password", password);
		yield return www.Fetch();
		
		if(www.isSuccess)
		{
			// Stored with a leading '&' so it can be appended to a query string. A failed fetch
			// keeps the previous value.
			session = "&_IDE_SESSION_ID=" + www.result.ToString();
			drClient.Log("Session key fetched.");
		}
	}
	#endregion
	
	public static DateTime GetDateFromHashItem(object hashItem)
	{
		// A missing item maps to DateTime.MinValue instead of throwing.
		if (hashItem == null)
			return DateTime.MinValue;
	
		return DateTime.Parse(hashItem.ToString());
	}
	
	/// <summary>
	/// Normalizes the number between a maximum and minimum range.
	/// </summary>
	/// <returns>The normalized number.</returns>
	/// <param name="number">Your number.</param>
	/// <param name="min">The lowest possible number.</param>
	/// <param name="max">The highest possible number.</param>
	/// <remarks source="https://en.wikipedia.org/wiki/Normalization_(statistics)"></remarks>
	public static float Normalize (float number, float min, float max)
		{
		// For example, 15 within 10..20 gives 0.5. Values outside the range fall outside 0..1, and
		// min equal to max divides by zero.
		return (number - min) / (max - min);
		}
	
	/// <summary>
	/// Encrypt a string with SHA1. Useful for encrypting passwords and bank PINs.
	/// </summary>
	public class drSha1
		{
		const string charPool = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890";

		/// <summary>
		/// Encrypt the string with SHA1.
		/// </summary>
		/// <param name="strToEncrypt">String to encrypt.</param>
		public static string Sha1(string strToEncrypt)
			{
			// ASCII encoding turns non-ASCII characters into '?' before hashing.
			ASCIIEncoding enc = new ASCIIEncoding();
			byte[] tmp = enc.GetBytes(strToEncrypt);

			SHA1 sha = new SHA1CryptoServiceProvider();
			byte[] hash = sha.ComputeHash(tmp);

			string password = "";
			for (int i = 0; i < hash.Length; i++) 
				{
				// Each byte becomes two lowercase hex digits, so 0x0A gives "0a" and the 20-byte
				// hash gives 40 characters.
				password += Convert.ToString(hash[i], 16).PadLeft(2, '0');
				}
			return password;
			}
		/// <summary>
		/// Determines if a string is numeric.
		/// </summary>
		/// <returns><c>true</c> if the string is a number; otherwise, <c>false</c>.</returns>
		/// <param name="argument">the String to test</param>
		public static bool IsNumeric(string argument)
			{
			float output = 0;
			return float.TryParse(argument, out output);
			}
		
		/// <summary>
		/// Returns a random string.
		/// </summary>
		/// <returns>Random string.</returns>
		/// <param name="length">The length of the string.</param>
		public static string GetRandomString(int length)
			{
			StringBuilder s = new StringBuilder();

			while (length-- > 0)
				s.Append(charPool[UnityEngine.Random.Range(0, charPool.Length)]);

			return s.ToString();
			}
		}
	
	#region Deprecated Functions
	/// <summary>
	/// Returns the last fetched server time.
	/// </summary>
	[Obsolete("Use drUtil.lastTimeCheck property instead.")]
	public int GetTime()
		{
		drClient.Console.DeprecationWarning("drUtil.GetTime", "drUtil.time");
		return lastTimeCheck;
		}
	
	[Obsolete("Use drUtil.apiCallsLeft property instead.")]
	public int GetApiCallsLeft()
		{
		return apiCallsLeft;
		}
	#endregion
	}
