/*
 * Holds a leaderboard's metadata: id, name, description, the labels of three extra values,
 * creation date and sort direction. Both constructors route through SetInfo, which can also be
 * called later to refresh the metadata. SetInfo never touches the entries array, which callers
 * assign separately.
 */
using UnityEngine;
using System.Collections;

public class drLeaderboard : IdrData {
	
	#region Properties
	
		private int _id;
		private string _name;
		private string _description;
		private string _val1Name;
		private string _val2Name;
		private string _val3Name;
		private System.DateTime _dateCreated;
		private OrderDirection _direction;
	
		/// <summary>
		/// Starts as an empty array rather than null, so code can iterate entries before any have
		/// been assigned.
		/// </summary>
		private drLeaderboardEntry[] _entries = new drLeaderboardEntry[0];
		
	#endregion
		
	#region Constructors
	
		public drLeaderboard (Hashtable leaderboard) {
			this.SetInfo(leaderboard);
		}
		
		public drLeaderboard ( int id, string name, string description, string val1Name, string val2Name, string val3Name, System.DateTime dateCreated, OrderDirection direction ) {
			this.SetInfo(id, name, description, val1Name, val2Name, val3Name, dateCreated, direction);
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
        
        public string val1Name {
        	get { return _val1Name; }
        	private set { _val1Name = value; }
        }
        
        public string val2Name {
        	get { return _val2Name; }
        	private set { _val2Name = value; }
        }
        
        public string val3Name {
        	get { return _val3Name; }
        	private set { _val3Name = value; }
        }
        
        public System.DateTime dateCreated {
        	get { return _dateCreated; }
        	private set { _dateCreated = value; }
        }
        
        public OrderDirection direction {
        	get { return _direction; }
        	private set { _direction = value; }
        }
        
        /// <summary>
        /// This is the only public setter. Entries are replaced as a whole from outside, and
        /// SetInfo leaves them unchanged, so refreshing the metadata keeps the loaded entries.
        /// </summary>
        public drLeaderboardEntry[] entries {
        	get { return _entries; }
        	set { _entries = value; }
        }
        
		#endregion
		
		#region "Public" Methods
		
		/// <summary>
		/// Sets many of the leaderboards core properties at once.
		/// </summary>
		public void SetInfo (Hashtable info) {
			// Every value goes through ToString before parsing, so a missing key throws. A
			// non-numeric leaderboardId or an unparseable "created" also throws, and "created" is
			// read with DateTime.Parse's current-culture rules.
			this.SetInfo(
				int.Parse(info["leaderboardId"].ToString()), info["name"].ToString(), info["description"].ToString(),
				info["val1Name"].ToString(), info["val2Name"].ToString(), info["val3Name"].ToString(),
				System.DateTime.Parse(info["created"].ToString()), GetDirection(info["orderDirection"].ToString())
			);
		}
		
		/// <summary>
		/// Sets many of the leaderboards core properties at once.
		/// </summary>
		public void SetInfo (int id, string name, string description, string val1Name, string val2Name, string val3Name, System.DateTime dateCreated, OrderDirection direction) {
			this.id = id;
			this.name = name;
			this.description = description;
			this.val1Name = val1Name;
			this.val2Name = val2Name;
			this.val3Name = val3Name;
			this.dateCreated = dateCreated;
			this.direction = direction;
		}
		
		#endregion
		
		#region Private Static Methods
		
		/// <summary>
		/// Only the exact string "ASC" gives Ascending. Any other value, including lowercase "asc",
		/// maps to Descending.
		/// </summary>
		private static OrderDirection GetDirection ( string dir ) {
			if ( dir == "ASC" )
				return OrderDirection.Ascending;
			else
				return OrderDirection.Descending;
		}
		
		#endregion
		
		#region Overloads
		/// <summary>
		/// Leaves out id and dateCreated, so it is meant for reading rather than for telling boards
		/// apart.
		/// </summary>
		public override string ToString () {
			string r = "";
			r += "Name: " + name + "; ";
			r += "Description: " + description + "; ";
			r += "Val 1 Name: " + val1Name + "; ";
			r += "Val 2 Name: " + val2Name + "; ";
			r += "Val 3 Name: " + val3Name + "; ";
			r += "Direction: " + direction;
			return r;
		}
		
		/// <summary>
		/// Compares ids only, so two instances with different names or entries are equal whenever
		/// their ids match.
		/// </summary>
		public bool Equals ( drLeaderboard leaderboard ) {
			// Make sure null and wrong types aren't passed in
   			if ( leaderboard == null )
   				return false;

			// When 2 leaderboards have the same ID, they are equal
			return leaderboard.id == id;
		}
		#endregion
		
		#region Enums
		
		public enum OrderDirection { Ascending, Descending }
		#endregion
}
