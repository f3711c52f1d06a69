/*
 * The tests drive the whole game through a Player that takes text commands (tap, drag, back, wait,
 * pause, resume, quit) and reads back what the game logged: the screen, grid, state, clock,
 * tappable buttons and saved preferences. A second Player built from the first one's Prefs stands
 * for a relaunch on the same phone, and tests use this to check what survives a quit. In the grid
 * strings the tests expect "." for an empty cell, a bare digit for a given, "+" for a player's
 * digit, "!" for an error, parentheses for pencil marks and brackets around the selected cell.
 * Board's helpers compute the expected answers from that grid text.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>One test a job, played through the start as a player would.</summary>
public class JobTests
{
	/// <summary>
	/// Index of the first empty cell at or after from, or -1 when there is none, as Array.FindIndex
	/// gives.
	/// </summary>
	static int Empty(string[] cells, int from = 0) { return Array.FindIndex(cells, from, c => c == "."); }

	[Fact]
	public void StartShowsSplashThenHomeAndSignsInOnTheFirstLaunchOnly()
	{
		string prefs;
		using (var p = new Player())
		{
			// Prefs names the preferences file, and the second Player reads what this one wrote at
			// Quit.
			prefs = p.Prefs;
			Assert.Contains("plugin: showPromo", p.Screen);
			Assert.Contains("plugin: signIn", p.Screen);
			Assert.Contains("screens: background, home, splash screen", p.Screen);
			Assert.Equal(81, p.Grid("home grid").Length);
			p.Do("tap splash");
			Assert.Equal("screens: background, home", p.Line("screens:"));
			p.Quit();
			Assert.Equal("1", p.SavedPref("nStart"));
		}
		using (var p = new Player(prefs))
		{
			// Checks for any "signIn", not only the plugin line, so the second launch must not
			// sign in at all.
			Assert.DoesNotContain("signIn", p.Screen);
			p.Quit();
			Assert.Equal("2", p.SavedPref("nStart"));
		}
	}

	[Fact]
	public void NewClassicPuzzleHasOneSymmetricSolutionAndEasyHasMoreCluesThanHard()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] easy = p.Grid();
			// Cell i pairs with 80 - i, which is the grid turned half a turn: 0 with 80, 10 with
			// 70, and 40 with itself.
			for (int i = 0; i < 81; i++) Assert.Equal(Board.Given(easy[i]), Board.Given(easy[80 - i]));
			// Only the givens go into a fresh Sudoku; the callback counts each solution reported
			// and answers true from the second on, so a count of exactly 1 means the givens allow
			// a single solution.
			var s = new Sudoku();
			s.square(3);
			for (int i = 0; i < 81; i++) if (Board.Given(easy[i])) s.cases[i].setVal(Board.Digit(easy[i]));
			int solutions = 0;
			var it = s.solve(x => ++solutions >= 2);
			while (it.MoveNext()) { }
			Assert.Equal(1, solutions);

			// Hard is chosen in the in-game settings and must show up in the next new game's log.
			Assert.Contains("NewGame/Square9/Hard", p.Do("back", "tap pause/Settings", "tap Hard", "tap Close", "back", "tap pause/New game", "tap Classic", "wait 1"));
			Assert.True(easy.Count(Board.Given) > p.Grid().Count(Board.Given));
		}
	}

	[Fact]
	public void OtherShapesColourAndCheckTheirExtraZones()
	{
		using (var p = new Player())
		{
			p.Do("tap splash");
			string[] modes = { "X", "Four boxes", "Diagonal and boxes" };
			// Expected coloured cells per mode: 17 for X is two diagonals of 9 sharing the centre,
			// 36 for Four boxes is four boxes of 9.
			int[] coloured = { 17, 36, 27 };
			for (int m = 0; m < 3; m++)
			{
				// The first round starts from Home; later rounds go through the pause screen to
				// reach New game.
				p.Do(m == 0 ? "tap New game" : "back", m == 0 ? "wait 0" : "tap pause/New game", "tap " + modes[m], "wait 1");
				Assert.Contains("coloured zone cells " + coloured[m], p.Screen);
			}
			// An X grid: a digit given on the main diagonal is an error in another cell of it.
			p.Do("back", "tap pause/New game", "tap X", "wait 1");
			string[] cells = p.Grid();
			// Step 10 walks the main diagonal (0, 10, …, 80) and step 8 the other (8, 16, …, 72);
			// i is empty and j holds a given on the same diagonal whose digit Board.Free still
			// accepts at i, so the expected "[!d]" can only come from the diagonal.
			var pair = (from a in Enumerable.Range(0, 9) from b in Enumerable.Range(0, 9) from step in new[] { 10, 8 }
				let i = step == 10 ? a * 10 : 8 + a * 8 let j = step == 10 ? b * 10 : 8 + b * 8
				where cells[i] == "." && Board.Given(cells[j]) && Board.Free(cells, i, Board.Digit(cells[j]))
				select new { i, d = Board.Digit(cells[j]) }).First();
			p.Do("tap case " + pair.i, "tap " + pair.d);
			Assert.Equal("[!" + pair.d + "]", p.Grid()[pair.i]);
		}
	}

	[Fact]
	public void EnteringDigitsWritesReplacesAndRemovesButNeverChangesGivens()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] cells = p.Grid();
			// d is the solution's digit for the first empty cell, so placing it is correct.
			int i = Empty(cells), d = Board.Solve(cells)[i];
			p.Do("tap case " + i);
			// In a classic grid a cell's row, column and box hold 8 + 8 + 4 = 20 other cells.
			Assert.Contains("same zone 20", p.Screen);
			string digits = p.Line("digits:");
			// Each digit is shown as "v-" in the digits line exactly when it cannot go in the
			// selected cell.
			for (int v = 1; v <= 9; v++) Assert.Equal(!Board.Free(cells, i, v), digits.Contains(v + "-"));
			p.Do("tap " + d);
			Assert.Equal("[+" + d + "]", p.Grid()[i]);
			// The count covers the givens holding d; the comma stops a count of 1 from matching
			// 10.
			Assert.Contains("same digit " + cells.Count(c => Board.Given(c) && Board.Digit(c) == d) + ",", p.Screen);
			// The next digit, wrapping 9 to 1, so it always differs from d: 4 gives 5, 9 gives 1.
			int other = d % 9 + 1;
			p.Do("tap " + other);
			// The replacing digit may clash with the grid, so either "+" or "!" is accepted.
			Assert.Matches("^\\[[+!]" + other + "\\]$", p.Grid()[i]);
			// Tapping the digit already in the cell removes it.
			p.Do("tap " + other);
			Assert.Equal("[.]", p.Grid()[i]);
			int given = Array.FindIndex(cells, Board.Given);
			// A given keeps its digit, and no cell shows the selection brackets after a given is
			// tapped.
			p.Do("tap case " + given, "tap " + other);
			Assert.Equal(cells[given], p.Grid()[given]);
			Assert.DoesNotContain("[", string.Concat(p.Grid()));
		}
	}

	[Fact]
	public void PencilMarksAreMadeInvalidByAPlacedDigit()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] cells = p.Grid();
			int[] sol = Board.Solve(cells);
			// a and b share a row and are both empty, and b's solution digit can still be
			// pencilled in a; in one row the two solution digits differ, so Min and Max give two
			// distinct marks.
			var pair = (from a in Enumerable.Range(0, 81) from b in Enumerable.Range(0, 81)
				where a != b && a / 9 == b / 9 && cells[a] == "." && cells[b] == "." && Board.Free(cells, a, sol[b])
				select new { a, b }).First();
			int d = sol[pair.b], e = sol[pair.a];
			p.Do("tap Pencil", "tap case " + pair.a, "tap " + Math.Min(d, e), "tap " + Math.Max(d, e));
			Assert.Equal("[(" + Math.Min(d, e) + Math.Max(d, e) + ")]", p.Grid()[pair.a]);
			// Pencil mode is left before d goes into b, so d is placed as a real digit in a's row.
			p.Do("tap Pencil", "tap case " + pair.b, "tap " + d);
			// The mark d in a now clashes with b and is flagged; e has no clash and must not be.
			Assert.Contains(d + "!", p.Grid()[pair.a]);
			Assert.DoesNotContain(e + "!", p.Grid()[pair.a]);
		}
	}

	[Fact]
	public void DraggingOnTheSelectedCellErasesIt()
	{
		using (var p = new Player())
		{
			p.Play();
			int i = Empty(p.Grid());
			p.Do("tap case " + i, "tap 5");
			// A drag that starts on the selected cell after a digit was placed must erase it, be
			// tracked and play the undo sound.
			string log = p.Do("drag case " + i + " 120");
			Assert.Contains("plugin: track GommageDuDoigt", log);
			Assert.Contains("sound: undo", log);
			Assert.Equal("[.]", p.Grid()[i]);
		}
	}

	[Fact]
	public void MarkingErrorsAndAvailableDigitsFollowTheSettings()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] cells = p.Grid();
			// wrong is the smallest digit that cannot go in cell i, so placing it is an error.
			int i = Empty(cells), wrong = Enumerable.Range(1, 9).First(v => !Board.Free(cells, i, v));
			p.Do("tap case " + i, "tap " + wrong);
			Assert.Equal("[!" + wrong + "]", p.Grid()[i]);
			// The first asserts show both settings on at the start; the taps turn them off, so the
			// error loses "!" and the digits line loses its "-" marks.
			Assert.Contains("-", p.Line("digits:"));
			p.Do("back", "tap pause/Settings", "tap Mark errors", "tap Mark available digits", "tap Close");
			Assert.Equal("[+" + wrong + "]", p.Grid()[i]);
			Assert.DoesNotContain("-", p.Line("digits:"));
		}
	}

	[Fact]
	public void UndoTakesBackAReplacedDigitInOneStep()
	{
		using (var p = new Player())
		{
			p.Play();
			// Undo is not offered before any move.
			Assert.DoesNotContain("Undo", p.Taps);
			int i = Empty(p.Grid());
			p.Do("tap case " + i, "tap 3", "tap 4");
			Assert.Contains("Undo", p.Taps);
			p.Do("tap Undo");
			// Replacing 3 by 4 counts as one step, so the first undo brings back 3 and the second
			// empties the cell.
			Assert.Matches("^\\[[+!]3\\]$", p.Grid()[i]);
			p.Do("tap Undo");
			Assert.Equal("[.]", p.Grid()[i]);
			Assert.DoesNotContain("Undo", p.Taps);
		}
	}

	[Fact]
	public void HelpFillsOneCellFromTheSolutionAndBlocksInputDuringItsAnimation()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] before = p.Grid();
			int[] sol = Board.Solve(before);
			string log = p.Do("tap Help");
			Assert.Contains("plugin: track Help/Square9/Easy", log);
			string[] after = p.Grid();
			int[] changed = Enumerable.Range(0, 81).Where(k => after[k] != before[k]).ToArray();
			// Help changes exactly one cell, which gets a player digit from the solution with no
			// selection brackets.
			Assert.Single(changed);
			Assert.Equal("+" + sol[changed[0]], after[changed[0]]);
			int other = Empty(after);
			// While Help's animation runs, a tap on a cell plays no select sound; the next tap,
			// after the animation, does.
			Assert.DoesNotContain("sound: select", p.Do("tap case " + other));
			Assert.Contains("sound: select", p.Do("tap case " + other));
			p.Quit();
			// The hint use is saved with the game under gameNum0_usedHint.
			Assert.Equal("1", p.SavedPref("gameNum0_usedHint"));
		}
	}

	[Fact]
	public void ResetFromThePauseScreenClearsThePlayersDigits()
	{
		using (var p = new Player())
		{
			p.Play();
			string[] cells = p.Grid();
			p.Do("tap case " + Empty(cells), "tap 1", "back", "tap Reset");
			// Reset returns straight to the game with the givens kept and every player digit and
			// error gone.
			Assert.Equal("InGame", p.State);
			Assert.Equal(cells.Count(Board.Given), p.Grid().Count(Board.Given));
			Assert.DoesNotContain(p.Grid(), c => c.Contains("+") || c.Contains("!"));
		}
	}

	[Fact]
	public void SolvingShowsGoodJobCountsSendsScoresAndDeletesTheSavedGame()
	{
		using (var p = new Player())
		{
			p.Play();
			// A pause of the app saves the game at once, which gameNum0 shows.
			p.Do("pause", "resume", "tap Resume");
			Assert.Equal("1", p.SavedPref("gameNum0"));
			string log = "";
			string[] cells = p.Grid();
			int[] sol = Board.Solve(cells);
			// Each empty cell is filled with its solution digit, and the log of every tap is kept
			// for the asserts below.
			for (int i = 0; i < 81; i++)
				if (cells[i] == ".") { p.Do("tap case " + i); log += p.Do("tap " + sol[i]); }
			log += p.Do("wait 1");
			Assert.Equal("GoodJob", p.State);
			Assert.Contains("sound: goodjob", log);
			Assert.Contains("plugin: submitAchievement com.renrivan.game.Sudoku2.solve1SudokusEasy", log);
			Assert.Contains("plugin: submitAchievementIncrement com.renrivan.game.Sudoku2.solve10SudokusEasy 1", log);
			Assert.Contains("plugin: submitAchievement com.renrivan.game.Sudoku2.sudoku_ultimateEasy", log);
			// The easy leaderboard gets 1, the same as the solved count saved at the end.
			Assert.Contains("plugin: submitScore leaderboard_easy 1", log);
			int clock = p.Clock;
			p.Do("wait 2");
			// Once solved, the clock no longer counts.
			Assert.Equal(clock, p.Clock);
			p.Do("back", "back", "wait 1");
			Assert.Equal("GoodJob", p.State);
			// Back keys do not leave GoodJob; the only tappable button is Next game.
			Assert.Equal(new[] { "Next game" }, p.Taps);
			p.Do("tap Next game", "wait 1");
			Assert.Equal("InGame", p.State);
			Assert.Contains(".", p.Grid());
			p.Quit();
			// The solved game's save is deleted, and the easy count is kept.
			Assert.Null(p.SavedPref("gameNum0"));
			Assert.Equal("1", p.SavedPref("num sudoku easy"));
		}
	}

	[Fact]
	public void AQuitGameComesBackWithItsBoardMarksClockShapeAndDifficulty()
	{
		string prefs;
		string[] cells;
		int clock;
		using (var p = new Player())
		{
			prefs = p.Prefs;
			// Back on Home opens the quit prompt, which Cancel closes, before Medium and a Four
			// boxes game are chosen.
			p.Do("tap splash", "back", "tap Cancel", "tap Settings", "tap Medium", "tap Close", "tap New game", "tap Four boxes", "wait 1");
			// j is the next empty cell after i, so the digit and the two pencil marks go into
			// different cells.
			int i = Empty(p.Grid()), j = Empty(p.Grid(), i + 1);
			p.Do("tap case " + i, "tap 5", "tap Pencil", "tap case " + j, "tap 7", "tap 8", "wait 5");
			cells = p.Grid();
			clock = p.Clock;
			p.Quit();
		}
		using (var p = new Player(prefs))
		{
			p.Do("tap splash");
			string log = p.Do("tap Play") + p.Do("wait 1");
			Assert.Contains("plugin: track Resume/SquareSquare/Medium", log);
			// Brackets are trimmed since the selection is not part of the saved game; digits and
			// marks must match.
			Assert.Equal(cells.Select(c => c.Trim('[', ']')), p.Grid().Select(c => c.Trim('[', ']')));
			Assert.Contains("coloured zone cells 36", p.Screen);
			// The resumed clock may run up to two seconds past the saved value while the game
			// loads.
			Assert.InRange(p.Clock, clock, clock + 2);
		}
		int[] tried;
		int k;
		using (var p = new Player())
		{
			prefs = p.Prefs;
			p.Play();
			// Ten cells give the next puzzle many chances to leave one of them empty; First fails
			// the test if none is.
			tried = Enumerable.Range(0, 81).Where(i => p.Grid()[i] == ".").Take(10).ToArray();
			foreach (int i in tried) p.Do("tap case " + i, "tap 5");
			p.Do("back", "tap pause/New game", "tap Classic", "wait 1");
			k = tried.First(i => p.Grid()[i] == ".");
			p.Do("tap case " + k, "tap 5");
			p.Quit();
		}
		using (var p = new Player(prefs))
		{
			p.Play();
			// The relaunch resumes the last game played, not the one abandoned for it.
			Assert.Contains("5", p.Grid()[k]);
		}
	}

	[Fact]
	public void TheClockCountsStopsInPauseAndSettingsAndGoesOnAfter()
	{
		using (var p = new Player())
		{
			p.Play();
			p.Do("wait 3");
			int counted = p.Clock;
			// At least the three seconds waited must be counted.
			Assert.True(counted >= 3);
			p.Do("back", "wait 5");
			Assert.Equal(counted, p.Clock);
			p.Do("tap Resume", "wait 2");
			// The range allows a second for the frames spent on Resume and the taps around it.
			Assert.InRange(p.Clock, counted + 2, counted + 3);
			counted = p.Clock;
			p.Do("tap Pause", "tap pause/Settings", "wait 5");
			Assert.Equal(counted, p.Clock);
			p.Do("tap Close", "wait 1");
			Assert.InRange(p.Clock, counted + 1, counted + 2);
			counted = p.Clock;
			// The clock stays stopped while Home, settings and new game screens are open and
			// counts again after Play.
			p.Do("back", "tap Home", "wait 1", "tap Settings", "tap Close", "tap New game", "tap Close", "wait 5", "tap Play", "wait 1");
			Assert.InRange(p.Clock, counted, counted + 3);
		}
	}

	[Fact]
	public void ScreensOpenAndCloseAndTheBackKeyActsPerState()
	{
		using (var p = new Player())
		{
			p.Do("tap splash");
			// Each entry holds the button to tap, its name in the screens line and the state it
			// opens.
			foreach (string[] screen in new[] { new[] { "Settings", "settings", "SettingsHome" }, new[] { "New game", "new game", "NewGame" } })
			{
				p.Do("tap " + screen[0]);
				Assert.Equal(screen[2], p.State);
				Assert.Contains(screen[1], p.Line("screens:"));
				p.Do("back");
				Assert.Equal("Home", p.State);
				Assert.DoesNotContain(screen[1], p.Line("screens:"));
			}
			p.Do("tap Play");
			Assert.Equal("InTransition", p.State);
			// During the transition into the game Pause refuses taps; by the next check the game
			// is running.
			Assert.Contains("Pause does not take taps now", p.Do("tap Pause"));
			Assert.Equal("InGame", p.State);
			p.Do("back");
			Assert.Equal("Pause", p.State);
			p.Do("tap pause/Settings", "tap About");
			Assert.Equal("AboutInGame", p.State);
			p.Do("back");
			Assert.Equal("InGame", p.State);
			p.Do("pause");
			Assert.Equal("Pause", p.State);
			string[] game = p.Grid();
			p.Do("tap Home", "wait 1");
			Assert.Equal("Home", p.State);
			// Going Home from pause shows the current game's grid on the home screen.
			Assert.Equal(game, p.Grid("home grid"));
			p.Do("back");
			// Back on Home opens the quit prompt, and back again closes it.
			Assert.Equal("QuitGame", p.State);
			p.Do("back");
			Assert.Equal("Home", p.State);
		}
	}

	[Fact]
	public void SettingsAreRememberedAcrossLaunches()
	{
		string prefs;
		using (var p = new Player())
		{
			prefs = p.Prefs;
			p.Do("tap splash", "tap Settings", "tap orange", "tap Hard", "tap Round font", "tap Mark available digits", "tap Sound");
			// Colours are written as RGBA in hex; the choice must survive the relaunch below.
			Assert.Equal("colours: buttons FF9933FF, shadows 5235127F", p.Line("colours:"));
			p.Quit();
		}
		using (var p = new Player(prefs))
		{
			Assert.Equal("colours: buttons FF9933FF, shadows 5235127F", p.Line("colours:"));
			Assert.Contains("Bold=Bold Round, Normal=Normal Round", p.Line("fonts:"));
			string log = p.Do("tap splash") + p.Do("tap New game") + p.Do("tap Classic") + p.Do("wait 1");
			// Sound was turned off, so no sound lines are logged.
			Assert.DoesNotContain("sound:", log);
			Assert.Contains("NewGame/Square9/Hard", log);
			Assert.DoesNotContain("-", p.Line("digits:"));
		}
	}

	[Fact]
	public void GameServicesSignInShowThePanelAndSignOut()
	{
		using (var p = new Player())
		{
			// Signed in from the first launch, the Game services button opens the panel.
			p.Do("tap splash", "tap Game services");
			Assert.Equal("GServices", p.State);
			Assert.Contains("plugin: achievements show", p.Do("tap Achievements"));
			p.Do("tap Game services");
			Assert.Contains("plugin: leaderboards showAll", p.Do("tap Leaderboards"));
			p.Do("tap Game services");
			Assert.Contains("plugin: signOut", p.Do("tap Sign out"));
			Assert.Equal("Home", p.State);
			// Once signed out, the same button signs in again and stays on Home instead of opening
			// the panel.
			Assert.Contains("plugin: signIn", p.Do("tap Game services"));
			Assert.Equal("Home", p.State);
		}
	}

	[Fact]
	public void ThePluginsJobs()
	{
		string prefs = Player.NewPrefs();
		// A launch count of 1 and a play time of 400000 are saved before the launch.
		File.WriteAllText(prefs, "i\tnStart\t1\ni\ttimeInGame\t400000\n");
		using (var p = new Player(prefs))
		{
			p.Do("tap splash");
			Assert.Contains("plugin: share I love playing Sudoku II! I highly recommend you download it: http://goo.gl/10OxyZ | Share Sudoku II | Try Sudoku II | http://goo.gl/10OxyZ", p.Do("tap Share"));
			string fb = p.Do("tap Facebook");
			Assert.Contains("plugin: showFacebook FACEBOOK_PAGE_ID", fb);
			Assert.Contains("plugin: submitAchievement com.renrivan.game.Sudoku2.Facebook", fb);
			Assert.Contains("plugin: showNews", p.Do("tap News"));
			Assert.Contains("plugin: appOfTheDay clicked", p.Do("tap App of the day"));
			string more = p.Do("tap More games");
			// The click sound must be logged before the more-games call.
			Assert.True(more.IndexOf("sound: click") < more.IndexOf("plugin: showMoreGames"));
			Assert.Contains("plugin: showOtherGames", p.Do("tap Other games"));
			p.Do("tap Settings", "tap About");
			Assert.Contains("open url: http://www.renrivan.com/privacypolicy/", p.Do("tap Privacy policy"));
			p.Do("tap Close");
			Assert.Contains("plugin: showPub 0 0 0", p.Do("tap Play") + p.Do("wait 1"));
			Assert.Contains("plugin: hidePub 0", p.Do("back"));
			p.Do("tap Resume");
			Assert.DoesNotContain("showAsk4Rate", p.Screen);
			string log = "";
			// Each Help fills one cell, so at most 81 taps reach GoodJob and 120 is enough.
			for (int k = 0; k < 120 && p.State != "GoodJob"; k++) log += p.Do("tap Help");
			// The rating prompt, absent earlier, is expected once the game is solved.
			Assert.Contains("plugin: showAsk4Rate", log + p.Do("wait 1"));
			p.Quit();
			Assert.Equal("1", p.SavedPref("facebook"));
		}
	}

	[Fact]
	public void PreferencesAreSavedFifteenSecondsAfterTheLastChangeAndAtPauseAndPlayTimeAddsUp()
	{
		using (var p = new Player())
		{
			p.Do("tap splash", "tap Settings", "tap Medium", "wait 10");
			// Ten seconds after the change the difficulty is not yet written; after 16 seconds, 15
			// past the change, it is.
			Assert.NotEqual("1", p.SavedPref("difficulty"));
			p.Do("wait 6");
			Assert.Equal("1", p.SavedPref("difficulty"));
			// An app pause writes the new difficulty at once, without the 15-second wait.
			p.Do("tap Hard", "pause");
			Assert.Equal("2", p.SavedPref("difficulty"));
			p.Do("resume");
			p.Quit();
			int first = int.Parse(p.SavedPref("timeInGame"));
			Assert.InRange(first, 2000, 2500);
			// The relaunch reads the first launch's file, so its saved play time adds to the first
			// total.
			using (var again = new Player(p.Prefs))
			{
				again.Do("wait 5");
				again.Quit();
				Assert.True(int.Parse(again.SavedPref("timeInGame")) >= first + 500);
			}
		}
	}

	[Fact]
	public void TheQuitPromptQuitsOrIsCancelled()
	{
		using (var p = new Player())
		{
			p.Do("tap splash", "back", "tap Cancel");
			Assert.Equal("Home", p.State);
			p.Do("back");
			// Quitting from the prompt is expected to end the output with the quit line.
			Assert.EndsWith("quit\n", p.Quit("tap Quit"));
		}
	}

	[Fact]
	public void AJapanesePhoneGetsItsFontAndSplashAndTextsAreTranslated()
	{
		using (var p = new Player(lang: "ja_JP.UTF-8"))
		{
			// The Japanese culture gives the Japanese font and the Japanese splash picture; the
			// default launch below gets the Latin ones.
			Assert.Contains("Font=Japanese", p.Line("fonts:"));
			Assert.Contains("splash_ja", p.Line("pictures:"));
			p.Do("tap splash", "tap Settings", "tap About");
			Assert.Contains("Sudoku II\\nA sudoku with four grid shapes", p.Line("labels:"));
			p.Do("tap Close", "tap New game");
			Assert.Contains("Four extra boxes", p.Line("labels:"));
			Assert.EndsWith("| Difficulty", p.Line("labels:"));
		}
		using (var p = new Player())
		{
			Assert.Contains("Font=Latin", p.Line("fonts:"));
			Assert.Equal("pictures: background, splash", p.Line("pictures:"));
		}
		// 330.6 s is 5 min 30.6 s, and the 0.6 s lifts the seconds to 31; 3725 s is 62 min 5 s,
		// and minutes are not folded into hours.
		Assert.Equal("05:31", txtFormat.timerMinutes(330.6f));
		Assert.Equal("62:05", txtFormat.timerMinutes(3725));
	}
}
