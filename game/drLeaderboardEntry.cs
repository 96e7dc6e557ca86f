/*
 * Represents one row of a leaderboard: the user, the score, three free string values, the rank and
 * the date. The Hashtable constructor parses server fields and passes them to the value
 * constructor. Equality is based on user, date and score rather than on rank.
 */
using UnityEngine;
using System.Collections;
using System;

public class drLeaderboardEntry {
		
	#region Properties
		
		private drUser _user;
		private int _score;
		private string _val1;
		private string _val2;
		private string _val3;
		private int _rank;
		private DateTime _date;
		
	#endregion
		
	#region Constructors
	
		/// <summary>
		/// The "profile" sub-table is handed to drUser. Score and rank must parse as ints and date
		/// as a DateTime, or construction throws.
		/// </summary>
		public drLeaderboardEntry (Hashtable entry) : this (
			new drUser(entry["profile"] as Hashtable),
			int.Parse(entry["score"].ToString()),
			entry["val1"].ToString(),
			entry["val2"].ToString(),
			entry["val3"].ToString(),
			int.Parse(entry["rank"].ToString()),
			DateTime.Parse(entry["date"].ToString())
		) {
		}
		
		public drLeaderboardEntry ( drUser user, int score, string val1, string val2, string val3, int rank, DateTime date ) {
			this.user = user;
			this.score = score;
			this.val1 = val1;
			this.val2 = val2;
			this.val3 = val3;
			this.rank = rank;
			this.date = date;
		}
		
		#endregion
        
        #region Public Properties
		
        public drUser user {
        	get { return _user; }
        	private set { _user = value; }
        }
        
        public int score {
        	get { return _score; }
        	private set { _score = value; }
        }
        
        public string val1 {
        	get { return _val1; }
        	private set { _val1 = value; }
        }
        
        public string val2 {
        	get { return _val2; }
        	private set { _val2 = value; }
        }
        
        public string val3 {
        	get { return _val3; }
        	private set { _val3 = value; }
        }
        
        /// <summary>
        /// Builds a new three-element array on every read, so writing into the returned array does
        /// not change val1 to val3.
        /// </summary>
        public string[] vals {
        	get {
        		return new string[] {
        			val1, val2, val3
        		};
        	}
        }
        
        public int rank {
        	get { return _rank; }
        	private set { _rank = value; }
        }
        
        public DateTime date {
        	get { return _date; }
        	private set { _date = value; }
        }
        
		#endregion
        
        	#region Overloads
		/// <summary>
		/// Reads user.username, so an entry built with a null user throws here.
		/// </summary>
		public override string ToString () {
			string r = "";
			r += "User: " + user.username + "; ";
			r += "Score: " + score + "; ";
			r += "Val 1: " + val1 + "; ";
			r += "Val 2: " + val2 + "; ";
			r += "Val 3: " + val3 + "; ";
			r += "Rank: " + rank;
			return r;
		}
		
		/// <summary>
		/// Rank and the three values are ignored. The same user, date and score therefore compare
		/// equal even after the entry has been re-ranked. Both entries need a non-null user.
		/// </summary>
		public bool Equals ( drLeaderboardEntry entry ) {
			// Make sure null and wrong types aren't passed in
   			if ( entry == null )
   				return false;

			// When 2 entries have the same info, they are equal
			return (
				user.id == entry.user.id &&
				date == entry.date &&
				score == entry.score
			);
		}
		#endregion
}
