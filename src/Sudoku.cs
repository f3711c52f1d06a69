/*
 * Models a Sudoku-style grid as cases holding candidate bitmasks, grouped into zones in which
 * every value must appear once, and solves or thins it by constraint propagation plus
 * backtracking. The layout methods build the cases and zones and register each case with its
 * zones; the copy constructor clones that wiring for branch copies. Setting a value or striking a
 * candidate propagates through zones at once, counting solved cases in nvalues and flagging
 * contradictions in invalid_. Zone.assert adds hidden-single and naked-pair deductions, and
 * Sudoku.assert repeats them until nothing changes. solve and solveRandom are iterators that
 * branch on a case with the fewest candidates, while removeMax and removeMaxSym strip clues from a
 * filled grid as long as exactly one solution remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class Sudoku
{
    /// <summary>
    /// Layout methods fill this in row-major order, and each Case.index equals its position here;
    /// the copy constructor relies on that.
    /// </summary>
    public Case[] cases;
    /// <summary>
    /// Layout methods put rows at 0..n-1, columns at n..2n-1 and boxes at 2n..3n-1, with any extra
    /// zones from 3n; each Zone.index equals its position.
    /// </summary>
    public Zone[] zones;

    /// <summary>
    /// Set by any contradiction and never cleared by this code, so a grid that goes invalid is
    /// simply abandoned by the search.
    /// </summary>
    public bool invalid_ = false;
    /// <summary>
    /// Count of cases reduced to one candidate, kept by Case.setVal and Case.raye_possibilite;
    /// solved compares it with cases.Length.
    /// </summary>
    int nvalues = 0;
    /// <summary>
    /// Order in which solveRandom scans cases and removeMax tries removals; resetRand reshuffles
    /// it.
    /// </summary>
    public Perm pcases;
    public Perm pcasesdeux;

    public Sudoku(Sudoku s) : this(s, false)
    {}

    /// <summary>
    /// Rebuilds the same shape with fresh Case and Zone objects, so deductions on the copy leave
    /// the source untouched.
    /// </summary>
    public Sudoku(Sudoku s, bool onlyShape)
    {
        pcases = s.pcases;
        pcasesdeux = s.pcasesdeux;
        cases = new Case[s.cases.Length];
        // The size of the first zone is the number of values, which every Case needs for its
        // candidate mask.
        int n = s.zones[0].cases.Length;
        for(int i = 0; i < s.cases.Length ; i++)
        {
            this.cases[i] = new Case(this, n, s.cases[i].zones.Length, i);
        }

        zones = new Zone[s.zones.Length];
        for(int i = 0; i < zones.Length ; i++)
        {
            Case[] nc = new Case[s.zones[i].cases.Length];
            for(int j = 0; j < s.zones[i].cases.Length ; j++)
            {
                nc[j] = this.cases[s.zones[i].cases[j].index];
            }
            // copy is false, so the zone keeps nc as is and does not call brancheZone; the loop
            // below fills each case's zone slots by index instead, keeping the source's slot
            // order.
            zones[i] = new Zone(nc, i, false);
        }

        for(int i = 0; i < s.cases.Length ; i++)
        {
            for (int k = 0; k < s.cases[i].zones.Length; k++)
            {
                this.cases[i].zones[k] = zones[s.cases[i].zones[k].index];
            }
        }

        // With onlyShape every case keeps all candidates and nvalues stays 0, which removeMax
        // needs so it can refill only the clues it chooses.
        if (!onlyShape)
        {
            for(int i = 0; i < s.cases.Length ; i++)
            {
                this.cases[i].copyPossibilites(s.cases[i]);
            }

            nvalues = s.nvalues;
        }
    }

    public Sudoku()
    {}

    /// <summary>
    /// Lookup table read only by Case.firstPossible.
    /// </summary>
    static int[] bitScanIndex32 = new int[32] {
        0, 9, 1, 10, 13, 21, 2, 29,
        11, 14, 16, 18, 22, 25, 3, 30, 8, 12, 20,
        28, 15, 17, 24, 7, 19, 27, 23, 6, 26, 5, 4, 31 };    

    public bool solved
    { get { 
            return nvalues == cases.Length;
        }
    }

    /// <summary>
    /// Because of the ||, once more is true the remaining zones are skipped for this pass, and the
    /// next pass revisits them; the loop ends only after a full pass with no change.
    /// </summary>
    public void assert()
    {
        bool more = true;
        while (more)
        {
            more = false;
            foreach (Zone z in zones)
            {
                more = more || z.assert();
                if (invalid_)
                    return;
            }
        }
    }

    /// <summary>
    /// Iterator protocol: false is a progress tick, and a solved grid yields the callback's result;
    /// a true from the callback stops the whole search up through every level.
    /// </summary>
    public IEnumerator<bool> solve(Func<Sudoku, bool> callBack)
    {
        repeat :;
        // Snapshot used below to tell whether assert solved new cases.
        int n = nvalues;
        assert();
        if (invalid_)
            yield break;
        if (solved) {
            yield return callBack(this);
            yield break;
        }
        if (nvalues != n)
            yield return false;
        // Branches on the first case in index order with the fewest candidates, starting at two; a
        // case with one candidate is already solved.
        int npos = 2;
        while (npos <= zones[0].cases.Length)
        {
            for (int i = 0; i < cases.Length; i++)
            {
                Case c = cases[i];
                if (c.nvalide == npos)
                {
                    int p = c.firstPossible();
                    // The guess is tried on a copy so this grid keeps its state if the branch
                    // fails.
                    Sudoku s = new Sudoku(this);
                    s.cases[i].setVal(p);
                    IEnumerator<bool> it = s.solve(callBack);
                    while (it.MoveNext())
                    {
                        bool b = it.Current;
                        yield return b;
                        if (b)
                            yield break;
                    }
                    // The copy's search ended without a true, so p is struck from this grid; that
                    // may cascade or expose a contradiction, which is why the scan restarts
                    // through repeat.
                    c.raye_possibilite(p); // si c est "unique" il n'y a pas de goto ici
                    goto repeat; // mais c'est néanmoins necessaire.
                }
            }
            npos++;
        }
        // Reached only when no case has between 2 and n candidates.
        yield break;
    }

    /// <summary>
    /// Same search as solve, but it yields false at every restart and scans cases in pcases order,
    /// so guesses among equally constrained cases follow the permutation.
    /// </summary>
    public IEnumerator<bool> solveRandom(Func<Sudoku, bool> callBack)
    {
        Perm p = pcases;
        repeat :;
        yield return false;
        int n = nvalues;
        assert();
        if (invalid_)
            yield break;
        if (solved) {
            yield return callBack(this);
            yield break;
        }
        if (nvalues != n)
            yield return false;
        int npos = 2;
        while (npos <= zones[0].cases.Length)
        {
            for (int j = 0; j < cases.Length; j++)
            {
                // Maps scan step j to a case index through the permutation.
                int i = p.p(j);
                if (cases[i].nvalide == npos)
                {
                    int pos = cases[i].firstPossible();
                    Sudoku s = new Sudoku(this);
                    s.cases[i].setVal(pos);
                    s.assert();
                    IEnumerator<bool> it = s.solveRandom(callBack);
                    while (it.MoveNext())
                    {
                        bool b = it.Current;
                        yield return b;
                        if (b)
                            yield break;
                    }
                    cases[i].raye_possibilite(pos);
                    goto repeat; // c'est néanmoins necessaire.
                }
            }
            npos++;
        }
        yield break;
    }

    /// <summary>
    /// Tries to blank each clue of a fully solved grid in pcases order, keeping a removal only if
    /// the rest still forces a single solution, and stops once at most n clues remain.
    /// </summary>
    public IEnumerator<bool> removeMax(int n, Func<int[], bool> callBack)
    {
        // Snapshot of the solution, in which 0 marks a removed clue; getValue gives the real value
        // only when the case is solved.
        int[] cs = new int[cases.Length];
        for (int i = 0; i < cases.Length ; i++)
            cs[i] = cases[i].getValue();
        Perm p = pcases;
        
        int still = cases.Length;
        for (int i = 0; i < cases.Length; i++)
        {
            int toremove = p.p(i);
            if (cs[toremove] == 0)
                continue;
            // Fresh empty grid of the same shape, refilled with every kept clue except the one
            // being tested.
            Sudoku s = new Sudoku(this, true);
            for (int j = 0; j < cases.Length; j++)
            {
                if (cs[j] != 0 && j != toremove)
                    s.cases[j].setVal(cs[j]);
            }
            s.assert();
            // Propagation alone forces the tested case, so the clue is redundant and no search is
            // needed.
            if (s.cases[toremove].nvalide == 1)
            {
                cs[toremove] = 0;
                still--;
            }
            else
            {
                int nfound = 0;
                // The callback counts solutions and returns true at the second, which halts solve;
                // nfound equal to 1 means the remaining clues fix a unique solution.
                IEnumerator<bool> it = s.solve((x) => { 
                    nfound++; 
                    return nfound >= 2;
                });
                while(it.MoveNext())
                {
                    // Forwards solve's ticks so the caller keeps pumping this iterator.
                    yield return it.Current;
                }
                if (nfound == 1)
                {
                    cs[toremove] = 0;
                    still--;
                }
            }

            if (still <= n)
            {
                yield return callBack(cs);
                yield break;
            }
        }
        // Every position was tried without reaching n, so the remaining clues are reported.
        yield return callBack(cs);
    }

    /// <summary>
    /// Like removeMax, but removes clues in pairs that mirror each other through the grid centre,
    /// since index i pairs with cases.Length-1-i in row-major order.
    /// </summary>
    public IEnumerator<bool> removeMaxSym(int n, Func<int[], bool> callBack)
    {
        int[] cs = new int[cases.Length];
        for (int i = 0; i < cases.Length ; i++)
            cs[i] = cases[i].getValue();
        Perm p = pcasesdeux;
        
        int still = cases.Length;
        for (int i = 0; i < p.Length; i++)
        {
            int toremove = p.p(i);
            if (cs[toremove] == 0)
                continue;
            Sudoku s = new Sudoku(this, true);
            for (int j = 0; j < cases.Length; j++)
            {
                if ( cs[j] != 0 && j != toremove && j != cases.Length - 1 - toremove)
                    s.cases[j].setVal(cs[j]);
            }
            s.assert();
            if (s.cases[toremove].nvalide == 1 && s.cases[cases.Length - 1 - toremove].nvalide == 1)
            {
                cs[toremove] = 0;
                cs[cases.Length - 1 - toremove] = 0;
                // For 81 cases, toremove 40 mirrors onto itself, so only one clue is counted off;
                // any other pair counts off two.
                still -= toremove == cases.Length - 1 - toremove ? 1 : 2;
            }
            else
            {
                int nfound = 0;
                IEnumerator<bool> it = s.solve((x) => { 
                    nfound++; 
                    return nfound >= 2;
                });
                while(it.MoveNext())
                {
                    yield return it.Current;
                }
                if (nfound == 1)
                {
                    cs[toremove] = 0;
                    cs[cases.Length - 1 - toremove] = 0;
                    still -= toremove == cases.Length - 1 - toremove ? 1 : 2;
                }
            }

            if (still <= n)
            {
                yield return callBack(cs);
                yield break;
            }
        }
        yield return callBack(cs);
    }

    /// <summary>
    /// Builds a standard grid with sq by sq boxes: n = sq*sq values, n*n cases and 3n zones, each
    /// case in one row, one column and one box.
    /// </summary>
    public void square(int sq)
    {
        int n = sq*sq;
        cases = new Case[n*n];
        for(int i = 0 ; i < n*n ; i++)
           cases[i] = new Case(this, n, 3, i);
       
        
        zones = new Zone[3*n];
        Case[] c = new Case[n];
        pcases = new Perm(n*n);
        pcasesdeux = new Perm((cases.Length + 1)/2);
        
        for(int i = 0 ; i < n ; i++)
        {
            for (int j = 0; j < n; j++)
                c[j] = cases[j + i*n];
            // Zone copies the shared buffer c and registers itself with each case, so reusing c
            // for the next zone is fine.
            zones[i] = new Zone(c, i);

            for (int j = 0; j < n; j++)
                c[j] = cases[j*n + i];
            zones[i + n] = new Zone(c, n + i);

            // For sq=3 and i=4, x=3 and y=3, so box 4 covers columns 3..5 of rows 3..5.
            int x = i % sq * sq;
            int y = i / sq * sq;
            for (int j = 0; j < n; j++)
            {
                int k = j % sq;
                int l = j / sq;
                c[j] = cases[x + k + (y+l)*n];
            }
            zones[i + n*2] = new Zone(c, n*2 + i);
        }
    }

    /// <summary>
    /// Standard grid plus both main diagonals as extra zones, stored at 3n and 3n+1.
    /// </summary>
    public void xsquare(int sq)
    {
        int n = sq*sq;
        cases = new Case[n*n];
        pcases = new Perm(n*n);
        pcasesdeux = new Perm((cases.Length + 1)/2);
        for(int i = 0 ; i < n*n ; i++)
        {
            int x = i%n;
            int y = i/n;
            // The zone count must match the case's real memberships, since brancheZone fills
            // exactly that many slots; for n=9 the centre (4,4) is on both diagonals and gets 5,
            // while for even n no case lies on both.
            cases[i] = new Case(this, n, x == y && x == (n - y - 1) ? 5 : x == y || x == (n - y - 1) ? 4 : 3, i);
        }
       
        
        zones = new Zone[3*n + 2];
        Case[] c = new Case[n];
        for (int j = 0; j < n; j++)
            c[j] = cases[j + j*n];
        zones[n*3] = new Zone(c, n*3);

        for (int j = 0; j < n; j++)
            c[j] = cases[n - j - 1 + j*n];
        zones[n*3 + 1] = new Zone(c, n*3 + 1);

        for(int i = 0 ; i < n ; i++)
        {
            for (int j = 0; j < n; j++)
                c[j] = cases[j + i*n];
            zones[i] = new Zone(c, i);

            for (int j = 0; j < n; j++)
                c[j] = cases[j*n + i];
            zones[i + n] = new Zone(c, n + i);


            int x = i % sq * sq;
            int y = i / sq * sq;
            for (int j = 0; j < n; j++)
            {
                int k = j % sq;
                int l = j / sq;
                c[j] = cases[x + k + (y+l)*n];
            }
            zones[i + n*2] = new Zone(c, n*2 + i);
        }
    }

    public void resetRand()
    {
        pcases.shuffle();
        pcasesdeux.shuffle();
    }

    /// <summary>
    /// 9x9 grid with the main diagonal and two extra 3x3 windows as zones: columns 1..3 of rows
    /// 5..7, and columns 5..7 of rows 1..3.
    /// </summary>
    public void sudokuPercent()
    {
        int n = 9;
        cases = new Case[n*n];
        pcases = new Perm(n*n);
        pcasesdeux = new Perm((cases.Length + 1)/2);
        for(int i = 0 ; i < n*n ; i++)
        {
            int x = i%n;
            int y = i/n;
            // Neither window touches the main diagonal, so no case joins more than four zones.
            cases[i] = new Case(this, n, x == y || (x >= 1 && x <= 3 && y <= 7 && y >= 5) || (x >= 5 && x <= 7 && y <= 3 && y >= 1)? 4 : 3, i);
        }
       
        
        zones = new Zone[3*n + 3];
        Case[] c = new Case[n];
        for (int j = 0; j < n; j++)
            c[j] = cases[j + j*n];
        zones[n*3] = new Zone(c, n*3);

        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 1;
            int y = j/3 + 5;
            c[j] = cases[x + y*n];
        }
        zones[n*3 + 1] = new Zone(c, n*3 + 1);


        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 5;
            int y = j/3 + 1;
            c[j] = cases[x + y*n];
        }
        zones[n*3 + 2] = new Zone(c, n*3 + 2);

        for(int i = 0 ; i < n ; i++)
        {
            for (int j = 0; j < n; j++)
                c[j] = cases[j + i*n];
            zones[i] = new Zone(c, i);

            for (int j = 0; j < n; j++)
                c[j] = cases[j*n + i];
            zones[i + n] = new Zone(c, n + i);


            int x = i % 3 * 3;
            int y = i / 3 * 3;
            for (int j = 0; j < n; j++)
            {
                int k = j % 3;
                int l = j / 3;
                c[j] = cases[x + k + (y+l)*n];
            }
            zones[i + n*2] = new Zone(c, n*2 + i);
        }
    }


    /// <summary>
    /// 9x9 grid with four extra 3x3 windows whose top-left corners are (1,1), (5,1), (1,5) and
    /// (5,5).
    /// </summary>
    public void squaresquare()
    {
        int n = 9;
        cases = new Case[n*n];
        for(int i = 0 ; i < n*n ; i++)
        {
            int x = i%n;
            int y = i/n;
            // The windows cover only columns and rows 1..3 and 5..7, so cases in column or row 0,
            // 4 or 8 get three zones and every other case exactly four.
            cases[i] = new Case(this, n, x == 0 || x == 4 || x == 8 || y == 0 || y == 4 || y == 8? 3 : 4, i);
        }
       
        
        zones = new Zone[3*n + 4];
        Case[] c = new Case[n];


        pcases = new Perm(n*n);
        pcasesdeux = new Perm((cases.Length + 1)/2);
        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 1;
            int y = j/3 + 1;
            c[j] = cases[x + y*n];
        }
        zones[n*3] = new Zone(c, n*3);

        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 5;
            int y = j/3 + 1;
            c[j] = cases[x + y*n];
        }
        zones[n*3 + 1] = new Zone(c, n*3 + 1);


        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 1;
            int y = j/3 + 5;
            c[j] = cases[x + y*n];
        }
        zones[n*3 + 2] = new Zone(c, n*3 + 2);

        for (int j = 0; j < n; j++)
        {
            int x = j%3 + 5;
            int y = j/3 + 5;
            c[j] = cases[x + y*n];
        }
        zones[n*3 + 3] = new Zone(c, n*3 + 3);

        for(int i = 0 ; i < n ; i++)
        {
            for (int j = 0; j < n; j++)
                c[j] = cases[j + i*n];
            zones[i] = new Zone(c, i);

            for (int j = 0; j < n; j++)
                c[j] = cases[j*n + i];
            zones[i + n] = new Zone(c, n + i);


            int x = i % 3 * 3;
            int y = i / 3 * 3;
            for (int j = 0; j < n; j++)
            {
                int k = j % 3;
                int l = j / 3;
                c[j] = cases[x + k + (y+l)*n];
            }
            zones[i + n*2] = new Zone(c, n*2 + i);
        }
    }

    /// <summary>
    /// One character per case in row-major order: the value of a solved case, else a dot.
    /// </summary>
    public string phrase()
    {
        string s = "";
        for (int i = 0; i < cases.Length; i++)
        {
            if (cases[i].nvalide == 1)
                s = s + cases[i].getValue();
            else
                s += ".";
        }
        return s;
    }

    /// <summary>
    /// Bit k of possibilites means value k+1 is still allowed; nvalide is the number of set bits
    /// and is kept alongside them by hand.
    /// </summary>
    public class Case
    {
        public uint possibilites = 0;
        public int nvalide = 0;
        public Zone[] zones;
        public int index;
        public Sudoku sudoku;

        public Case(Sudoku s, int n, int nzones, int index)
        {
            sudoku = s;
            this.index = index;
            // For n=9 this gives 511, meaning all nine values are open.
            possibilites = (1u << n) - 1u;
            zones = new Zone[nzones];
            nvalide = n;
        }

        /// <summary>
        /// Puts z in the first empty slot; if every slot is already full, z is not recorded.
        /// </summary>
        public void brancheZone(Zone z)
        {
            for(int i = 0 ; i < zones.Length ; i++)
            {
                if (zones[i] == null)
                {
                    zones[i] = z;
                    break;
                }
            }
        }

        public int getValue()
        {
            return firstPossible();
        }

        /// <summary>
        /// Combines the bits up to the lowest set bit of possibilites with the table lookup and
        /// adds 1, giving a 1-based value that setVal and raye_possibilite accept.
        /// </summary>
        public int firstPossible()
        {
            return Sudoku.bitScanIndex32[((possibilites ^ (possibilites - 1)) * 0x07C4ACDDu) >> (32 - 5)] + 1;
        }

        /// <summary>
        /// i is a 1-based value, so value 1 tests bit 0.
        /// </summary>
        public bool possible(int i)
        {
            return (possibilites & (1 << (i-1))) != 0;
        }

        public void copyPossibilites(Case c)
        {
            possibilites = c.possibilites;
            nvalide = c.nvalide;
        }

        /// <summary>
        /// Returns true only when a contradiction was found, directly or further down the cascade,
        /// and invalid_ has been set; striking a value that is already gone does nothing.
        /// </summary>
        public bool raye_possibilite(int n)
        {
            if (!possible(n))
                return false;

            possibilites = possibilites & ~(1u << (n-1));
            nvalide--;

            if (possibilites == 0)
            {
                sudoku.invalid_ = true;
                return true;
            }
            else if (nvalide == 1)
            {
                // The case has just become solved, so its value is struck from every other case in
                // each of its zones, which may cascade further.
                sudoku.nvalues += 1;
                int val = firstPossible();
                for (int i = 0 ; i < zones.Length ; i++)
                {
                    if (zones[i].raye_possibilite(val, this))
                        return true;
                }
                return false;
            }

            return false;
        }

        /// <summary>
        /// Fixes the case to value i and strikes i from its zone peers; on an already solved case
        /// it only checks agreement, and returns true on contradiction.
        /// </summary>
        public bool setVal(int i)
        {
            if (nvalide == 1)
            {
                if (possibilites != (1 << (i-1)))
                {
                    sudoku.invalid_ = true;
                    return true;
                }
                else
                    return false;
            }
            nvalide = 1;
            sudoku.nvalues += 1;

            possibilites = (1u << (i-1));
            for (int j = 0 ; j < zones.Length ; j++)
            {
                if (zones[j].raye_possibilite(i, this))
                    return true;
            }
            return false;
        }
    }

    public class Zone
    {
        public int index;
        public Case[] cases;

        /// <summary>
        /// With copy true the zone keeps its own copy of the array and registers itself with each
        /// case; with false it takes the array as given and leaves case wiring to the caller.
        /// </summary>
        public Zone(Case[] cases, int index, bool copy)
        {
            this.index = index;
            if (copy)
            {
                this.cases = new Case[cases.Length];
                cases.CopyTo(this.cases, 0);

                foreach (Case c in cases)
                    c.brancheZone(this);
            }
            else
            {
                this.cases = cases;
            }
        }

        public Zone(Case[] cases, int index) : this(cases, index, true)
        {}

        /// <summary>
        /// Stops at the first contradiction so propagation doesn't continue in an invalid grid.
        /// </summary>
        public bool raye_possibilite(int n, Case c)
        {
            for (int i = 0 ; i < cases.Length ; i++)
            {
                if (cases[i] != c && cases[i].raye_possibilite(n))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when it changed the grid, which makes Sudoku.assert run another pass; a
        /// zone that can no longer hold every value marks the grid invalid.
        /// </summary>
        public bool assert()
        {
            uint RESOLU = 0;
            int nresolu = 0;
            uint poss = 0;

            for (int i = 0 ; i < cases.Length ; i++)
            {
                poss |= cases[i].possibilites;
                RESOLU |= cases[i].nvalide == 1? cases[i].possibilites : 0;
                if (cases[i].nvalide == 1) nresolu++;
            }
            // The union of all candidates must cover every value; for 9 cases poss must be 511.
            if (poss + 1 != (1 << cases.Length))
            {
                cases[0].sudoku.invalid_ = true;
                return false;
            }
            // Hidden singles: a value that is unsolved in this zone and still possible in exactly
            // one case must go there; the step is skipped when all but one case is solved.
            if (nresolu != cases.Length - 1)
            {
                for (int i = 0 ; i < cases.Length ; i++)
                {
                    if ((RESOLU & (1 << i)) != 0)
                        continue;
                    int nfound = 0;
                    int ifound = 0;

                    for (int j = 0 ; j < cases.Length ; j++)
                    {
                        if (cases[j].possible(i+1))
                        {
                            nfound += 1;
                            ifound = j;
                            if (nfound == 2)
                                break;
                        }
                    }

                    // Fixes one value at a time and returns, so the caller re-runs assert on the
                    // updated grid.
                    if (nfound == 1 && cases[ifound].nvalide != 1)
                    {
                        cases[ifound].setVal(i+1);
                        return true;
                    }
                }
            }
            // Naked pairs: if exactly two cases allow only values i+1 and j+1, those values are
            // struck from every other unsolved case in the zone.
            if (nresolu != cases.Length - 2)
            {
                for (int i = 0 ; i < cases.Length ; i++)
                {
                    if ((RESOLU & (1 << i)) != 0)
                        continue;
                    for (int j = i + 1 ; j < cases.Length ; j++)
                    {
                        uint indices = (1u << i)|(1u << j);
                        if ((indices & RESOLU) != 0)
                            continue;
                        
                        int nmatch = 0;
                        int a = 0;
                        int b = 0;

                        for (int k = 0 ; k < cases.Length ; k++)
                        {
                            // Needs an exact mask match, so a case with a third candidate does not
                            // count toward the pair.
                            if (cases[k].possibilites == indices)
                            {
                                nmatch += 1;
                                if (nmatch == 1)
                                    a = k;
                                else if (nmatch == 2)
                                    b = k;
                                else if (nmatch == 3)
                                    break;
                            }
                        }

                        if (nmatch == 2)
                        {
                            bool changed = false;
                            for (int k = 0 ; k < cases.Length ; k++)
                            {
                                if (k != a && k != b && cases[k].nvalide != 1)
                                {
                                    if (cases[k].possible(i+1) || cases[k].possible(j+1))
                                    {
                                        cases[k].raye_possibilite(i+1);
                                        cases[k].raye_possibilite(j+1);
                                        changed = true;
                                    }
                                }
                            }
                            // Returns at the first pair found, even when nothing was struck, so
                            // the remaining pairs wait for a later call.
                            return changed;
                            
                        }
                    }
                }
            }

            return false;
        }
    }
}
