/*
 * Represents one slot in a user's locker: the owner's id, the slot id, the quantity held and the
 * item in that slot. Two locker items are equal when owner, slot and item id match.
 */
using System;
using System.Collections;

public class drLockerItem {
	
	#region Properties
	
		private int _userId;
		private int _slotId;
		private int _quantity;
		private drItem _item;
	
	#endregion
		
	#region Constructors
	
		/// <summary>
		/// Uses the two-argument drItem constructor because this "item" table already holds the
		/// item's fields. The one-argument form would look for a further nested "item" key.
		/// </summary>
		public drLockerItem(Hashtable lockerItem) : this (
			int.Parse( lockerItem["userId"].ToString()),
			int.Parse( lockerItem["slotId"].ToString()),
			int.Parse( lockerItem["quantity"].ToString()),
			new drItem(lockerItem["item"] as Hashtable, false)
		) { }
		
		public drLockerItem ( int userId, int slotId, int quantity, drItem item ) {
			this.userId = userId;
			this.slotId = slotId;
			this.quantity = quantity;
			this.item = item;
		}
		
		#endregion
        
        #region Public Properties
		
        public int userId {
        	get { return _userId; }
        	private set { _userId = value; }
        }
        
        public int slotId {
        	get { return _slotId; }
        	private set { _slotId = value; }
        }
        
        public int quantity {
        	get { return _quantity; }
        	private set { _quantity = value; }
        }
        
        public drItem item {
        	get { return _item; }
        	private set { _item = value; }
        }
        
        /// <summary>
        /// Quantity is not compared, so a slot whose count has changed still equals its earlier
        /// copy. Item equality is by id through drItem.Equals.
        /// </summary>
        public bool Equals ( drLockerItem lockerItem ) {
			// Make sure null and wrong types aren't passed in
   			if ( lockerItem == null )
   				return false;

			// When 2 lockeritems have the same id and the same item.id, they are equal
			return ( ( lockerItem.userId == userId ) && ( lockerItem.slotId == slotId ) && ( lockerItem.item.Equals ( item ) ) );
		}
		
		#endregion
}
