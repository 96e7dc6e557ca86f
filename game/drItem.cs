/*
 * Holds one shop item: its id, name, price, description and a free-form "other" string. It can be
 * built from a server Hashtable or from plain values, and two items count as equal when their ids
 * match.
 */
using System.Collections;

public class drItem : IdrData {
	
	#region Properties
	
		private int _id;
		private string _name;
		private int _price;
		private string _other = "";
		private string _description;
	
	#endregion
		
	#region Constructors
	
		/// <summary>
		/// Expects the item's fields nested under the "item" key. If that entry is missing or is
		/// not a Hashtable, the cast yields null and the chained constructor throws when it indexes
		/// it.
		/// </summary>
		public drItem (Hashtable item) : this ( item[ "item" ] as Hashtable, true ) { }

		/// <summary>
		/// Reads the fields directly from this table. int.Parse throws on a non-numeric itemId or
		/// price, while "other" is passed as a raw object so that a missing value is allowed.
		/// </summary>
		public drItem (Hashtable item, bool inner) : this (
			int.Parse( item["itemId"].ToString()),
			item["name"].ToString(),
			int.Parse(item["price"].ToString()),
			item["other"],
			item["description"].ToString()
		) { }
		
		public drItem ( int id, string name, int price, object other, string description ) {
			this.id = id;
			this.name = name;
			this.price = price;
			// A null other leaves the field at its empty-string default.
			if ( other != null )
				this.other = other.ToString();
			this.description = description;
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
        
        public int price {
        	get { return _price; }
        	private set { _price = value; }
        }
        
        public string other {
        	get { return _other; }
            private set { _other = value; }
        }
        
        public string description {
        	get { return _description; }
            private set { _description = value; }
        }
        
		#endregion
		
		#region "Public" Methods
		
		public bool Equals ( drItem item ) {
			// Make sure null and wrong types aren't passed in
   			if ( item == null )
   				return false;

			// When 2 items have the same ID, they are equal
			return item.id == id;
		}
		
		#endregion
}
