/// <summary>
/// A window that drGUIs draws over the dimmed screen.
/// </summary>
public interface IdrGUI {
	void OnGUI();
}
