using System;
using System.Collections;
using System.Collections.Generic;

public class drLocker : IdrData {
	
	#region Properties
	
		private int _id;
		/// <summary>
		/// Private, and items hands out a copy. The list changes only through ReplaceItems or the
		/// list given to the constructor.
		/// </summary>
		private List<drLockerItem> _items;
	
	#endregion
		
	#region Constructors
	
		public drLocker(int id) : this (id, new List<drLockerItem>()) { }
	
		public drLocker ( int id, ArrayList items ) : this ( id, ProcessItems (items) ) { }
		
		/// <summary>
		/// The list is stored as given, not copied, so later changes by the caller show up in
		/// items.
		/// </summary>
		public drLocker ( int id, List<drLockerItem> items ) {
			this.id = id;
			this._items = items;
		}
		
		#endregion
        
        #region Public Properties
		
        public int id {
        	get { return _id; }
        	private set { _id = value; }
        }
        
        /// <summary>
        /// Builds a new array on every read. Changing that array does not affect the locker.
        /// </summary>
        public drLockerItem[] items {
        	get { return _items.ToArray(); }
        }
        
		#endregion
		
		#region "Public" Methods
		
		/// <summary>
		/// Replaces the currently loaded list of Items in the User's Locker with one sent from the server.
		/// </summary>
		public void ReplaceItems(ArrayList replaceItems) {
			// Replaces the whole list. Items missing from replaceItems are dropped, not merged.
			this._items = ProcessItems(replaceItems);
		}
		#endregion
		
		#region Private Static Methods
		
		/// <summary>
		/// Takes the ArrayList sent from the server and puts it in an C# friendly List object.
		/// </summary>
		private static List<drLockerItem> ProcessItems (ArrayList someItems) {
			List<drLockerItem> tempLockerItems = new List<drLockerItem>(someItems.Count);

			// Every element must be a Hashtable, or the foreach cast throws InvalidCastException.
			foreach(Hashtable lockerItem in someItems) {
				drLockerItem dLockerItem = new drLockerItem(lockerItem);
				
				tempLockerItems.Add(dLockerItem);
			}

			return tempLockerItems;
		}
		
		#endregion
		
		#region Overloads
		
		public bool Equals ( drLocker locker ) {
			// Make sure null and wrong types aren't passed in
   			if ( locker == null ) {
   				return false;
			}

			// When 2 lockers have the same ID, they are equal
			return locker.id == id;
		}
		#endregion
}
