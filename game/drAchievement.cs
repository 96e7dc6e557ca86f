using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Achievement data built from a server Hashtable or from explicit values. Two achievements are
/// equal when their ids match.
/// </summary>
public class drAchievement : IdrData {
	
	#region Properties
	
		private int _id;
		private string _name;
		private string _description;
		private string _iconUrl;
		private int _score;
		private DateTime _dateAwarded;
	
		private Texture2D _icon;
		
	#endregion
		
	#region Constructors
	
		/// <summary>
		/// The keys "id", "name", "description", "icon" and "score" must be present and non-null,
		/// or ToString throws. Non-numeric id or score values make int.Parse throw FormatException.
		/// </summary>
		public drAchievement ( Hashtable achievement ) : this (
			int.Parse( achievement["id"].ToString() ),
			achievement["name"].ToString(),
			achievement["description"].ToString(),
			achievement["icon"].ToString(),
			int.Parse( achievement["score"].ToString() ),
			drUtil.GetDateFromHashItem( achievement["date"] )
		) { }

		/// <summary>
		/// DateTime.MinValue marks "not awarded yet". hasDate relies on this value.
		/// </summary>
		public drAchievement ( int id, string name, string description, string iconUrl, int score ) :
			this ( id, name, description, iconUrl, score, DateTime.MinValue ) { }

		public drAchievement ( int id, string name, string description, string iconUrl, int score, DateTime date ) {
			this.id = id;
			this.name = name;
			this.description = description;
			this.iconUrl = iconUrl;
			this.score = score;
			this.dateAwarded = date;

			// Every construction starts an icon download right away through drClient.Util, so
			// building many achievements issues one request each.
			this.FetchIcon();
		}
		
		#endregion
        
        #region Public Properties
		
        public int id {
        	get { return _id; }
        	private set { _id = value; }
        }
        
        public string name {
        	get { return _name; }
        	private set { _name = value; }
        }
        
        public string description {
        	get { return _description; }
        	private set { _description = value; }
        }
        
        public string iconUrl {
        	get { return _iconUrl; }
        	private set { _iconUrl = value; }
        }
        
        public int score {
        	get { return _score; }
        	private set { _score = value; }
        }
        
        public DateTime dateAwarded {
        	get { return _dateAwarded; }
        	set { _dateAwarded = value; }
        }
        
        public Texture2D icon {
        	get { return _icon; }
        	set { _icon = value; }
        }
        
		#endregion

		#region Public Fields

		/// <summary>
		/// True only after a successful download or a manual assignment. A failed download leaves
		/// it false.
		/// </summary>
		public bool iconLoaded {
			get { return icon != null; }
		}
		
		public bool hasDate {
			get { return dateAwarded != DateTime.MinValue; }
		}
		#endregion
		
		#region "Public" Methods
		
		/// <summary>
		/// Fetches the Achievements Icon, as a Texture Asset, from the interwebs, asynchronously, and caches it in a drAchievement.icon property.
		/// </summary>
		/// <returns>This method returns "a Coroutine", which is a type that allows Unity to access the async nature of these methods.</returns>
		public Coroutine FetchIcon ()
		{
			return drClient.Util.StartCoroutine (FetchIconCoroutine ());
		}

		/// <summary>
		/// Fetches the Achievements Icon, as a Texture Asset, from the interwebs, asynchronously, and caches it in the "icon" property.
		/// </summary>
		/// <returns>This method returns an IEnumerator to be run as a Coroutine.</returns>
		private IEnumerator FetchIconCoroutine () {
			// Skips the download when icon is already set. Assigning icon beforehand, or calling
			// FetchIcon again after a success, makes no request.
			if (icon == null) {

				// Wire up the request
				WWW request = new WWW (iconUrl);
				// Pause until we get our callback
				yield return request;

				// Process it all here
				if (request.error != null)
				{
					// Error happened
					drClient.Log("Error: drAchievement.FetchIconCoroutine(): " + request.error);
				}
				else
				{
					// Cache it, for all time
					icon = request.texture;

					// Marks the texture to survive scene loads, so the cached icon stays usable
					// after a level change.
					UnityEngine.Object.DontDestroyOnLoad(icon);

					drClient.Log("Loaded icon for achievement " + name);
				}
			}
		}

		#endregion

		#region Overloads	
		public override string ToString () {
			string r = "";
			r += "Name: " + name + "; ";
			r += "Description: " + description + "; ";
			r += "Score: " + score;
			return r;
		}
		
		/// <summary>
		/// This is an overload, not an override of object.Equals. Collections that use default
		/// equality still compare references.
		/// </summary>
		public bool Equals ( drAchievement achievement ) {
			// Make sure null and wrong types aren't passed in
   			if ( achievement == null )
   				return false;

			// When 2 achievements have the same ID, they are equal
			return achievement.id == id;
		}	
		#endregion
		
		#region Deprecated
		
		[Obsolete ("Use drAchievement.dataAwarded instead.")]
		public DateTime date {
			get {
				drClient.Console.DeprecationWarning ("drAchievement.date", "drAchievement.dateAwarded");
				return this.dateAwarded;
			}
		}
		
		#endregion
}
