// The front end's scenes as their scene files would hold them: the splash (build index 0) and MainMenu.
using UnityEngine;
using UnityEngine.UI;
using Ixrito.UI;
using Ixrito.Language;

public static class MenuScenes
{
	/// <summary>
	/// Sets how many skins the front end offers. The cell menu's skin buttons and the loadout's
	/// skin objects are both sized by it, so changing it changes both panels together. With 5, the
	/// skin buttons sit at x = -6 + 3i, which is -6, -3, 0, 3 and 6.
	/// </summary>
	const int SKINS = 5;

	public static void Register()
	{
		// The splash takes build index 0, the index Program loads at start-up once this scene is
		// registered.
		Engine.RegisterScene(Scenes.SPLASH, 0, Splash);
		// MainMenu takes index 2. The level scene uses 1 and 20 and the tool scenes 10 to 14, so
		// every index is distinct.
		Engine.RegisterScene("MainMenu", 2, Menu);
	}

	static void Splash()
	{
		Build.MainCamera();
		// The label starts disabled, and Program.Shown skips a disabled Text, so "show" prints
		// nothing for it until something enables it.
		Text loading = Build.Add<Text>(Build.Obj("Loading", null, 0f, -3f));
		loading.text = "LOADING...";
		loading.enabled = false;
		// SplashManager gets the hidden label and a skip object placed at (6, -4) as its fields.
		Build.Add<SplashManager>(Build.Obj("SplashManager"), "_loading", loading, "_skipButton", Build.Obj("SkipButton", null, 6f, -4f));
	}

	static void Menu()
	{
		Build.MainCamera();
		Build.Add<Leaderboards>(Build.Obj("Leaderboards"));
		// Signs in to the board when told to Go (nothing in the menu does; the host can).
		Build.Add<Authenticate>(Build.Obj("Authenticate"));
		// This object holds the MainMenu component at the end, and every panel below is created as
		// its child.
		GameObject menu = Build.Obj("MainMenu");
		// One SpriteNumber is built here and handed to both MainMenu and LoadoutPanel, so both
		// show the same money object.
		SpriteNumber money = Build.Number("Money", menu, 6f, 4f);

		// The main panel is named apart from the MainMenu object that holds the component, which commands call.
		GameObject main = Build.Obj("MainMenuPanel", menu);
		// The sound button is built first because the SoundToggle, added in the MainMenu call,
		// goes on this same object.
		Touch sound = Build.Button("SoundToggleButton", main, 0f, -3.5f);
		GameObject mode = Build.Obj("ModeMenu", menu);
		GameObject cells = Build.Obj("CellMenu", menu);
		SkinButton[] skinButtons = new SkinButton[SKINS];
		for (int i = 0; i < SKINS; i++)
		{
			// Each button is a child of the cell menu, so it is shown or hidden with that panel.
			// For i = 2 it lands at x 0, the middle of the row.
			Touch button = Build.Button("SkinButton" + i, cells, -6f + 3f * i, 0.5f, i, 2.5f, 2.5f);
			// The cost sits on the lock, so it goes with it.
			GameObject locked = Build.Label("LockedText" + i, button.gameObject, 0f, 0.8f, "LOCKED").gameObject;
			// SkinIndex ties each button to its skin's index. The START and LOCKED labels share
			// the same spot at y 0.8 on the button.
			skinButtons[i] = Build.Add<SkinButton>(button.gameObject, "SkinIndex", i, "_button", button,
				"_startText", Build.Label("StartText" + i, button.gameObject, 0f, 0.8f, "START").gameObject,
				"_lockedText", locked, "_cost", Build.Number("Cost" + i, locked, 0f, -1.6f));
		}
		GameObject goldOffer = Build.Obj("GoldOffer", menu);
		// The gold offer exists from the start but stays inactive.
		goldOffer.SetActive(false);
		GameObject loading = Build.Obj("Loading", menu);
		Build.Add<TextMesh>(loading).text = "LOADING";

		// Each name-value pair fills one MainMenu field. C# evaluates the arguments left to right,
		// so the buttons and the loadout panel are built during this call, in the order listed.
		Build.Add<MainMenu>(menu, "_mainMenu", main, "_modeMenu", mode, "_cellMenu", cells, "_loading", loading, "_money", money,
			"_cellButtons", skinButtons, "_goldOffer", goldOffer, "_goldOfferButton", Build.Obj("GoldOfferButton", cells, 6f, -4f),
			"_logo", Build.Obj("Logo", menu, 0f, 2.5f), "_poles", Build.Obj("Poles", menu),
			"_startButton", Build.Button("StartButton", main, 0f, -1f, 0, 3f, 1.5f),
			"_moreGamesButton", Build.Button("MoreGamesButton", main, 3f, -3.5f),
			"_soundToggleButton", sound, "_soundToggle", Build.Add<SoundToggle>(sound.gameObject, "_offMark", Build.Obj("OffMark", sound.gameObject)),
			"_highScoreButton", Build.Button("HighScoreButton", main, -3f, -3.5f),
			"_loadoutMenu", LoadoutPanel(menu, money),
			"_continueButton", Build.Button("ContinueButton", mode, 0f, 0f),
			"_newGameButton", Build.Button("NewGameButton", mode, 0f, -2f),
			"_backButton", Build.Button("ModeBackButton", mode, -6f, -4f),
			"_skinBackButton", Build.Button("SkinBackButton", cells, -6f, -4f));
	}

	/// <summary>The loadout panel; it shares the money number with the main menu.</summary>
	static LoadoutMenu LoadoutPanel(GameObject menu, SpriteNumber money)
	{
		// Builds the loadout panel as a child of the menu and returns its LoadoutMenu, so Menu can
		// pass it straight into the _loadoutMenu field.
		GameObject loadout = Build.Obj("LoadoutMenu", menu);
		Touch skinButton = Build.Button("SkinButton", loadout, -5.5f, 0.5f, 0, 2f, 2f);
		GameObject[] skins = new GameObject[SKINS];
		for (int i = 0; i < SKINS; i++)
			skins[i] = Build.Obj("Skin" + i, skinButton.gameObject);
		Word(Texts.TEXTS.SELECT_SKIN, skinButton.gameObject, 0f, 1.3f);
		Touch previous = Build.Button("PreviousLevelButton", loadout, -2f, 1.5f);
		Touch next = Build.Button("NextLevelButton", loadout, 2f, 1.5f);
		Word(Texts.TEXTS.SELECT_LEVEL, loadout, 0f, 2.5f);
		Touch herd = Build.Button("BiggerHerdButton", loadout, -2f, -1f, 0, 3f, 1.5f);
		Word(Texts.TEXTS.START_LEVEL_WITH_3_ZOMBIES, herd.gameObject, 0f, 0.3f);
		Word(Texts.TEXTS.RESET_AT_GAME_OVER, herd.gameObject, 0f, -0.3f);
		Touch ads = Build.Button("RemoveAdsButton", loadout, 2f, -1f, 0, 3f, 1.5f);
		Word(Texts.TEXTS.REMOVE_ADS, ads.gameObject, 0f, 0.3f);
		// Word would name this object ScoreResetText, from SCORE_RESET. It is renamed so it can be
		// found as ResetScore.
		GameObject resetScore = Word(Texts.TEXTS.SCORE_RESET, loadout, 0f, -2.8f).gameObject;
		resetScore.name = "ResetScore";
		Touch back = Build.Button("BackButton", loadout, -6f, -4f, 0, 2f, 1f);
		Word(Texts.TEXTS.BACK, back.gameObject);
		Touch goButton = Build.Button("GoButton", loadout, 6f, -4f, 0, 2f, 1f);
		Word(Texts.TEXTS.GO, goButton.gameObject);
		// The prices are drawn in the scene; nothing in the code sets them.
		SpriteNumber adCost = Build.Number("RemoveAdCost", ads.gameObject, 0f, -0.6f);
		// The remove-ads price shows 300 and the bigger-herd price 200. Both are children of their
		// buttons.
		adCost.SetNumber(300);
		SpriteNumber herdCost = Build.Number("BiggerHerdCost", herd.gameObject, 0f, -0.6f);
		herdCost.SetNumber(200);
		// The returned component carries the shared money number plus every button, check mark,
		// cost, level number and label built above.
		return Build.Add<LoadoutMenu>(loadout, "_money", money, "_backButton", back, "_skinButton", skinButton, "_goButton", goButton,
			"_nextLevelButton", next, "_previousLevelButton", previous, "_biggerHerdButton", herd, "_removeAdsButton", ads,
			"_skin", skins,
			"_removeAdsCheckMark", Build.Obj("RemoveAdsCheckMark", ads.gameObject, 1.2f, 0f),
			"_biggerHerdCheckMark", Build.Obj("BiggerHerdCheckMark", herd.gameObject, 1.2f, 0f),
			"_removeAdCost", adCost, "_biggerHerdCost", herdCost,
			"_currentLevel", Build.Number("CurrentLevel", loadout, 0f, 1.5f),
			"_resetScore", resetScore,
			"_duration", Build.Label("Duration", ads.gameObject, 0f, -0.6f));
	}

	/// <summary>A label that takes the current language's text for a word (named after the word, e.g. GoText).</summary>
	static TextMesh Word(Texts.TEXTS word, GameObject parent, float x = 0f, float y = 0f)
	{
		// Builds the object's name from the enum name. START_LEVEL_WITH_3_ZOMBIES splits into
		// START, LEVEL, WITH, 3 and ZOMBIES, which join as StartLevelWith3Zombies.
		string name = string.Empty;
		foreach (string part in word.ToString().Split('_'))
			name += part.Substring(0, 1) + part.Substring(1).ToLowerInvariant();
		TextMesh mesh = Build.Label(name + "Text", parent, x, y);
		// MultiLanguageText gets the word and a one-element array holding this label's TextMesh.
		Build.Add<MultiLanguageText>(mesh.gameObject, "_content", word, "_text", new TextMesh[] { mesh });
		return mesh;
	}
}
