/*
 * Runs a cannon game's menus, level flow and countdown from one MonoBehaviour whose static fields
 * hold the shared state. OnGUI draws a header with time, score and level key, then a screen chosen
 * by PeliTila, and its buttons change PeliTila, LevelNo, PELIAIKA, PISTEET and Running. While
 * PeliTila is 1, Update calls StartLevel once per level (while Running is 0) and counts PELIAIKA
 * down by one every attackInterval seconds. StartLevel spawns the prefab for the current level
 * plus the cannon objects and sets Running to 1. CleanLevel removes tagged objects before a level
 * starts or a screen between levels is shown.
 */
using UnityEngine;

public class StartAll : MonoBehaviour
{
	/// <summary>
	/// Selects what OnGUI draws and whether Update runs the level. Values used here: 0 menu, 1
	/// playing, 3 instructions opened from the menu, 4 instructions that return to play, 5 before
	/// the first level of a new game, 6 between levels, 7 level key entry, 8 before a level picked
	/// by key.
	/// </summary>
	public static int PeliTila = 0;

	public static int LevelNo = 1;

	public static int oldLevelNo = 1;

	/// <summary>
	/// Starts at 30 for each level, is shown as TIME, drops by one per attackInterval while
	/// PeliTila is 1, and is added to PISTEET when NEXT LEVEL is pressed.
	/// </summary>
	public static int PELIAIKA = 30;

	public static int PISTEET = 0;

	public static string ohje44 = "Turn the cannon with mouse. Click mouse to fire the cannon. The power of the cannon depends on how long the mousebutton is pressed.";

	public static string ohje33 = "There are 28 levels in this game and you continue your game later by entering LEVEL KEY in the main menu. The LEVEL KEY is displayed in the upper right corner.";

	public static string ohje5 = "You can play levels you have played earlier by inputing appropriate LEVEL KEYS:";

	/// <summary>
	/// The entry at index i is the key shown for level i and matched back to level i on the key
	/// screen. The array has 30 entries, but only indices 0..LevelCount are searched.
	/// </summary>
	public static string[] avaimet = new string[]
	{
		"ekaeiolekaytossa", "kettu", "lintu", "talo", "lumi", "omena", "silta", "karhu", "herne", "ruusu",
		"katto", "kurki", "sieni", "kuutio", "kolmio", "kala", "norsu", "kello", "ruutu", "levy",
		"laiva", "ranta", "hillo", "marja", "koivu", "kuusi", "viisi", "etana", "uni", "maa"
	};

	/// <summary>
	/// The last level of the sequence. On screen 6, reaching this number shows the closing button
	/// instead of NEXT LEVEL.
	/// </summary>
	public static int LevelCount = 28;

	/// <summary>
	/// 0 means the objects for the current level are not spawned yet. Every start button resets it
	/// to 0, and StartLevel sets it to 1, so Update spawns each level exactly once.
	/// </summary>
	public static int Running = 0;

	/// <summary>
	/// Spawned with pfGhost at the position of the scene object named "CannonSpawn" each time a
	/// level starts.
	/// </summary>
	public Transform pfCannon;

	public Transform pfGhost;

	/// <summary>
	/// pfLevelN is instantiated when StartLevel receives N. Fields from pfLevel29 on are only used
	/// if LevelNo goes past LevelCount.
	/// </summary>
	public Transform pfLevel1;

	public Transform pfLevel2;

	public Transform pfLevel3;

	public Transform pfLevel4;

	public Transform pfLevel5;

	public Transform pfLevel6;

	public Transform pfLevel7;

	public Transform pfLevel8;

	public Transform pfLevel9;

	public Transform pfLevel10;

	public Transform pfLevel11;

	public Transform pfLevel12;

	public Transform pfLevel13;

	public Transform pfLevel14;

	public Transform pfLevel15;

	public Transform pfLevel16;

	public Transform pfLevel17;

	public Transform pfLevel18;

	public Transform pfLevel19;

	public Transform pfLevel20;

	public Transform pfLevel21;

	public Transform pfLevel22;

	public Transform pfLevel23;

	public Transform pfLevel24;

	public Transform pfLevel25;

	public Transform pfLevel26;

	public Transform pfLevel27;

	public Transform pfLevel28;

	public Transform pfLevel29;

	public Transform pfLevel30;

	public Transform pfLevel31;

	public Transform pfLevel32;

	public Transform pfLevel33;

	public Transform pfLevel34;

	public Transform pfLevel35;

	public Transform pfLevel36;

	public Transform pfLevel37;

	public Transform pfLevel38;

	public Transform pfLevel39;

	public Transform pfLevel40;

	public Transform pfLevel41;

	public Transform pfLevel42;

	public Transform pfLevel43;

	public Transform pfLevel44;

	public Transform pfLevel45;

	public Transform pfLevel46;

	public Transform pfLevel47;

	public Transform pfLevel48;

	public Transform pfLevel49;

	public Transform pfLevel50;	
	
	public Transform pfLevel51;

	public Transform pfLevel52;

	public Transform pfLevel53;

	public Transform pfLevel54;

	public Transform pfLevel55;

	public Transform pfLevel56;

	public Transform pfLevel57;

	public Transform pfLevel58;

	public Transform pfLevel59;

	public Transform pfLevel60;

	public Transform pfLevel61;

	public Transform pfLevel62;

	public Transform pfLevel63;

	public Transform pfLevel64;

	public Transform pfLevel65;

	public Transform pfLevel66;

	public Transform pfLevel67;

	public Transform pfLevel68;

	public Transform pfLevel69;

	public Transform pfLevel70;

	/// <summary>
	/// Replaced in Awake with "kettu", which is avaimet[1], so the key screen first resolves to
	/// level 1.
	/// </summary>
	public string textFieldString = "o";

	/// <summary>
	/// Holds the time gathered toward the next PELIAIKA tick; Update subtracts attackInterval from
	/// it instead of zeroing it, so the leftover fraction is kept.
	/// </summary>
	private float elapsedTime = 0f;

	public float attackInterval = 1f;

	/// <summary>
	/// Saved by the MENU button so that BACK on the menu can tell whether a level was interrupted.
	/// </summary>
	public int oldPeliTila = 0;

	/// <summary>
	/// Static fields keep their values when the scene is reloaded, so PeliTila is reset here to
	/// open on the menu. The other statics are not reset.
	/// </summary>
	public void Awake()
	{
		textFieldString = "kettu";
        PeliTila = 0;
	}

    public void OnGUI()
	{
		GUI.color = new Color(0.3f, 0.7f, 10.4f,1);
		GUI.Box(new Rect(5f, 5f, Screen.width - 10, 50f), (Texture)null);
		GUI.Label(new Rect(20f, 10f, 100f, 30f), "TIME       " + PELIAIKA);
		GUI.Label(new Rect(20f, 30f, 100f, 30f), "SCORE    " + PISTEET);
		// Acts only during play. Setting Time.timeScale to 0 makes Time.deltaTime 0, which pauses
		// the countdown and any time-scaled motion until a later step sets it back to 1.
		if (GUI.Button(new Rect(Screen.width / 2f - 50f, 20f, 100f, 20f), " MENU ")) {
            if (PeliTila == 1) {
                Time.timeScale = 0;
				oldPeliTila = PeliTila;
                PeliTila = 0;
            }
        }
		// NEW GAME sets LevelNo to 0, which hides this label until GO raises it to 1.
		if (LevelNo > 0)
		{
			GUI.Label(new Rect(Screen.width - 150, 20f, 150f, 40f), "LEVEL " + LevelNo + " KEY:  " + avaimet[LevelNo]);
		}
		// During play only the header is drawn; each block below handles one or two screens.
		if (PeliTila != 1)
		{
			if (PeliTila == 0 || PeliTila == 4)
			{
				if (PeliTila == 0)
				{
					GUI.Box(new Rect(Screen.width / 2 - 70, Screen.height / 2 - 60, 140, 130), (Texture)null);
					if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 50, 120, 20), "NEW GAME"))
					{
						// LevelNo starts at 0 because the GO button on screen 5 increments it
						// before play begins, which gives level 1.
						LevelNo = 0;
						CleanLevel();
						PELIAIKA = 30;
						PISTEET = 0;
						PeliTila = 5;
						Running = 0;
					}
					if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 - 20, 120, 20), "HOW TO PLAY"))
					{
						PeliTila = 3;
					}
					if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 + 10, 120, 20), "INPUT LEVEL KEY"))
					{
						// Remembered so BACK on the key screen can undo the live change that the
						// text field makes to LevelNo.
						oldLevelNo = LevelNo;
						PeliTila = 7;
					}
					// After MENU was pressed during play, oldPeliTila is 1 and differs from 0, so
					// BACK resumes play. From the startup menu, oldPeliTila is 0, so only the time
					// scale changes.
					if (GUI.Button(new Rect(Screen.width / 2 - 60, Screen.height / 2 + 40, 120, 20), "BACK"))
					{
						if (oldPeliTila != PeliTila) 
							PeliTila = 1;
						Time.timeScale = 1;
					}
				}
			}
			// Screens 3 and 4 share the same text. OK goes back to the menu from 3 and back to
			// play from 4.
			if (PeliTila == 3 || PeliTila == 4)
			{
				GUI.Box(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 100, 320, 220), (Texture)null);
				GUI.Label(new Rect(Screen.width / 2 - 140, Screen.height / 2 - 80, 300, 220), ohje44);
				GUI.Label(new Rect(Screen.width / 2 - 140, Screen.height / 2, 300, 220), ohje33);
				if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 + 90, 100, 20), "OK"))
				{
					if (PeliTila == 3)
					{
						PeliTila = 0;
					}
					if (PeliTila == 4)
					{
						PeliTila = 1;
					}
				}
			}
			if (PeliTila == 7)
			{
				GUI.Box(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 100, 320, 220), (Texture)null);
				GUI.Label(new Rect(Screen.width / 2 - 140, Screen.height / 2 - 80, 300, 220), ohje5);
				GUI.Label(new Rect(Screen.width / 2 - 100, Screen.height / 2 - 20, 100, 20), "LEVEL KEY: ");
				textFieldString = GUI.TextField(new Rect(Screen.width / 2 - 20, Screen.height / 2 - 20, 100, 20), textFieldString);
				// This is re-evaluated on every GUI pass, so the shown level follows the text as
				// it is typed. A key with no match falls back to level 1. A later match overrides
				// an earlier one. Only indices 0..LevelCount are checked, so with LevelCount 28,
				// entries from index 29 on never match. Matching index 0 gives LevelNo 0.
				LevelNo = 1;
				for (int i = 0; i < LevelCount + 1; i++)
				{
					if (textFieldString == avaimet[i])
						LevelNo = i;
				}
					
				GUI.Label(new Rect(Screen.width / 2 - 50, Screen.height / 2 + 20, 100, 20), "OPENS LEVEL  " + LevelNo);
		        // Keeps the LevelNo resolved from the typed key and moves to screen 8, which waits
		        // for GO.
		        if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 + 60, 100, 20), "PLAY LEVEL"))
				{
					CleanLevel();
					PELIAIKA = 30;
					PISTEET = 0;
					PeliTila = 8;
					Running = 0;
				}
				if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 + 90, 100, 20), "BACK"))
				{
					LevelNo = oldLevelNo;
					PeliTila = 0;
				}
			}
			
			// Runs on every GUI pass while the screen is shown. Time.timeScale is restored because
			// this screen is reached from a menu that MENU may have paused.
			if (PeliTila == 8)
			{
				Time.timeScale =1;
				// FindWithTag returns one object, so each call removes at most one object per tag.
				// Calling it on every pass keeps clearing leftovers while the screen stays up.
				CleanLevel();
				if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 50, 80, 40), "GO !!"))
				{
					PISTEET = 0;
					PELIAIKA = 30;
					Running = 0;
					PeliTila = 1;
				}
			}
			// Same as screen 8, except GO also increments LevelNo; after NEW GAME this turns 0
			// into 1.
			if (PeliTila == 5)
			{
				Time.timeScale =1;
				CleanLevel();
				if (GUI.Button(new Rect(Screen.width / 2 - 40, Screen.height / 2 - 50, 80, 40), "GO !!"))
				{
					PISTEET = 0;
					PELIAIKA = 30;
					LevelNo++;
					Running = 0;
					PeliTila = 1;
				}
			}
			if (PeliTila == 6)
			{
				CleanLevel();
				// After the last level, the button restarts the sequence at level 1 with the score
				// cleared and no bonus added.
				if (LevelNo == LevelCount)
				{
					if (GUI.Button(new Rect(Screen.width / 2 - 80, Screen.height / 2 - 50, 160, 20), "Thank you for playing!"))
					{
						PELIAIKA = 30;
						PISTEET = 0;
						LevelNo = 1;
						Running = 0;
						PeliTila = 1;
					}
				}
				else if (GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height / 2 - 50, 100, 20), "NEXT LEVEL "))
				{
					// The remaining time becomes bonus score; for example, 12 seconds left on top
					// of 40 points gives 52. PELIAIKA is then reset for the next level.
					PISTEET += PELIAIKA;
					PELIAIKA = 30;
					LevelNo++;
					Running = 0;
					PeliTila = 1;
				}
			}
		}
	}

	/// <summary>
	/// Update does nothing outside play, and the countdown only runs in state 1.
	/// </summary>
	public void Update()
	{
		if (PeliTila == 1)
		{
			// StartLevel sets Running to 1, so this call happens only on the first frame of a
			// level.
			if (Running == 0)
			    StartLevel(LevelNo);
			elapsedTime += Time.deltaTime;
			// Example with attackInterval 1 and frames of 0.4 s: elapsedTime goes 0.4, 0.8, then
			// 1.2, which triggers a tick and leaves 0.2. One frame removes at most one second,
			// even after a long frame.
			if (elapsedTime >= attackInterval)
			{
				elapsedTime -= attackInterval;
				PELIAIKA--;
		    }
		}
	}

	public void LateUpdate()
	{
		
	}

	/// <summary>
	/// The parameter hides the static LevelNo. Every level prefab is placed at the same fixed
	/// position. A value outside 1..70 spawns no level, but the cannon is still spawned.
	/// </summary>
	public void StartLevel(int LevelNo)
	{
		// Every branch spawns its level at (0.279, 0.85, -6.3) with no rotation. At most one
		// branch matches a given value.
		if (LevelNo == 1)
			Instantiate(pfLevel1, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 2)
			Instantiate(pfLevel2, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 3)
			Instantiate(pfLevel3, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 4)
			Instantiate(pfLevel4, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 5)
			Instantiate(pfLevel5, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 6)
			Instantiate(pfLevel6, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 7)
			Instantiate(pfLevel7, new Vector3(0.279f, 0.85f, 6.3f * - 1), Quaternion.identity);
		if (LevelNo == 8)
			Instantiate(pfLevel8, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 9)
			Instantiate(pfLevel9, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 10)
			Instantiate(pfLevel10, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 11)
			Instantiate(pfLevel11, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 12)
			Instantiate(pfLevel12, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 13)
			Instantiate(pfLevel13, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 14)
			Instantiate(pfLevel14, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 15)
			Instantiate(pfLevel15, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 16)
			Instantiate(pfLevel16, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 17)
			Instantiate(pfLevel17, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 18)
			Instantiate(pfLevel18, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 19)
			Instantiate(pfLevel19, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 20)
			Instantiate(pfLevel20, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 21)
			Instantiate(pfLevel21, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 22)
			Instantiate(pfLevel22, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 23)
			Instantiate(pfLevel23, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 24)
			Instantiate(pfLevel24, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 25)
			Instantiate(pfLevel25, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 26)
			Instantiate(pfLevel26, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 27)
			Instantiate(pfLevel27, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 28)
			Instantiate(pfLevel28, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 29)
			Instantiate(pfLevel29, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 30)
			Instantiate(pfLevel30, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 31)
			Instantiate(pfLevel31, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 32)
			Instantiate(pfLevel32, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 33)
			Instantiate(pfLevel33, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 34)
			Instantiate(pfLevel34, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 35)
			Instantiate(pfLevel35, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 36)
			Instantiate(pfLevel36, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 37)
			Instantiate(pfLevel37, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 38)
			Instantiate(pfLevel38, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 39)
			Instantiate(pfLevel39, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 40)
			Instantiate(pfLevel40, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 41)
			Instantiate(pfLevel41, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 42)
			Instantiate(pfLevel42, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 43)
			Instantiate(pfLevel43, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 44)
			Instantiate(pfLevel44, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 45)
			Instantiate(pfLevel45, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 46)
			Instantiate(pfLevel46, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 47)
			Instantiate(pfLevel47, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 48)
			Instantiate(pfLevel48, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 49)
			Instantiate(pfLevel49, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 50)
			Instantiate(pfLevel50, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 51)
			Instantiate(pfLevel51, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 52)
			Instantiate(pfLevel52, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 53)
			Instantiate(pfLevel53, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 54)
			Instantiate(pfLevel54, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 55)
			Instantiate(pfLevel55, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 56)
			Instantiate(pfLevel56, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 57)
			Instantiate(pfLevel57, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 58)
			Instantiate(pfLevel58, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 59)
			Instantiate(pfLevel59, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 60)
			Instantiate(pfLevel60, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 61)
			Instantiate(pfLevel61, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 62)
			Instantiate(pfLevel62, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 63)
			Instantiate(pfLevel63, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 64)
			Instantiate(pfLevel64, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 65)
			Instantiate(pfLevel65, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 66)
			Instantiate(pfLevel66, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 67)
			Instantiate(pfLevel67, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 68)
			Instantiate(pfLevel68, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 69)
			Instantiate(pfLevel69, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		if (LevelNo == 70)
			Instantiate(pfLevel70, new Vector3(0.279f, 0.85f, 6.3f * -1), Quaternion.identity);
		// The cannon and the ghost both appear at the "CannonSpawn" object's position. Running is
		// set between them, so Update will not call this method again on later frames.
		Instantiate(pfCannon, GameObject.Find("CannonSpawn").transform.position, Quaternion.identity);
		Running = 1;
		Instantiate(pfGhost, GameObject.Find("CannonSpawn").transform.position, Quaternion.identity);
	}

	/// <summary>
	/// Removes one object found with each of the four tags. It is called before new levels and on
	/// the screens between levels, so old level pieces, cannon, fragments and balls do not stack
	/// up.
	/// </summary>
	public void CleanLevel()
	{
		DestroyObject(GameObject.FindWithTag("Leveli"));
		DestroyObject(GameObject.FindWithTag("CannonTag"));
		DestroyObject(GameObject.FindWithTag("Frag"));
		DestroyObject(GameObject.FindWithTag("CannonBall"));
	}
}
