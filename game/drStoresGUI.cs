using UnityEngine;

/// <summary>
/// Window listing store items with a Buy button that debits the wallet.
/// </summary>
internal class drStoresGUI : drGUI, IdrGUI {

	drWallet wallet;

	// The stores to show in the GUI
	drStore[] stores;
	int selectedStore;
	
	public drStoresGUI(drWallet wallet, drStore[] stores) {
		this.wallet = wallet;
		this.stores = stores;
		
		/// Set the window title based on the stores.
		if (windowTitle == "") {
			if (stores.Length == 1) {
				windowTitle = "Store";
			}
			else {
				windowTitle = "Stores";
			}
		}
		
	}
	
	///////////////////////////////////////////////////////////////
	// Configuration.
	
	// Width of different fields in the control.
	static int _nameColWidth = 200;
	public static int nameColWidth {
		private get { return _nameColWidth; }
		set { _nameColWidth = value; }
	}
	static int _priceColWidth = 50;
	public static int priceColWidth {
		private get { return _priceColWidth; }
		set { _priceColWidth = value; }
	}

	///////////////////////////////////////////////////////////////
	// GUI Code.
	
	// Draw the window in the default rect.
	public void OnGUI() {
		OnGUI(windowRect);
	}
	
	// Draw the window in the given rect.
	public void OnGUI(Rect rect) {
		GUILayout.Window(windowId, rect, Window, windowTitle);
	}
	
	// Define the controls for this type of window.
	public void Window(int windowId) {
		
		// No stores stored, let them know!
		if (stores.Length == 0) {
			GUILayout.Label("There are no stores to display.");
			return;
		}
				
		// Display store tabs as a toolbar if more than one.
		GUIContent[] storeTabs = new GUIContent[stores.Length];
		for (int i = 0; i < stores.Length; i++) {
			// Tabs are numbered from 1, e.g. three stores give "Store 1" to "Store 3".
			storeTabs[i] = new GUIContent("Store " + (i + 1));
		}
		if (stores.Length > 1) {
			selectedStore = GUILayout.Toolbar(selectedStore, storeTabs);
		}
		
		// Display the currently selected store.
		drStore store = stores[selectedStore];
		
		// This changes the shared skin's box style, so it also affects other GUI drawn with that
		// skin.
		GUI.skin.box.wordWrap = true;
		
		// Get heights that populate nice.
		// All GUI elements have same height, except the button, which gets aligned to the middle.
		GUIContent buy = new GUIContent("Buy");
		// One row height for every cell so the labels and the button line up; 20 is the width
		// passed to CalcHeight.
		int height = (int)GUI.skin.box.CalcHeight(GUIContent.none, 20);
		int buttonWidth = (int)GUI.skin.button.CalcSize(buy).x;
		
		/// Start store horizontal.
		GUILayout.BeginHorizontal();
		
		// Headings
		drGUIs.ColumnHeading("Name", nameColWidth);
		drGUIs.ColumnHeading("Price", priceColWidth);
		drGUIs.ColumnHeading("Description");
		// Empty heading sized to the button keeps the heading row aligned with the Buy column.
		drGUIs.ColumnHeading("", buttonWidth);
		
		/// End store horizontal.
		GUILayout.EndHorizontal();
		
		// Scroll view.
		scrollPos = GUILayout.BeginScrollView(scrollPos);

		// The store has no items.
		if (store.items.Length == 0) {
			GUILayout.Label("This store contains no items.");
		}
		
		foreach (drItem item in store.items) {
			
				//////////////////////////////////////
				// A row each
				
				// Set the purchase tooltip to the item.
				buy.tooltip = "Purchase " + item.name + ".";
				
				// Start an item horizontal
				GUILayout.BeginHorizontal();
				
				// Name, label as box with fixed height
				GUILayout.Label(item.name, GUI.skin.box, GUILayout.Height(height), GUILayout.Width(nameColWidth));
				
				// Price, label as box with fixed height.
				GUILayout.Label(item.price.ToString(), GUI.skin.box, GUILayout.Height(height), GUILayout.Width(priceColWidth));
				
				// Description, label as box with fixed height.
				GUILayout.Label(item.description, GUI.skin.box, GUILayout.Height(height));
				
				// Only allow purchase if balance is enough.
				if (wallet.balance < item.price) {
					GUI.enabled = false;
				}

				// Buy button.
				if (GUILayout.Button(buy, GUILayout.ExpandWidth(false), GUILayout.Height(height))) {
					wallet.Debit(item.price);
				}
				// Re-enabled after every row so a disabled button does not carry over to the next
				// item or the close button.
				GUI.enabled = true;

				// End item horizontal.
				GUILayout.EndHorizontal();
			
		}
	
		// End scroll view.
		GUILayout.EndScrollView();
		
		// Close button and window focus.
		WindowEnd();	
	}

}
