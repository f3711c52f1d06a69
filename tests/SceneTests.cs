/*
 * Tests on the game's scene, which SceneFixture builds once in this process and the xunit
 * collection "scene" shares across its tests. The fixture walks the game from home through Play,
 * settings, about and good job, running engine frames after each step. The tests then look up
 * objects by name and check camera sizes, colliders, scales, the about text, the UI cameras' input
 * and the puzzle spawner's stock.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

static class TestPrefs
{
	// In this process the game keeps its preferences in a file of its own.
	[ModuleInitializer]
	internal static void Init() { Environment.SetEnvironmentVariable("PLAYERPREFS", Player.NewPrefs()); }
}

/// <summary>The scene of the start, built once in this process, its game started, then its about
/// and good-job screens shown.</summary>
public class SceneFixture
{
	public SceneFixture()
	{
		Scene.Build();
		Frames(60);
		UIManager.instance.UIPlay();
		Frames(120);
		// RequireReceiver makes it an error if nothing on the UIManager's object handles the
		// message.
		UIManager.instance.gameObject.SendMessage("OnGoSettings", null, SendMessageOptions.RequireReceiver);
		Frames(60);
		UIManager.instance.gameObject.SendMessage("OnAbout", null, SendMessageOptions.RequireReceiver);
		Frames(60);
		UIManager.instance.setGoodJob();
		Frames(120);
	}
	/// <summary>
	/// Frames advances the engine n frames. Named returns the first object with that name and
	/// throws when there is none.
	/// </summary>
	public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
	public static GameObject Named(string name) { return Engine.Objects.First(g => g.name == name); }
}

/// <summary>
/// xunit creates the fixture once for all test classes in this collection and runs their tests one
/// at a time.
/// </summary>
[CollectionDefinition("scene")]
public class SceneCollection : ICollectionFixture<SceneFixture> { }

[Collection("scene")]
public class SceneTests
{
	static bool Near(float a, float b) { return Math.Abs(a - b) < 1e-4; }

	[Fact]
	public void LayoutHelpersDoTheirWork()
	{
		UIManager m = UIManager.instance;
		// The UI is laid out for a fixed height of 800.
		Assert.Equal(800, UIRoot.list[0].manualHeight);
		Assert.Equal(UIRoot.Scaling.FixedSize, UIRoot.list[0].scalingStyle);

		Camera background = SceneFixture.Named("background").GetComponent<Camera>();
		// 0.6 is 480 wide over 800 high.
		Assert.True(Near(0.6f, background.aspect));
		Assert.Null(background.GetComponent<CameraRatio>());

		Camera game = m.cameraGame.GetComponent<Camera>();
		// band is 52 × 1.5 / 800 = 0.0975 of the screen. That leaves 0.9025 for the game camera,
		// whose aspect is then 480 / 722 ≈ 0.665.
		float band = 52 * 1.5f / 800;
		Assert.True(Near(1 - band, game.rect.height));
		Assert.True(Near(480f / (800 * (1 - band)), game.aspect));
		Assert.Null(game.GetComponent<AdsSize>());

		Camera about = m.cameraAbout.GetComponent<Camera>();
		Assert.True(Near(0.875f, about.rect.height));
		Assert.True(Near(0.875f, about.orthographicSize));

		Transform stars = SceneFixture.Named("stars").transform;
		// The grid's position is taken to the screen by the game camera and back into the world by
		// the good-job camera. The stars must stand there, 300 units higher, scaled by their
		// parent.
		Vector3 seen = m.cameraGoodJob.GetComponent<Camera>().ScreenToWorldPoint(game.WorldToScreenPoint(m.gameSudokuManager.casesParent.transform.position));
		Assert.True(Near(seen.y + 300 * stars.parent.lossyScale.y, stars.position.y));
		Assert.True(Near(seen.x, stars.position.x));

		BoxCollider play = SceneFixture.Named("Play").GetComponent<BoxCollider>();
		BoxCollider area = SceneFixture.Named("Play area").GetComponent<BoxCollider>();
		Assert.Equal(play.size.x, area.size.x);
		Assert.Equal(play.size.y, area.size.y);
		// The Play area copies Play's collider size but stays disabled.
		Assert.False(area.enabled);

		Transform playText = SceneFixture.Named("Play text").transform;
		Assert.Equal(playText.localScale.x, playText.localScale.y);
		// The scale is uniform and lies between 57.6 and 62.4.
		Assert.InRange(playText.localScale.x, 0.8f * 72, 0.8f * 78);

		GameObject privacy = SceneFixture.Named("Privacy policy");
		Assert.Equal(14, privacy.GetComponent<BoxCollider>().size.x);
		Assert.Equal(1, privacy.GetComponent<BoxCollider>().size.y);

		Assert.False(Conf.isAmazon);
		Assert.NotNull(SceneFixture.Named("Game services").GetComponent<EnableAndroid>());
	}

	[Fact]
	public void TheAboutTextSkipsParametersLeftEmptyAsUnitySavesThem()
	{
		txtFormat about = SceneFixture.Named("about text").GetComponent<txtFormat>();
		// The chained assignment empties the label and both parameters, so the text checked comes
		// from Start alone.
		about.lbl.text = about.param2 = about.param3 = "";
		about.Start();
		// The \\n in the expected text is a literal backslash followed by n, not a line break.
		Assert.StartsWith("Sudoku II\\nA sudoku", about.lbl.text);
	}

	[Fact]
	public void DisableCamerasTurnsOffMouseAndTouchOnEveryUICamera()
	{
		Common.DisableCameras();
		Assert.All(Camera.allCameras, c => Assert.False(c.GetComponent<UICamera>().useMouse || c.GetComponent<UICamera>().useTouch));
	}

	[Fact]
	public void TheSpawnerKeepsTwoPuzzlesOfAModeAndServesALaterRequestWhenOneIsDone()
	{
		// stack is private and holds one list of ready puzzles per GameMode, so it is read through
		// reflection.
		var stack = (System.Collections.Generic.List<Base>[])typeof(BaseSpawner).GetField("stack", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BaseSpawner.instance);
		int mode = (int)GameMode.SudokuPercent;
		// Runs up to 20000 frames until two SudokuPercent puzzles are ready, then 600 more to show
		// the count stays at two.
		for (int i = 0; i < 20000 && stack[mode].Count < 2; i++) Engine.Frame();
		SceneFixture.Frames(600);
		Assert.Equal(2, stack[mode].Count);

		Base[] asked = Enumerable.Range(0, 3).Select(i => new Base(GameMode.SudokuPercent, Difficulty.Hard)).ToArray();
		foreach (Base b in asked) BaseSpawner.instance.peuple(b);
		// The first two requests are served from stock at once. The third stays unserved until
		// later frames finish a new puzzle.
		Assert.True(asked[0].empty.ok && asked[1].empty.ok);
		Assert.False(asked[2].empty.ok);
		for (int i = 0; i < 20000 && !asked[2].empty.ok; i++) Engine.Frame();
		Assert.True(asked[2].empty.ok);
		Assert.NotEqual(asked[0].empty.result, asked[1].empty.result);
	}
}
