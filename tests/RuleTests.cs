/*
 * Tests that run the game's rule classes directly in this process. Classic and Solved build 9×9
 * grids, and Count and Run drive the solver's enumerators to their end through callbacks that stop
 * the search. Each test checks one rule against concrete numbers: propagation, solution counts,
 * clue removal and symmetry, difficulty reveals, saving through PlayerPrefs, shared preferences,
 * Future stepping and sprite-name parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on: the grid's propagation and solver, puzzles and their
/// difficulty, saved games, preferences and the background work.</summary>
public class RuleTests
{
	static Sudoku Classic() { var s = new Sudoku(); s.square(3); return s; }

	/// <summary>
	/// Returns 0, 1 or 2, where 2 means at least two: the callback answers true at the second
	/// solution, and an empty grid counting exactly 2 shows the solver stops there.
	/// </summary>
	static int Count(Sudoku s)
	{
		int n = 0;
		IEnumerator<bool> it = s.solve(x => ++n >= 2);
		while (it.MoveNext()) { }
		return n;
	}

	/// <summary>
	/// Drives a callback-style job to its end and returns the last value it handed over, or
	/// default(T) if none came.
	/// </summary>
	static T Run<T>(Func<Func<T, bool>, IEnumerator<bool>> start)
	{
		T got = default(T);
		IEnumerator<bool> it = start(x => { got = x; return true; });
		while (it.MoveNext()) { }
		return got;
	}

	static Sudoku Solved() { Sudoku s = Classic(); return Run<Sudoku>(cb => s.solveRandom(cb)); }

	[Fact]
	public void APlacedDigitLeavesItsZonesAndAHiddenSingleIsFound()
	{
		Sudoku s = Classic();
		s.cases[0].setVal(5);
		Assert.All(s.cases[0].zones.SelectMany(z => z.cases).Where(c => c.index != 0), c => Assert.False(c.possible(5)));
		Assert.True(s.cases[80].possible(5));
		// Cell 2 is in box 0. The 9s at 13 and 25 rule out rows 1 and 2, and those at 45 and 64
		// rule out columns 0 and 1, so only cell 2 can hold 9 in that box.
		foreach (int i in new[] { 13, 25, 45, 64 }) s.cases[i].setVal(9);
		s.assert();
		Assert.Equal(1, s.cases[2].nvalide);
		Assert.Equal(9, s.cases[2].getValue());
		// Writing a second, different digit into cell 0 still reports true and leaves the grid
		// marked invalid_.
		Assert.True(s.cases[0].setVal(6));
		Assert.True(s.invalid_);
	}

	[Fact]
	public void SolveCountsSolutionsAndStopsOnAContradiction()
	{
		Assert.Equal(2, Count(Classic()));
		Sudoku full = Solved();
		Assert.True(full.solved);
		Sudoku s = Classic();
		// Blanks the 12 cells whose index is a multiple of 7 (0, 7, …, 77); the rest of the full
		// grid pins them to a single solution.
		for (int i = 0; i < 81; i++) if (i % 7 != 0) s.cases[i].setVal(full.cases[i].getValue());
		Assert.Equal(1, Count(s));
		Sudoku bad = Classic();
		bad.cases[17].setVal(9);
		// Cells 0 to 7 take 1 to 8, so cell 8 needs 9, but the 9 at cell 17 shares its column and
		// box, which leaves no solution.
		for (int i = 0; i < 8; i++) bad.cases[i].setVal(i + 1);
		Assert.Equal(0, Count(bad));
	}

	[Fact]
	public void SolveRandomFillsEveryZoneWithEachDigitOnce()
	{
		Sudoku s = Solved();
		foreach (Sudoku.Zone z in s.zones)
			Assert.Equal(Enumerable.Range(1, 9), z.cases.Select(c => c.getValue()).OrderBy(v => v));
		Assert.Equal(81, s.phrase().Length);
		Assert.DoesNotContain(".", s.phrase());
		// phrase writes one character per cell, with '.' for an empty cell.
		Assert.Equal('.', Classic().phrase()[0]);
	}

	[Fact]
	public void ASixteenGridBranchesOnCellsOfMoreThanNineCandidates()
	{
		var open = new Sudoku();
		open.square(4);
		// square(4) builds the 16×16 grid, which also has at least two solutions when empty.
		Assert.Equal(2, Count(open));
		var empty = new Sudoku();
		empty.square(4);
		Sudoku full = Run<Sudoku>(cb => empty.solveRandom(cb));
		Assert.NotNull(full);
		foreach (Sudoku.Zone z in full.zones)
			Assert.Equal(Enumerable.Range(1, 16), z.cases.Select(c => c.getValue()).OrderBy(v => v));
	}

	[Fact]
	public void RemovingCluesKeepsOneSolutionAndRemoveMaxSymKeepsThePairs()
	{
		Sudoku full = Solved();
		foreach (bool sym in new[] { false, true })
		{
			int[] clues = Run<int[]>(cb => sym ? full.removeMaxSym(24, cb) : full.removeMax(24, cb));
			// A copy that keeps only the shape, so the clues are the only digits present when
			// counting.
			Sudoku s = new Sudoku(full, true);
			for (int i = 0; i < 81; i++) if (clues[i] != 0) s.cases[i].setVal(clues[i]);
			Assert.Equal(1, Count(s));
			Assert.InRange(clues.Count(v => v != 0), 17, 40);
			// Index 80 - i is the cell turned half a turn about the center, so blanks come in
			// those pairs.
			if (sym) for (int i = 0; i < 81; i++) Assert.Equal(clues[i] == 0, clues[80 - i] == 0);
		}
	}

	[Fact]
	public void TheShapeOnlyCopyHasTheZonesAndNoDigits()
	{
		var x = new Sudoku();
		x.xsquare(3);
		x.cases[40].setVal(4);
		var copy = new Sudoku(x, true);
		// Nine rows, nine columns, nine boxes and two diagonals make 29 zones; the center cell 40
		// lies on both diagonals, which gives it 5.
		Assert.Equal(29, copy.zones.Length);
		Assert.Equal(5, copy.cases[40].zones.Length);
		Assert.All(copy.cases, c => Assert.Equal(9, c.nvalide));
		copy.cases[0].setVal(7);
		// Cells 0 and 80 share the main diagonal. The original's cell 80 still allows 7, so the
		// two grids share no cells.
		Assert.False(copy.cases[80].possible(7));
		Assert.True(x.cases[80].possible(7));
	}

	static Base Puzzle(Difficulty d)
	{
		var b = new Base(GameMode.Square9, d);
		b.result.result = Solved();
		b.empty.result = Run<int[]>(cb => b.result.result.removeMaxSym(20, cb));
		return b;
	}

	[Fact]
	public void ToDifficultyRevealsSolutionPairsForEasierGames()
	{
		foreach (var d in new[] { new { d = Difficulty.Easy, pairs = 6 }, new { d = Difficulty.Medium, pairs = 3 }, new { d = Difficulty.Hard, pairs = 0 } })
		{
			Base b = Puzzle(d.d);
			int before = b.empty.result.Count(v => v != 0);
			b.toDifficulty(d.d);
			int added = b.empty.result.Count(v => v != 0) - before;
			// Each pair adds two cells, except the center cell 40, which is its own partner and
			// adds one. Easy's 6 pairs therefore add 11 or 12 cells, and Hard adds none.
			Assert.InRange(added, Math.Max(0, 2 * d.pairs - 1), 2 * d.pairs);
			for (int i = 0; i < 81; i++)
			{
				Assert.Equal(b.empty.result[i] == 0, b.empty.result[80 - i] == 0);
				if (b.empty.result[i] != 0) Assert.Equal(b.result.result.cases[i].getValue(), b.empty.result[i]);
			}
		}
	}

	[Fact]
	public void ASavedPuzzleComesBackWithItsCluesAndSolution()
	{
		Base b = Puzzle(Difficulty.Medium);
		b.size = 81;
		b.save("rules saved");
		Assert.Equal(1, PlayerPrefs.GetInt("rules saved"));
		var back = new Base(GameMode.Square9, Difficulty.Medium);
		// fromPref restores the clues at once; the solution appears only after back.task has been
		// run to its end.
		back.fromPref("rules saved");
		Assert.True(back.empty.ok);
		Assert.Equal(b.empty.result, back.empty.result);
		while (back.task.MoveNext()) { }
		Assert.True(back.result.ok);
		Assert.Equal(b.result.result.phrase(), back.result.result.phrase());
	}

	[Fact]
	public void PreferencesAreSharedCountedAndChangedOnlyByANewValue()
	{
		DelayedPref a = Common.GetPref("rules pref", 3);
		DelayedPref again = Common.GetPref("rules pref");
		// The same key gives the same instance: each GetPref adds one to refCounter and release
		// takes one away.
		Assert.Same(a, again);
		Assert.Equal(2, a.refCounter);
		again.release();
		Assert.Equal(1, a.refCounter);
		Assert.Equal(3, a.v);
		var seen = new List<string>();
		a.OnChange += (old, now) => seen.Add(old + ">" + now);
		// indice is set to -1 to show whether a write touches it. Rewriting the current value
		// fires no OnChange and leaves indice alone.
		a.indice = -1;
		a.v = 3;
		Assert.Empty(seen);
		Assert.Equal(-1, a.indice);
		a.v = 4;
		Assert.Equal(new[] { "3>4" }, seen);
		// A new value fires OnChange with the old and new values and sets indice to
		// DelayedPref.increment; only apply writes it to PlayerPrefs.
		Assert.Equal(DelayedPref.increment, a.indice);
		a.apply();
		Assert.Equal(4, PlayerPrefs.GetInt("rules pref"));
		PlayerPrefs.SetInt("rules stored", 8);
		// A value already stored wins over the default passed to GetPref.
		Assert.Equal(8, Common.GetPref("rules stored", 5).v);
	}

	[Fact]
	public void AFutureYieldsOnceEveryStepLengthAndFinishesOnce()
	{
		var f = new Future<int>(0, 3);
		int finished = 0;
		f.onFinish = () => finished++;
		// Seven steps with a step length of 3 yield after the third and the sixth, which makes two
		// yields, and onFinish runs once.
		IEnumerator<bool> it = f.Start(Enumerable.Repeat(false, 7).GetEnumerator());
		int yields = 0;
		while (it.MoveNext()) yields++;
		Assert.Equal(2, yields);
		Assert.True(f.ok);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void ASuffixedSpriteNameGivesItsStates()
	{
		string on, off;
		Assert.Equal("ICN_CheckMark", Common.suffixesImageName("ICN_CheckMark_OFF", out on, out off));
		// The suffix's case decides both states: _OFF gives _ON and _OFF, and _On gives _On and
		// _Off; a name without a suffix gives _pressed.
		Assert.Equal("_ON" + "_OFF", on + off);
		Assert.Equal("Sound", Common.suffixesImageName("Sound_On", out on, out off));
		Assert.Equal("_On" + "_Off", on + off);
		Assert.Equal("BTN", Common.suffixesImageName("BTN", out on, out off));
		Assert.Equal("_pressed", on + off);
		// Each channel is scaled to 255 and written as hex RGBA: 0.6 gives 99, 0.2 gives 33, and
		// the default alpha of 1 gives FF.
		Assert.Equal("FF9933FF", Common.ColorToString(new Color(1, 0.6f, 0.2f)));
	}
}
