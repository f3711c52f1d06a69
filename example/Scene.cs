// The game's scene, built in code as Unity's scene file would hold it: the objects, their
// components and the fields the scene wires. Art is blank: empty textures, silent clips, fonts by name.
using UnityEngine;

/// <summary>
/// While the scene is built, the manager, the next free layer and the fonts are kept as fields, so
/// the helpers can wire every object without passing them around.
/// </summary>
public class Scene
{
	GameObject root;
	UIManager manager;
	/// <summary>
	/// Layers start at 8, the first one Unity leaves free of its built-in layers. The 11 screens
	/// made in Make take layers 8 through 18, one each.
	/// </summary>
	int nextLayer = 8;
	UIFont font, bold, normal;
	/// <summary>
	/// Fonts are registered by name here so that later wiring, such as the language and style
	/// fonts, can look them up.
	/// </summary>
	readonly System.Collections.Generic.Dictionary<string, UIFont> fonts = new System.Collections.Generic.Dictionary<string, UIFont>();

	public static void Build() { new Scene().Make(); }

	static GameObject Obj(string name, GameObject parent, float x = 0, float y = 0)
	{
		var g = new GameObject(name);
		// A child copies its parent's layer once, when it is made. So everything built under a
		// screen lands on that screen's layer and is drawn and tapped through its camera.
		if (parent != null) { g.transform.parent = parent.transform; g.layer = parent.layer; }
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	UILabel Label(GameObject parent, string name, string text, bool translate = true, float x = 0, float y = 0)
	{
		UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		l.font = font;
		l.color = Color.black;
		l.transform.localScale = new Vector3(30, 30, 1);
		// Labels whose text is not a text key, such as digits, marks and the clock, pass translate
		// false and so get no TranslationCCText.
		if (translate) l.gameObject.AddComponent<TranslationCCText>();
		return l;
	}

	static UISprite Sprite(GameObject parent, string name, string sprite, float x = 0, float y = 0)
	{
		UISprite s = Obj(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static BoxCollider Collider(GameObject g, float w, float h)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(w, h, 1);
		return b;
	}

	// A button as the scene lays it out: a holder with the tappable sprite and its label.
	T Button<T>(GameObject parent, string name, GameObject target, string handler, float x, float y,
		string sprite = "BTN", KindOfSound kind = KindOfSound.NormalBtn) where T : Btn
	{
		// The holder is named "NAME button", while the sprite that takes the collider and the Btn
		// is named NAME. That is why "tap NAME" reaches the button, and its label is the holder's
		// other child, "NAME text".
		GameObject holder = Obj(name + " button", parent, x, y);
		UISprite s = Sprite(holder, name, sprite);
		Collider(s.gameObject, 300, 80);
		T b = s.gameObject.AddComponent<T>();
		// The Btn keeps its target object and the handler's name as a string, so a misspelt
		// handler is not caught here.
		b.g = target;
		b.funname = handler;
		b.kind = kind;
		Label(holder, name + " text", name);
		return b;
	}
	Btn Button(GameObject parent, string name, GameObject target, string handler, float x, float y, KindOfSound kind = KindOfSound.NormalBtn)
	{
		return Button<Btn>(parent, name, target, handler, x, y, "BTN", kind);
	}

	CheckBoxScript CheckBox(GameObject parent, string name, string pref, GameObject target, string function, bool byDefault, float y)
	{
		GameObject holder = Obj(name + " box", parent, 0, y);
		UISprite s = Sprite(holder, name, "ICN_CheckMark_OFF");
		Collider(s.gameObject, 300, 60);
		CheckBoxScript c = s.gameObject.AddComponent<CheckBoxScript>();
		c.pref = pref;
		c.target = target;
		c.functionName = function;
		c.checkedByDefault = byDefault;
		c.sprite = s;
		Label(holder, name + " text", name);
		return c;
	}

	// A screen: its camera on its own layer, the black sprite behind its popups, and its panel.
	GameObject Screen(string name, bool active, out UICamera cam)
	{
		GameObject g = Obj(name, manager.gameObject);
		g.layer = nextLayer++;
		Camera c = g.AddComponent<Camera>();
		// Both masks hold only the screen's own layer bit: layer 9 gives 1 << 9 = 512. So
		// FindCameraForLayer maps each object to exactly its screen's camera.
		c.cullingMask = 1 << g.layer;
		cam = g.AddComponent<UICamera>();
		cam.eventReceiverMask = 1 << g.layer;
		// A screen made inactive leaves all its objects out of activeInHierarchy, so Program
		// neither shows nor taps them until something activates it.
		g.SetActive(active);
		return g;
	}
	static UISprite Black(GameObject screen)
	{
		UISprite s = Sprite(screen, "black", "black");
		// The black sprite starts fully transparent and is scaled to 2000 so it covers the whole
		// screen whenever it is faded in.
		s.color = new Color(0, 0, 0, 0);
		s.transform.localScale = new Vector3(2000, 2000, 1);
		return s;
	}
	static UIPanel Panel(GameObject screen, string name) { return Obj(name, screen).AddComponent<UIPanel>(); }

	UIFont Font(string name, GameObject holder)
	{
		UIFont f = Obj(name, holder).AddComponent<UIFont>();
		fonts[name] = f;
		return f;
	}

	static AudioClip Clip(string name, float length) { return new AudioClip { name = name, length = length }; }
	static Texture2D Picture(string name) { return new Texture2D { name = name }; }

	void Make()
	{
		// Built inactive so that every field is wired before the first Awake, as a loaded scene is.
		root = Obj("UI Root", null);
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		uiroot2 r2 = root.AddComponent<uiroot2>();
		r2.minWidth = 480;
		r2.minHeight = 800;

		GameObject fontHolder = Obj("fonts", root);
		// These nine fonts are reached only through the fonts dictionary. Labels point at "Font",
		// "Bold" or "Normal" below.
		foreach (string n in new[] { "Latin", "Chinese", "Korean", "Japanese", "Thai", "Bold Classic", "Normal Classic", "Bold Round", "Normal Round" })
			Font(n, fontHolder);
		font = Font("Font", fontHolder);
		bold = Font("Bold", fontHolder);
		normal = Font("Normal", fontHolder);

		GameObject m = Obj("Manager", root);
		BaseSpawner spawner = m.AddComponent<BaseSpawner>();
		Common common = m.AddComponent<Common>();
		Achiev achiev = m.AddComponent<Achiev>();
		achiev.leaderboardEasy = "leaderboard_easy";
		achiev.leaderboardMedium = "leaderboard_medium";
		achiev.leaderboardHard = "leaderboard_hard";
		manager = m.AddComponent<UIManager>();
		RefFontSelect rfs = m.AddComponent<RefFontSelect>();
		rfs.f = font;
		rfs.fontChinese = fonts["Chinese"];
		rfs.fontKO = fonts["Korean"];
		rfs.fontJA = fonts["Japanese"];
		rfs.fontTH = fonts["Thai"];
		rfs.elseFont = fonts["Latin"];
		m.AddComponent<Conf>();

		manager.common = common;
		manager.defaultFont = font;
		manager.firstGame = new PlayerPreferenceBool { key = "firstGame", defaultValue = true };
		manager.audio = new AudioClip[] { Clip("click", 0.2f), Clip("help", 0.4f), Clip("undo", 0.2f), Clip("transition", 0.5f), Clip("digit", 0.2f), Clip("select", 0.1f), null };
		manager.audioGoodJob = Clip("goodjob", 2f);

		// Prefabs sit under an inactive holder: only their copies come to life.
		GameObject prefabs = Obj("prefabs", root);
		prefabs.SetActive(false);

		UICamera cam;
		GameObject background = Screen("background", true, out cam);
		background.AddComponent<CameraRatio>();
		// The background is 960 by 1600, twice the 480 by 800 minimum set on uiroot2.
		manager.bg = Obj("bg", background).AddComponent<UITexture>();
		manager.bg.mainTexture = Picture("background");
		manager.bg.transform.localScale = new Vector3(960, 1600, 1);

		GameObject home = Screen("home", true, out manager.cameraHome);
		// The home panel sits beside the cameras, drawn by the home camera through its layer: it
		// still fades out when a game starts while the home camera is already off.
		manager.homePanel = Panel(Obj("home layer", m), "home panel");
		// The layer is set before any child is made under the panel, because Obj copies a layer
		// only at creation. Children made later, such as the title and buttons, inherit the home
		// layer.
		manager.homePanel.gameObject.layer = home.layer;
		GameObject hp = manager.homePanel.gameObject;
		Label(hp, "title", "Sudoku II", true, 0, 340);
		manager.homeSudokuManager = Grid(hp, "home grid", true, null);
		Btn play = Button(hp, "Play", m, "UIPlay", 0, -150, KindOfSound.TransitionBtn);
		// "Play area" is a second collider beside Play's sprite, linked to it through collidLike.
		// The Play label's TextScale measures against this area with a 0.8 margin.
		GameObject area = Obj("Play area", play.transform.parent.gameObject);
		area.AddComponent<BoxCollider>();
		area.AddComponent<collidLike>().otherCollider = play.GetComponent<BoxCollider>();
		area.AddComponent<autodisableCollider>();
		// The label is found by the "NAME text" name that Button gives it.
		TextScale ts = play.transform.parent.FindChild("Play text").gameObject.AddComponent<TextScale>();
		ts.collider = area.GetComponent<BoxCollider>();
		ts.relativeMargin = 0.8f;
		Button(hp, "New game", m, "UIOnNewGame", 0, -230, KindOfSound.TransitionBtn);
		Button(hp, "Settings", m, "OnGoSettings", 0, -310);
		Btn gs = Button(hp, "Game services", m, "OnGameCenter", -160, -380);
		EnableAndroid ea = gs.gameObject.AddComponent<EnableAndroid>();
		ea.plateforme1 = RuntimePlatform.Android;
		ea.plateforme2 = RuntimePlatform.IPhonePlayer;
		Button(hp, "Share", m, "OnShare", 160, -380);
		Button(hp, "Facebook", m, "OnFacebook", -160, 380);
		Button(hp, "News", m, "OnNews", 160, 380);
		Button(hp, "App of the day", m, "OnAppOfDay", 0, 300);
		// The two games buttons are narrower (150 by 60) and carry MoreGamesButton instead of a
		// Btn; otherGames tells them apart.
		foreach (bool other in new[] { false, true })
		{
			GameObject holder = Obj(other ? "Other games button" : "More games button", hp, other ? 160 : -160, 300);
			UISprite s = Sprite(holder, other ? "Other games" : "More games", "BTN");
			Collider(s.gameObject, 150, 60);
			s.gameObject.AddComponent<MoreGamesButton>().otherGames = other;
		}

		GameObject game = Screen("game", false, out manager.cameraGame);
		game.AddComponent<AdsSize>().clipCamera = manager.cameraGame;
		manager.gamePanel = Panel(game, "game panel");
		GameObject gp = manager.gamePanel.gameObject;
		GameObject iface = Obj("interface", gp);
		// The game grid gets the "interface" object as its interface_, while the home grid is a
		// demo with none.
		SudokuInterface si = manager.gameSudokuManager = Grid(iface, "game grid", false, iface);
		for (int v = 1; v <= 9; v++)
		{
			// The pad buttons sit at x = (v - 5) * 52: digit 1 at -208, digit 5 at 0, digit 9 at
			// 208. This leaves them 52 apart, just wider than their 50-unit colliders.
			GameObject holder = Obj("digit " + v, gp, (v - 5) * 52, -330);
			// The sprite is named by the bare digit, so "tap 5" reaches that pad button. Its
			// sprite name starts as "N_normal", while PrintGrid looks for an "_selected" suffix.
			UISprite s = Sprite(holder, "" + v, v + "_normal");
			Collider(s.gameObject, 50, 70);
			buttonScript bs = s.gameObject.AddComponent<buttonScript>();
			bs.si = si;
			bs.val = v;
			bs.bg = s;
			bs.boldFont = bold;
			bs.normalFont = normal;
			Label(holder, "digit " + v + " text", "" + v, false).font = normal;
		}
		// The live Undo holder and the "Undo off" sprite share one position and are both handed to
		// the grid. The disabled one has no collider, so it never takes taps.
		GameObject undo = Button(gp, "Undo", si.gameObject, "OnUndo", -160, -400, KindOfSound.UndoBtn).transform.parent.gameObject;
		GameObject undoOff = Obj("Undo off", gp, -160, -400);
		Sprite(undoOff, "Undo disabled", "BTN_disabled");
		si.undoButton = undo;
		si.undoButtonDisabled = undoOff;
		Button(gp, "Help", si.gameObject, "helpMe", 0, -400, KindOfSound.HelpBtn);
		CheckBox(gp, "Pencil", "pencil", si.gameObject, "HintOrMark", false, -460);
		Button(gp, "Pause", m, "UIOnPauseIngame", 160, -400);
		UILabel clock = Label(gp, "chrono", "00:00", false, 160, 330);
		// A single chrono component is shared by the manager and the grid.
		manager.chrono = si.chrono = clock.gameObject.AddComponent<chrono>();

		GameObject goodJob = Screen("good job", false, out manager.cameraGoodJob);
		manager.goodJobPanel = Panel(goodJob, "good job panel");
		manager.goodJobPanel.alpha = 0;
		GameObject gjp = manager.goodJobPanel.gameObject;
		Label(gjp, "well done", "Good job!", true, 0, 200);
		Button(gjp, "Next game", si.gameObject, "OnNewNextGame", 0, -300, KindOfSound.TransitionBtn);
		// The stars take the game camera, their own camera and the game grid's cells parent, plus
		// a 300-unit upward offset.
		PositionCameraTranslate pct = Obj("stars", gjp).AddComponent<PositionCameraTranslate>();
		pct.camera0 = manager.cameraGame;
		pct.thiscamera = manager.cameraGoodJob;
		pct.reference = si.casesParent;
		pct.dec1 = new Vector3(0, 300, 0);

		GameObject pause = Screen("pause", true, out manager.cameraPause);
		manager.pauseBlackSprite = Black(pause);
		manager.pausePanel = Panel(pause, "pause panel");
		GameObject pp = manager.pausePanel.gameObject;
		Button(pp, "Resume", m, "UIOnHidePauseIngame", 0, 200);
		Button(pp, "Home", m, "UIOnHidePauseIngameGotoHome", 0, 100, KindOfSound.TransitionBtn);
		Button(pp, "Settings", m, "UIFromPauseToSettings", 0, 0);
		Button(pp, "New game", m, "OnNewGame", 0, -100);
		Button(pp, "Reset", m, "OnResetGame", 0, -200);

		GameObject newGame = Screen("new game", false, out manager.cameraNewGame);
		manager.newGameBlackSprite = Black(newGame);
		manager.newGamePanel = Panel(newGame, "new game panel");
		GameObject np = manager.newGamePanel.gameObject;
		string[] modes = { "Classic", "X", "Four boxes", "Diagonal and boxes" };
		for (int i = 0; i < modes.Length; i++)
		{
			// Each mode is its index in modes cast to GameMode, so the array has to follow that
			// enum's order.
			GameModeSelector gm = Button<GameModeSelector>(np, modes[i], m, "UIPlay", 0, 200 - 100 * i, "BTN", KindOfSound.TransitionBtn);
			gm.si = si;
			gm.mode = (GameMode)i;
		}
		Button(np, "Close", m, "CloseNewGame", 0, -300);

		GameObject settings = Screen("settings", true, out manager.cameraSettings);
		manager.settingsBlackSprite = Black(settings);
		manager.settingsPanel = Panel(settings, "settings panel");
		GameObject sp = manager.settingsPanel.gameObject;
		GameObject colours = Obj("colours", sp, 0, 340);
		// The five swatches are laid out at x = (i - 2) * 80, from -160 to 160. Each passes its
		// index i to OnChangeColor on the manager.
		Color[] palette = { new Color(1, 1, 1), new Color(0.4f, 0.7f, 1), new Color(1, 0.6f, 0.2f), new Color(0.5f, 0.9f, 0.5f), new Color(1, 0.5f, 0.8f) };
		string[] colourNames = { "white", "blue", "orange", "green", "pink" };
		for (int i = 0; i < palette.Length; i++)
		{
			UISprite s = Sprite(colours, colourNames[i], "colour", (i - 2) * 80);
			s.color = palette[i];
			Collider(s.gameObject, 70, 70);
			SelectColor sc = s.gameObject.AddComponent<SelectColor>();
			sc.id = i;
			sc.g = m;
			sc.funname = "OnChangeColor";
		}
		UILabel difficultyTitle = Label(sp, "difficulty title", "Difficulty", true, 0, 260);
		foreach (Difficulty d in new[] { Difficulty.Easy, Difficulty.Medium, Difficulty.Hard })
			Button<SelectDifficulty>(sp, d.ToString(), null, null, ((int)d - 1) * 150, 200, "BTN").d = d;
		string[] fontNames = { "Classic", "Round" };
		for (int i = 0; i < 2; i++)
		{
			// Button i sits at x -100 or 100. It offers to replace the Bold and Normal fonts with
			// "Bold Classic" and "Normal Classic", or with the Round pair.
			SelectFont sf = Button<SelectFont>(sp, fontNames[i] + " font", m, "OnChangeFont", (i * 2 - 1) * 100, 120, "BTN");
			sf.id = i;
			sf.toreplace1 = bold;
			sf.font1 = fonts["Bold " + fontNames[i]];
			sf.toreplace2 = normal;
			sf.font2 = fonts["Normal " + fontNames[i]];
		}
		CheckBox(sp, "Mark errors", "markErrors", m, "OnMarkError", true, 40);
		CheckBox(sp, "Mark available digits", "markAvailable", m, "OnMarkAvailable", true, -30);
		CheckBox(sp, "Sound", "sound", m, "OnSound", true, -100);
		Button(sp, "About", m, "OnAbout", 0, -200);
		Button(sp, "Close", m, "CloseSettings", 0, -300);

		GameObject about = Screen("about", false, out manager.cameraAbout);
		manager.aboutBlackSprite = Black(about);
		manager.aboutPanel = Panel(about, "about panel");
		GameObject ap = manager.aboutPanel.gameObject;
		// The about text hangs under "drag", inside a "PanelContent" object on the about screen
		// itself rather than its panel. UIDragPanelContents is placed on "drag".
		UILabel aboutText = Label(Obj("drag", Obj("PanelContent", about)), "about text", "about_text", false);
		aboutText.transform.parent.gameObject.AddComponent<UIDragPanelContents>();
		txtFormat tf = aboutText.gameObject.AddComponent<txtFormat>();
		tf.format = "about_text";
		tf.param1 = "Sudoku II";
		tf.lbl = aboutText;
		// The privacy label carries its own collider, textCollide and Btn, so the label itself is
		// the tappable "Privacy policy".
		UILabel privacy = Label(Obj("privacy", ap, 0, -200), "Privacy policy", "Privacy policy");
		privacy.gameObject.AddComponent<BoxCollider>();
		privacy.gameObject.AddComponent<textCollide>();
		Btn link = privacy.gameObject.AddComponent<Btn>();
		link.g = m;
		link.funname = "OnPrivacyPolicy";
		Button(ap, "Close", m, "CloseAbout", 0, -300);
		// The viewport takes its source camera from the background screen and its corners from two
		// markers at (-240, 300) and (240, -400).
		UIViewport vp = about.AddComponent<UIViewport>();
		vp.sourceCamera = background.GetComponent<Camera>();
		vp.topLeft = Obj("top left", about, -240, 300).transform;
		vp.bottomRight = Obj("bottom right", about, 240, -400).transform;

		GameObject quit = Screen("quit", false, out manager.cameraExit);
		manager.exitBlackSprite = Black(quit);
		manager.exitPanel = Panel(quit, "quit panel");
		Label(manager.exitPanel.gameObject, "quit question", "Quit the game?", true, 0, 100);
		Button(manager.exitPanel.gameObject, "Quit", m, "OnQuitGame", 0, 0);
		Button(manager.exitPanel.gameObject, "Cancel", m, "OnCancelQuitGame", 0, -100);

		GameObject services = Screen("game services", false, out manager.cameraGServices);
		manager.gServicesBlackSprite = Black(services);
		manager.gServicesPanel = Panel(services, "game services panel");
		GameObject sv = manager.gServicesPanel.gameObject;
		Button(sv, "Achievements", m, "OnAchievments", 0, 200);
		Button(sv, "Leaderboards", m, "OnLeaderboards", 0, 100);
		Button(sv, "Sign out", m, "signOut", 0, 0);
		Button(sv, "Close", m, "onCloseGServices", 0, -300);

		// The sameText label of the new game screen shows the settings' difficulty title.
		Label(np, "difficulty", "", false, 0, 300).gameObject.AddComponent<sameText>().b = difficultyTitle;

		// The splash camera's UICamera goes into the reused cam variable; only the splash object
		// and texture are stored on the manager.
		GameObject splash = Screen("splash screen", false, out cam);
		manager.splashGameObject = splash;
		manager.splash = Obj("splash", splash).AddComponent<UITexture>();
		manager.splash.mainTexture = Picture("splash");
		manager.splash.gameObject.AddComponent<switchimgjp>().other = Picture("splash_ja");
		// The collider covers the full 480 by 800 minimum size, so a tap anywhere on the splash
		// reaches OnHideSplash.
		Collider(manager.splash.gameObject, 480, 800);
		Btn hide = manager.splash.gameObject.AddComponent<Btn>();
		hide.g = m;
		hide.funname = "OnHideSplash";
		hide.freetime = true;

		// The cell prefab: its sprites, its digit and its nine pencil marks; and the border prefab.
		GameObject cell = Obj("case", prefabs);
		// The cell's layer is set by hand because the prefabs holder sits on the root's layer,
		// which no screen camera draws.
		cell.layer = manager.cameraGame.gameObject.layer;
		Collider(cell, 51, 51);
		CaseScript cs = cell.AddComponent<CaseScript>();
		cs.bgsprite = Sprite(cell, "bg", "case");
		cs.smallbgsprite = Sprite(cell, "smallbg", "case");
		cs.bordersprite = Sprite(cell, "frame", "case_border");
		cs.lbl = Label(cell, "digit", "", false);
		cs.lbl.font = normal;
		cs.lbl.enabled = false;
		cs.propositions = new UILabel[9];
		for (int k = 0; k < 9; k++)
		{
			// Marks form a 3 by 3 block 16 units apart: mark 1 (k 0) at (-16, 16), mark 5 at the
			// centre, mark 9 (k 8) at (16, -16).
			UILabel p = cs.propositions[k] = Label(cell, "mark " + (k + 1), "" + (k + 1), false, (k % 3 - 1) * 16, (1 - k / 3) * 16);
			p.font = normal;
			p.enabled = false;
		}
		Sprite(prefabs, "border", "border");
		foreach (SudokuInterface g in new[] { manager.homeSudokuManager, si })
		{
			g.casePrefab = cell;
			g.borderPrefab = prefabs.transform.FindChild("border").gameObject;
		}

		// Activating the root is what wakes the whole scene, once every field above is already
		// set.
		root.SetActive(true);
	}

	SudokuInterface Grid(GameObject parent, string name, bool demo, GameObject iface)
	{
		SudokuInterface g = Obj(name, parent, 0, 60).AddComponent<SudokuInterface>();
		g.demo = demo;
		g.interface_ = iface;
		// Replacing "grid" names the cells holder after its grid: "game grid" gives "game cases".
		g.casesParent = Obj(name.Replace("grid", "cases"), g.gameObject, 0, 200);
		// Both grids start with no cells and no pad buttons. Until cells exist, PrintGrid prints
		// nothing for a grid.
		g.cases = new CaseScript[0];
		g.boutons = new buttonScript[0];
		g.uimanager = manager;
		g.boldFont = bold;
		g.normalFont = normal;
		g.otherSpaceColor = new Color(0.9f, 0.9f, 1f);
		return g;
	}
}
