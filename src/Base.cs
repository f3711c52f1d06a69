/*
 * Builds one puzzle grid for a game mode. The mode picks the constraint layout and a base count of
 * givens. AddTaskGenerate chains a random full solution into a symmetric removal that fills empty,
 * then tells the spawner when that finishes. The work runs as coroutines stored in task and
 * advances only when step is pulled. empty holds each cell's revealed digit, with zero meaning
 * hidden; toDifficulty reveals more cells, and save and fromPref persist the solution and the
 * givens as comma-separated PlayerPrefs strings.
 */
using UnityEngine;
using System.Collections;

public class Base
{
    public Future<Sudoku> result;
    public Future<int[]> empty;
    public IEnumerator task;

    public int size;
    public int sizesqrt;
    public int sizesqrtsqrt;
    int ncases;
    public Sudoku s;
    public GameMode mode;
    BaseSpawner spawner;
    public Difficulty difficulty;
    public IEnumerator step;
    /// <summary>
    /// Takes over b's futures and grid, then gives b fresh empty futures with the same step length,
    /// so the two no longer share a future. Mode, sizes and spawner are not carried over.
    /// </summary>
    public Base(Base b)
    {
        this.result = b.result;
        this.empty = b.empty;
        this.s = b.s;

        b.result = new Future<Sudoku>(null, this.result.steplen);
        b.empty = new Future<int[]>(null, this.result.steplen);
    }
    public Base(GameMode mode, BaseSpawner spawner, Difficulty d)
    {
        this.mode = mode;
        this.spawner = spawner;
        this.difficulty = d;
        s = new Sudoku();
        switch (mode)
        {
            case GameMode.Square9:
                this.size = 81;
                this.sizesqrt = 9;
                this.sizesqrtsqrt = 3;
                this.s.square(this.sizesqrtsqrt);
                this.ncases = 20;
                break;
            case GameMode.XSudoku:
                this.size = 81;
                this.sizesqrt = 9;
                this.sizesqrtsqrt = 3;
                this.s.xsquare(this.sizesqrtsqrt);
                this.ncases = 22;
                break;
            case GameMode.SquareSquare:
                this.size = 81;
                this.sizesqrt = 9;
                this.sizesqrtsqrt = 3;
                this.s.squaresquare();
                this.ncases = 24;
                break;
            case GameMode.SudokuPercent:
                this.size = 81;
                this.sizesqrt = 9;
                this.sizesqrtsqrt = 3;
                this.s.sudokuPercent();
                this.ncases = 25;
                break;
        }
        // Both futures are created with the same step length.
        int steplen = 5;
        result = new Future<Sudoku>(null, steplen);
        empty = new Future<int[]>(null, steplen);
        step = this.step_();
    }
    public Base(GameMode mode, Difficulty difficulty) : this(mode, null, difficulty)
    {
    }
    public Base(GameMode mode, BaseSpawner spawner) : this(mode, spawner, Difficulty.Easy)
    {
    }

    /// <summary>
    /// Reveals cell i by copying its digit from the solved grid, so result must already hold a
    /// solution.
    /// </summary>
    void ajoute(int i)
    {
        this.empty.result[i] = this.result.result.cases[i].getValue();
    }
    /// <summary>
    /// Picks the next cell to reveal. It replays the current givens on a copy of s and scans cells
    /// in permuted order, keeping the first hidden cell with the highest nvalide, so ties are
    /// broken at random.
    /// </summary>
    int important(bool assert)
    {
        Sudoku t = new Sudoku(this.s, true);
        {
            int i, length = t.cases.Length;
            for (i = 0; i < length; i++)
            {
                if (this.empty.result[i] != 0)
                {
                    t.cases[i].setVal(this.empty.result[i]);
                }
            }
        }
        // assert is only requested on the first call; the retry below passes false.
        if (assert) t.assert();
        int best = -1;
        int bestvalue = 0;
        Perm perm = new Perm(t.cases.Length);
        {
            int i, length = t.cases.Length;
            for (i = 0; i < length; i++)
            {
                int j = perm.p(i);
                if (t.cases[j].nvalide > bestvalue && empty.result[j] == 0)
                {
                    bestvalue = t.cases[j].nvalide;
                    best = j;
                }
            }
        }
        // When the best score is only 1 after assert, the search is repeated once on an unasserted
        // copy.
        if (bestvalue == 1 && assert)
            return important(false);
        if (best != -1 && bestvalue != 0)
            return best;

        // Fallback: it draws random indexes until one is already revealed, so at least one nonzero
        // entry must exist.
        do
        {
            best = PRand.Next() % t.cases.Length;
        }
        while (this.empty.result[best] == 0);
        return best;
    }

    public void toDifficulty(Difficulty d)
    {
        Debug.Log("to difficulty " + d);
        // Each difficulty step below Hard adds three rounds; a gap of 2 gives 6 rounds and up to
        // 12 reveals.
        int rel = ((int)Difficulty.Hard - (int)d) * 3;
        int i;
        for (i = 0; i < rel; i++)
        {
            int m = important(true);
            this.ajoute(m);
            // The mirror cell keeps the givens point-symmetric. For 81 cells the centre 40 mirrors
            // itself, and repeats simply rewrite the same digit.
            this.ajoute(this.s.cases.Length-1-m);
        }
    }

    IEnumerator step_()
    {
        // The first pull yields false before any task runs.
        yield return false;
        while(true)
        {
            IEnumerator t = task;
            // The task is read once per pass, so a task replaced inside a callback runs on the
            // next pass, after a false.
            if (t != null) while (t.MoveNext()) yield return t.Current;
            yield return false;
        }
    }

    public void AddTaskGenerate()
    {
        s.resetRand();
        task = result.Start(s.solveRandom((Sudoku x) => {
            result.result = x;
            // Removal keeps ncases plus PRand.Next()%5 givens, for example 20 plus the remainder
            // in Square9.
            task = empty.Start(result.result.removeMaxSym(ncases+PRand.Next()%5, (int[] y) => {
                empty.result = y;
                return true;
            }));
            // This is set after Start, so it relies on Start not finishing the removal
            // synchronously.
            empty.onFinish = () => spawner.jaifini(this);
            return true;
        }));
    }
    public void AddTaskWait()
    {
        task = null;
    }
    public void fromPref(string prefKey)
    {
    	// The saved solution is loaded as if every cell were given, then solved to rebuild result.
    	// This only happens once step is pulled, while empty is ready at once.
    	string[] s1 = PlayerPrefs.GetString(prefKey+"_filled").Split(",".ToCharArray());
        int i;
    	for (i = 0; i < this.s.cases.Length; ++i)
        {
            this.s.cases[i].setVal(int.Parse(s1[i]));
        }
        task = result.Start(s.solve((Sudoku x) => {
            result.result = x;
            return true;
        }));
        empty.result = new int[this.s.cases.Length];
        s1 = PlayerPrefs.GetString(prefKey+"_empty").Split(",".ToCharArray());
        for (i = 0; i < this.s.cases.Length; ++i)
        {
            empty.result[i] = int.Parse(s1[i]);
        }
        empty.ok = true;
    }
    public void save(string prefKey)
    {
        if(prefKey != null) PlayerPrefs.SetInt(prefKey, 1);
        string s1 = string.Empty;
        string s2 = string.Empty;
        // Each value gets a trailing comma, and fromPref reads only the first Length fields. A
        // null key builds the strings but stores nothing.
        for (int i = 0; i < this.size; ++i)
        {
            s1 = s1 + empty.result[i].ToString() + ",";
            s2 = s2 + result.result.cases[i].getValue() + ",";
        }
        if(prefKey != null)
        {
            PlayerPrefs.SetString(prefKey + "_empty", s1);
            PlayerPrefs.SetString(prefKey + "_filled", s2);
            Common.tosave();
        }
    }
}
