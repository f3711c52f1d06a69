// The player: builds the scene, runs frames through the engine stand-in, takes the player's
// commands from standard input and prints the screen as text after each one.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Console.WriteLine("commands: tap NAME | drag NAME PIXELS | back | pause | resume | wait SECONDS | quit");
		Scene.Build();
		Run(1);
		Print();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;
			Console.WriteLine("> " + line);
			string[] w = line.Split(' ');
			// The rest of the line after the command word is kept whole because names may hold
			// spaces: "tap New game" gives rest "New game", where w[1] would be only "New".
			string rest = line.Substring(w[0].Length).Trim();
			// Every command is followed by one second of frames, so its effects show in the next
			// print; only "wait" changes that length.
			float seconds = 1;
			switch (w[0])
			{
				case "tap": Tap(rest); break;
				case "drag":
					// The amount is the text after the last space, so multi-word names still work:
					// "drag about text 120" gives name "about text" and 120 pixels.
					int cut = rest.LastIndexOf(' ');
					Drag(rest.Substring(0, cut), float.Parse(rest.Substring(cut + 1)));
					break;
				case "back": Engine.PressKey(KeyCode.Escape); break;
				case "pause": Engine.Pause(true); break;
				case "resume": Engine.Pause(false); break;
				case "wait": seconds = float.Parse(rest); break;
				case "quit": Engine.quitRequested = true; break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
			// Quitting skips the frames and the print, so nothing runs after the quit is asked
			// for.
			if (Engine.quitRequested) break;
			Run(seconds);
			if (!Engine.quitRequested) Print();
		}
		Engine.Quit();
		Console.WriteLine("quit");
	}

	static void Run(float seconds)
	{
		// Frames are counted at 60 per second and rounded: 0.5 s gives 30 frames, 0.01 s gives 1
		// (0.6 rounds up), and 0.005 s gives none. The loop also stops as soon as a frame sets
		// quitRequested.
		for (int i = 0; i < Math.Round(seconds * 60) && !Engine.quitRequested; i++) Engine.Frame();
	}

	// The UI camera that is on and draws the object's layer, as NGUI finds it.
	static UICamera ScreenOf(GameObject g)
	{
		// The camera is picked by the object's layer alone, so this is null for objects on a layer
		// that no camera draws.
		Camera cam = NGUITools.FindCameraForLayer(g.layer);
		return cam == null ? null : cam.GetComponent<UICamera>();
	}

	// As NGUI lets a tap through: an active object with an enabled collider, seen by a UI camera
	// whose eventReceiverMask holds the object's layer.
	static bool Tappable(GameObject g)
	{
		BoxCollider b = g.GetComponent<BoxCollider>();
		UICamera cam = ScreenOf(g);
		return g.activeInHierarchy && b != null && b.enabled && cam != null && cam.enabled
			&& (cam.eventReceiverMask & (1 << g.layer)) != 0;
	}

	// NAME is an object's name, or its screen's name and its own joined by '/'.
	static GameObject Find(string name)
	{
		int cut = name.IndexOf('/');
		// With no '/', cut is -1, so own is the whole name and screen is null. "settings/Close"
		// gives screen "settings" and own "Close".
		string screen = cut < 0 ? null : name.Substring(0, cut), own = name.Substring(cut + 1);
		List<GameObject> found = Engine.Objects.Where(g => g.name == own && g.activeInHierarchy
			&& (screen == null || (ScreenOf(g) != null && ScreenOf(g).name == screen))).ToList();
		// When several active objects share the name but only some take taps, only those count. So
		// a name that is ambiguous on paper still resolves if just one copy is tappable.
		List<GameObject> tappable = found.Where(Tappable).ToList();
		if (tappable.Count > 0) found = tappable;
		if (found.Count == 1) return found[0];
		Console.WriteLine(found.Count == 0 ? "no " + name + " on screen" : name + " is ambiguous: say SCREEN/" + name);
		return null;
	}

	static void Tap(string name)
	{
		GameObject g = Find(name);
		if (g == null) return;
		if (!Tappable(g)) { Console.WriteLine(name + " does not take taps now"); return; }
		// A tap is sent as press, release, then click. DontRequireReceiver lets objects without a
		// handler for one of these pass silently.
		g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		g.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
	}

	static void Drag(string name, float pixels)
	{
		GameObject g = Find(name);
		if (g == null) return;
		if (!Tappable(g)) { Console.WriteLine(name + " does not take taps now"); return; }
		g.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		// The drag goes along x in steps of at most 10 pixels, the last step taking the remainder:
		// 25 gives 10, 10, 5. An amount of zero or less sends only the press and the release.
		for (float done = 0; done < pixels; done += 10)
			g.SendMessage("OnDrag", new Vector2(Math.Min(10, pixels - done), 0), SendMessageOptions.DontRequireReceiver);
		g.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
	}

	static bool Shown(GameObject g)
	{
		UICamera cam = ScreenOf(g);
		// Unlike Tappable, this ignores colliders and whether the camera is enabled; only being
		// active and drawn by some camera matters.
		return g.activeInHierarchy && cam != null;
	}

	static string Hex(Color c) { return Common.ColorToString(c); }
	static bool Near(Color c, float r, float g, float b) { return Math.Abs(c.r - r) < 0.01 && Math.Abs(c.g - g) < 0.01 && Math.Abs(c.b - b) < 0.01; }

	static void Print()
	{
		Console.WriteLine("state: " + UIManager.instance.state);
		List<UIWidget> widgets = Engine.Objects.Where(Shown).Select(g => g.GetComponent<UIWidget>()).Where(w => w != null && w.enabled).ToList();
		// A screen is listed, in Camera.allCameras order, when its camera draws at least one
		// shown, enabled widget.
		var screens = Camera.allCameras.Where(c => widgets.Any(w => ScreenOf(w.gameObject).gameObject == c.gameObject)).Select(c => c.name);
		Console.WriteLine("screens: " + string.Join(", ", screens));
		foreach (SudokuInterface si in Engine.Objects.Select(g => g.GetComponent<SudokuInterface>()).Where(s => s != null && Shown(s.gameObject)))
			PrintGrid(si);
		// Widgets inside a grid cell are dropped here because PrintGrid already shows them.
		// Without this, the labels line would carry every digit and pencil mark.
		widgets = widgets.Where(w => NGUITools.FindInParents<CaseScript>(w.gameObject) == null).ToList();
		// Labels of the number pad, whose holders are named "digit N", are left out because the
		// "digits" line reports them.
		Console.WriteLine("labels: " + string.Join(" | ", widgets.OfType<UILabel>().Where(l => !l.transform.parent.name.StartsWith("digit "))
			.Select(l => l.text.Replace("\n", "\\n"))));
		Console.WriteLine("pictures: " + string.Join(", ", widgets.OfType<UITexture>().Where(t => t.mainTexture != null).Select(t => t.mainTexture.name)));
		// The first Btn sprite that is not a colour swatch stands for the button colour; swatches
		// are skipped because each shows its own palette colour.
		UISprite button = widgets.OfType<UISprite>().FirstOrDefault(s => s.GetComponent<Btn>() != null && s.GetComponent<SelectColor>() == null);
		UILabel shadowed = widgets.OfType<UILabel>().FirstOrDefault(l => l.effectStyle == UILabel.Effect.Shadow);
		Console.WriteLine("colours: buttons " + (button == null ? "-" : Hex(button.color)) + ", shadows " + (shadowed == null ? "-" : Hex(shadowed.effectColor)));
		Console.WriteLine("fonts: " + string.Join(", ", Engine.Objects.Select(g => g.GetComponent<UIFont>()).Where(f => f != null && f.replacement != null).Select(f => f.name + "=" + f.replacement.name)));
		List<GameObject> taps = Engine.Objects.Where(g => Tappable(g) && g.GetComponent<CaseScript>() == null).ToList();
		// A name shared by more than one tappable object gets its screen as a prefix, in the
		// SCREEN/NAME form that Find accepts.
		Console.WriteLine("tap: " + string.Join(", ", taps.Select(g => taps.Count(t => t.name == g.name) > 1 ? ScreenOf(g).name + "/" + g.name : g.name)));
	}

	// Given digits plain, the player's digits +N, digits in error !N, pencil marks (N..) with an
	// invalid mark as N!, an empty cell '.', the selected cell in [ ].
	static void PrintGrid(SudokuInterface si)
	{
		if (si.cases.Length == 0) return;
		Console.WriteLine("grid " + si.name + ":" + (si.cases.Any(c => c.GetComponent<BoxCollider>() != null && Tappable(c.gameObject)) ? " (cells: tap case 0 .. case 80)" : ""));
		var cells = si.cases.Select(c =>
		{
			string t = ".";
			// A locked cell prints its bare digit. Otherwise a pure red label (1, 0, 0 within
			// 0.01) marks an error with "!", and any other colour gets "+".
			if (c.lbl.enabled) t = (c.locked ? "" : Near(c.lbl.color, 1, 0, 0) ? "!" : "+") + c.lbl.text;
			else if (c.propositions.Any(p => p.enabled))
				t = "(" + string.Concat(c.propositions.Where(p => p.enabled).Select(p => p.text + (Near(p.color, 1, 0, 0) ? "!" : ""))) + ")";
			return c.indice == si.selected ? "[" + t + "]" : t;
		}).ToList();
		// Every cell is padded to the widest entry so columns line up: with "[(12)]" present,
		// width is 6 and "." becomes "." plus five spaces.
		int width = cells.Max(s => s.Length);
		for (int row = 0; row < 9; row++)
			Console.WriteLine("  " + string.Join(" ", Enumerable.Range(row * 9, 9).Select(i => cells[i].PadRight(width) + (i % 9 == 2 || i % 9 == 5 ? " |" : ""))));
		// The highlights are told apart only by the small background's colour, and count only
		// while it is visible (alpha above 0).
		int same = si.cases.Count(c => Near(c.smallbgsprite.color, 1, 0.75f, 0.5f) && c.smallbgsprite.alpha > 0);
		int zone = si.cases.Count(c => Near(c.smallbgsprite.color, 1, 0.95f, 0.7f) && c.smallbgsprite.alpha > 0);
		int coloured = si.cases.Count(c => !Near(c.bgsprite.color, 1, 1, 1));
		Console.WriteLine("highlight: same digit " + same + ", same zone " + zone + "; coloured zone cells " + coloured);
		// In this line "*" marks the button whose sprite name ends in "_selected", and "-" marks a
		// label tinted dark red (159/255, 0, 0).
		if (si.boutons.Length == 9 && si.boutons.All(b => b != null) && Shown(si.boutons[0].gameObject))
			Console.WriteLine("digits: " + string.Join(" ", si.boutons.Select(b => b.val + (b.bg.spriteName.EndsWith("_selected") ? "*" : "") + (Near(b.lbl.color, 159f / 255, 0, 0) ? "-" : ""))));
	}
}
