using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A store and its items, as the FetchStore answer gives them.
/// </summary>
public class drStore : IdrData {
	private int _id;
	private drItem[] _items;

	public drStore(Hashtable store) {
		this.id = int.Parse(store["storeId"].ToString());

		List<drItem> items = new List<drItem>();
		foreach (Hashtable item in (ArrayList)store["items"]) {
			items.Add(new drItem(item));
		}
		this.items = items.ToArray();
	}

	public int id {
		get { return _id; }
		private set { _id = value; }
	}

	public drItem[] items {
		get { return _items; }
		private set { _items = value; }
	}
}
