/*
 * Drives an interactive sudoku board in Unity. It creates or reuses cell objects, then either
 * restores a saved puzzle or asks the spawner for a new one, using a PlayerPrefs key built from a
 * game counter. Taps and digit buttons become cell edits, and Update writes the givens once
 * generation is ready, then re-checks the board whenever toValidate is set. Undo uses three
 * parallel arrays indexed by historique_ptr, with each entry holding a cell index, a bitmask of
 * digits and a hint flag.
 */
using UnityEngine;


public class SudokuInterface : MonoBehaviour {
	public bool demo = false;
	public buttonScript[] boutons;
	public BaseSpawner spawner;
	public GameObject interface_;
	public GameObject casePrefab;
	public GameObject borderPrefab;
	public GameObject casesParent;
	public CaseScript[] cases;
	public int selected = -1;
	public UIFont boldFont, normalFont;
	public UIManager uimanager;
	public chrono chrono;
	public bool toValidate = false;
	public Color otherSpaceColor;
	public bool hint = false;
	public GameObject undoButton;
	public GameObject undoButtonDisabled;

	/// <summary>
	/// Parallel undo arrays; Start allocates 4096 slots for each outside demo mode, and in demo
	/// mode they stay null.
	/// </summary>
	private int[] historique_indice;
	private int[] historique_val;
	private bool[] historique_hint;
	/// <summary>
	/// Count of recorded entries, which is also the next free slot.
	/// </summary>
	public int historique_ptr = 0;

	private string prefKey;

	public Base b;

	/// <summary>
	/// Shares the other board's Base and copies each cell from the cell with the same indice in
	/// s.cases.
	/// </summary>
	public void cpy(SudokuInterface s){
		this.b = s.b;
		foreach(CaseScript c in cases){
			c.cpy (s.cases [c.indice]);
		}
	}
	
	void Awake(){
		boutons = new buttonScript[9];
	}

	/// <summary>
	/// Start builds prefKey from this counter, so advancing it makes the next Start use a fresh
	/// save slot instead of resuming.
	/// </summary>
	private void nextGame() {
		int gameNum = PlayerPrefs.GetInt ("numGame");
		PlayerPrefs.SetInt ("numGame", gameNum + 1);
		PlayerPrefs.Save ();
	}

	public void onSudoku(GameMode g) {
		nextGame ();
		Constants.defaultGameMode.v = (int)g;
		newGame ();
	}

	public void OnNewNextGame() {
		uimanager.unsetGoodJob();
		newGame();
	}

	/// <summary>
	/// Borders are recreated by Start on every game, so old ones are found by name and destroyed.
	/// Unity defers Destroy, so the child indices stay valid during the loop. Cells are kept and
	/// reused by Start's else branch.
	/// </summary>
	private void newGame() {
		for (int l = 0; l < this.casesParent.transform.childCount; l++) {
			GameObject t = this.casesParent.transform.GetChild (l).gameObject;
			if (t.name == "border") {
				Destroy (t);
			}
		}

		if (selected != -1) {
			cases [selected].unselect ();
		}
		selected = -1;

		nextGame ();
		Start ();
	}

	/// <summary>
	/// Fills one cell with its solution value and stops. Cells are visited in the order
	/// b.s.pcases.p gives, and the first unlocked cell that is empty, holds several marks, or is
	/// forceHint is chosen.
	/// </summary>
	public  void helpMe(){
		if (demo) {
			return;
		}
		if (b.result == null) {
			return;
		}

		Common.track ("Help/" + b.mode + "/" + b.difficulty);

		Constants.usedHint.v++;

		for (int i=0; i<cases.Length; i++) {
			int j = b.s.pcases.p (i);
			if (!cases [j].locked) {
				if (cases [j].nenabled != 1 || cases[j].forceHint) {
					if (cases [j].nenabled == 0) {
						cases [j].edit (b.result.result.cases [j].getValue (), true, false);
					} else {
						cases [j].edit (0, true, false);
						cases [j].edit (b.result.result.cases [j].getValue (), true, false);
						// A cell with marks needs two edits, a clear and a set. Their two history
						// entries are merged by XOR into one, so a single undo reverts both; for
						// example, masks 5 and 4 merge to 1.
						historique_ptr--;
						historique_val [historique_ptr - 1] = historique_val [historique_ptr] ^ historique_val [historique_ptr - 1];
					}
					cases [j].startAnim ();
					clickon (j);
					break;
				}
			}
		}
	}
	/// <summary>
	/// Tapping the selected cell again deselects it. Locked cells get the zone highlight but can't
	/// be selected.
	/// </summary>
	public void clickon(int indice){
		
		if (!b.empty.ok) {
			return;
		}
		
		if (demo) {
			return;
		}

		uimanager.PlayBtnSound (KindOfSound.SelectedCase);

		if (cases [indice].nenabled == 1) {
			selectNumber (cases [indice].val);
		}
		if (indice == selected) {
			cases [indice].unselect ();
			selected = -1;
			selectZone (-1);
		} else {
			if (selected != -1) {
				cases [selected].unselect ();
				selected = -1;
			}

			selectZone (indice);
			if (!cases [indice].locked) {
				selected = indice;
				cases [selected].select_ ();

				// All nine buttons are enabled first, then each digit already confirmed in a zone
				// of this cell is disabled. Digit val maps to button val-1.
				for (int i = 0; i < 9; ++i) {
					boutons [i].selected = true;
				}
				foreach (Sudoku.Zone z in b.result.result.cases [indice].zones) {
					foreach (Sudoku.Case c in z.cases) {
						if (cases [c.index].nenabled == 1 && !cases [c.index].forceHint ) {
							boutons [cases [c.index].val - 1].selected = false;
						}
					}
				}

			}
		}
		updateHighLightButtons ();
	}

	public void resetHelpers() {
		foreach (CaseScript c in cases) {
			c.resetHelpers ();
		}
		// Makes Update run validate on the next frame.
		toValidate = true;
	}

	public void HintOrMark(CheckBoxScript c) {
		hint = c.isChecked;
    }

	/// <summary>
	/// There are four cases. In mark mode the digit is edited with the hint flag. An empty cell is
	/// simply set, and the same digit is passed through again. A different digit clears the cell,
	/// sets the new one and merges the two history entries as in helpMe.
	/// </summary>
	public void btnClicked(int val){
		if (demo) {
			return;
		}
		if (selected == -1) {
			return;
		}

		int before = cases [selected].nenabled;

		
		if (hint) {
			cases [selected].edit (val, true, true);
		} else if (cases [selected].nenabled == 0) {
			cases [selected].edit (val, true, false);
		} else if (cases [selected].nenabled == 1 && cases [selected].val == val) {
			cases [selected].edit (val, true, false);
		} else {
			cases [selected].edit (0, true, false);
			cases [selected].edit (val, true, false);
			historique_ptr--;
			historique_val [historique_ptr - 1] = historique_val [historique_ptr] ^ historique_val [historique_ptr - 1];
		} 
		// The sound depends on whether the count of enabled values grew.
		if (cases [selected].nenabled > before) {
			uimanager.PlayBtnSound (KindOfSound.DigicodeBtn);
		} else {
			uimanager.PlayBtnSound (KindOfSound.UndoBtn);
		}
		if (cases [selected].nenabled == 1) {
			selectNumber (cases [selected].val);
		} else {
			selectNumber (-1);
		}

		updateHighLightButtons ();
	}
	/// <summary>
	/// Highlights every confirmed cell holding num, and -1 is used to clear the highlight.
	/// </summary>
	public void selectNumber(int num) {
		if (demo) {
			return;
		}
		for (int i = 0; i < cases.Length; ++i) {
			cases [i].highlightedSameNumber = cases [i].nenabled == 1 && cases [i].val == num;
		}
	}
	public void selectZone(int indice){
		if (demo) {
			return;
		}
		if (!b.empty.ok) {
			return;
		}
		if (!b.result.ok) {
			return;
		}

		for (int i = 0; i < cases.Length; ++i) {
			cases [i].highlightedSameZone = false;
		}
		// -1 only clears the zone highlight.
		if (indice == -1) {
			return;
		}

		foreach (Sudoku.Zone z in b.result.result.cases [indice].zones) {
			foreach (Sudoku.Case c in z.cases) {
				cases [c.index].highlightedSameZone = true;
			}
		}
	}

	
	/// <summary>
	/// Column is i % n and row is i / n, shifted by n/2 using integer division and by n, with 51
	/// units per cell. For n=9 and i=10: x=1-4=-3 and y=1-9=-8, giving (-153,-408).
	/// </summary>
	void placeCase(GameObject g, int i, int n){
		float x = i % b.sizesqrt;
		float y = i / b.sizesqrt;
		x -= n / 2;
		y -= n;
		g.transform.localPosition = new Vector3 (x * 51, y * 51, 0);
	}

	/// <summary>
	/// Applies the same offsets as placeCase plus half a cell to the left, and is sized w by h
	/// cells plus one unit. The "border" name is what lets newGame remove it.
	/// </summary>
	GameObject addSquare(float x, float y, int w, int h, int n) {
		x -= n/2;
		y -= n;
		GameObject s = Instantiate (borderPrefab) as GameObject;
		s.transform.parent = casesParent.transform;
		s.transform.localScale = new Vector3 (w * 51 +1, h * 51 +1, 1);
		s.transform.localPosition = new Vector3 (x * 51 - 51f/2, y * 51, 0);
		s.name = "border";
		return s;
	}
	/// <summary>
	/// Lays out n by n blocks of n cells on an n*n grid; for n=3 these are nine 3x3 frames at
	/// offsets 0, 3 and 6.
	/// </summary>
	void mkSquareBorders(int n){
		for (int x = 0; x < n; ++x) {
			for (int y = 0; y < n; ++y) {
				addSquare (x * n, y * n, n, n, n*n);
			}
		}
	}

	void checkUndo() {
		if (undoButton != null) {
			undoButton.SetActive (historique_ptr != 0);
			undoButtonDisabled.SetActive (historique_ptr == 0);
			uimanager.UpdateColors (undoButton.gameObject);
			uimanager.UpdateColors (undoButtonDisabled.gameObject);
		}
	}

	
	/// <summary>
	/// Pushes one entry with no bounds check on the 4096-slot arrays.
	/// </summary>
	public void add_historique(int indice, int val, bool forceHint){
		if (demo) {
			return;
		}
		historique_indice [historique_ptr] = indice;
		historique_hint [historique_ptr] = forceHint;
		historique_val [historique_ptr] = val;
		historique_ptr++;
		checkUndo ();
	}

	public  void OnUndo(){
		if (demo) {
			return;
		}
		if (historique_ptr > 0) {
			Constants.usedUndo.v++; 

			// The entry's cell is selected first, unless it is already selected.
			historique_ptr--;
			int indice = historique_indice [historique_ptr];
			if (selected != indice) {
				clickon (indice);
			}


			for (int i = 0; i < 9; ++i) {
				// Shift binds tighter than &, so each set bit i replays digit i+1; for example,
				// mask 0b10010 replays 2 and 5.
				if ((1 << i & historique_val [historique_ptr]) != 0 ) {
					cases [indice].edit(i+1, false, historique_hint[historique_ptr]);
				}
		    }

			cases[indice].tovalidate();
			checkUndo ();
			updateHighLightButtons ();
		}
	}

	/// <summary>
	/// Clears unlocked cells and all errors and empties the history. Calling clickon on the
	/// selected cell takes the deselect branch.
	/// </summary>
	public void resetGame() {
		Debug.Log ("Reset Game");
		foreach (CaseScript c in cases) {
			if (!c.locked) {
				c.edit (0, false, false);
			}
			c.inError = false;
		}
		historique_ptr = 0;
		checkUndo ();
		selectZone (-1);
		selectNumber (-1);
		if (selected != -1) {
			clickon (selected);
		}
	}


	void Start () {
		if (interface_ != null) {
			TweenPosition.Begin (interface_, 0.1f, Vector3.zero);
		}

		historique_ptr = 0;
		checkUndo ();

		spawner = BaseSpawner.instance;
		if (!demo) {
			historique_indice = new int[4096];
			historique_val = new int[4096];
			historique_hint = new bool[4096];
		}

		// Save slot key; goodJob deletes it along with its _empty and _filled variants.
		prefKey = "gameNum" + PlayerPrefs.GetInt ("numGame");
		if (chrono != null) {
			chrono.fromPref (prefKey);
			chrono.resume ();
		}

		// Must come before new Base, which reads gameMode and difficulty from Constants.
		Constants.LoadFromPrefs (prefKey);

		b = new Base ((GameMode)Constants.gameMode.v, (Difficulty)Constants.difficulty.v);
		Debug.Log ("START : " + prefKey + " " + Constants.difficulty.v);

		// The first run instantiates the cells. Later runs reset every cell before reloading any
		// of them.
		if (cases == null || cases.Length == 0) {
			cases = new CaseScript[b.size];
			for (int i = 0; i < b.size; ++i) {
				GameObject c = Instantiate (casePrefab) as GameObject;
				c.name = "case " + i;
				CaseScript cs = c.GetComponentInChildren<CaseScript> ();
				cases [i] = cs;
				cs.indice = i;
				if (prefKey != null) {
					cs.LoadFromPrefs (prefKey);
				}
				if (demo) {
					cs.LoadFromPrefs (null);
				}
				cs.si = this;
				c.transform.parent = casesParent.transform;
				c.transform.localScale = Vector3.one;
				if (demo) {
					Destroy (cs.gameObject.GetComponent<BoxCollider> ());
				}
				placeCase (c, i, b.sizesqrt);

			}
		} else {
			for (int j = 0; j < b.size; ++j) {
				CaseScript cs = cases [j];
				cs.indice = j;

				cs.reset ();
			}
			for (int k = 0; k < b.size; ++k) {
				CaseScript cs = cases [k];
				if (prefKey != null) {
					cs.LoadFromPrefs (prefKey);
					if (demo) {
						cs.LoadFromPrefs (null);
					}
				}
			}
		}
		
		
		
		// An existing key resumes the saved board through the b.step coroutine; otherwise the
		// spawner fills b.
		if ( PlayerPrefs.HasKey(prefKey)) {
			b.fromPref(prefKey);
			StartCoroutine (b.step);
			if (!demo) {
				Common.track ("Resume/" + b.mode + "/" + b.difficulty);
			}
		} else { 
			spawner.peuple (b);
			if (!demo) {
				Common.track ("NewGame/" + b.mode + "/" + b.difficulty);
			}
		}
		

		
		
		
		// Zones from index 27 on get a zone index per variant. For SudokuPercent, 1+(i-26)/2 gives
		// 1 for i=27, 2 for i=28 and i=29, and 3 for i=30. SquareSquare adds four extra 3x3 frames
		// at offsets 1 and 5.
		switch (Constants.gameMode.v) {
		case (int)GameMode.SquareSquare:
			mkSquareBorders (3);
			addSquare (1, 1, 3, 3, 9);
			addSquare (5, 1, 3, 3, 9);
			addSquare (1, 5, 3, 3, 9);
			addSquare (5, 5, 3, 3, 9);
			
			for (int i = 27; i < b.s.zones.Length; ++i) {
				foreach (Sudoku.Case c in b.s.zones[i].cases) {
					CaseScript x = cases [c.index];
					x.setZoneIndex (2);
				}
			}
			break;
		case (int)GameMode.SudokuPercent:
			mkSquareBorders (3);
			addSquare (5, 1, 3, 3, 9);
			addSquare (1, 5, 3, 3, 9);
			
			for (int i=27; i<b.s.zones.Length; ++i) {
				foreach( Sudoku.Case c in b.s.zones[i].cases) {
					CaseScript x = cases [c.index];
					x.setZoneIndex ( 1 + (i - 26) / 2);
				}
			}
			break;
		case (int)GameMode.XSudoku:
			mkSquareBorders (3);
			for (int i=27; i<b.s.zones.Length; ++i) {
				foreach( Sudoku.Case c in b.s.zones[i].cases) {
					CaseScript x = cases [c.index];
					x.setZoneIndex ( 1 );
				}
			}
			break;
		case (int)GameMode.Square9:
			mkSquareBorders (3);
			break;
		}
		// Clearing filled makes Update write the givens for this puzzle.
		filled = false;
		toValidate = true;
		updateHighLightButtons ();
	}
	
	public void updateHighLightButtons() {
		// Awake creates nine null slots, so each button is checked for null separately.
		if (boutons == null || boutons.Length == 0) {
			return;
		}
		for (int i = 0; i < 9; ++i) {
			if (boutons [i] != null) {
				boutons [i].UpdateHighLight ();
			}
		}
	}

	
	bool filled = false;
	int nframe;

	void Update () {
		if (b.empty!=null && b.empty.ok) {
			if (b.result != null && b.result.ok) {
				
				
				// Given digits are written only once per puzzle, after both generation results are
				// ready; the same pass saves the board and checks it again now that the givens are
				// in, and filled is cleared again in Start.
				if (!filled) {
					b.save (prefKey);
					for (int i=0; i<b.size; ++i) {
						if (b.empty.result[i] != 0) {
							cases[i].lbl.enabled=true;
							cases[i].lbl.text = "" + b.empty.result[i];
							cases[i].locked=true;
							cases[i].val = b.empty.result[i];
							cases[i].nenabled=1;
						}
					}
					filled = true;
					toValidate = true;
				}
			
				if (!demo) {
					if (toValidate) {
						validate ();
						toValidate = false;
						{
							bool same = true;
							for (int i = 0; i < b.size; ++i) {
								// Subtraction binds before shift, so val 4 gives 1<<3 = 8, which
								// must equal the solved cell's possibilites for every cell.
								if ((1 << cases [i].val - 1) != b.result.result.cases [i].possibilites) {
									same = false;
									break;
								}
							}
							if (same) {
								goodJob ();

								TweenPosition.Begin (interface_, 0.5f, Vector3.down * 400);
								
								// Up to three hints still count toward numSudoku, while
								// sudoku_ultimate needs no hints and no undos.
								if (Constants.usedHint.v <= 3) {
									Achiev.numSudoku [(int)b.difficulty].v++;
								}
								if (Constants.usedHint.v == 0 && Constants.usedUndo.v == 0) {
									Achiev.sudoku_ultimate [(int)b.difficulty].v++;
								}
								if (selected != -1) {
									clickon (selected);
								}
								foreach (CaseScript c in cases) {
									c.highlightedSameNumber = false;
								}
								
							}

						}
						
					}
					// nframe is never reset, so the grid width is fitted to the camera aspect only
					// on the first four ready frames. For aspect 1.5, 800*1.5/479 ≈ 2.505.
					nframe++;
					if (nframe < 5) {
						float width = 800 * NGUITools.FindCameraForLayer (gameObject.layer).aspect; 
						casesParent.transform.localScale = new Vector3 (width / 479.0f, casesParent.transform.localScale.y, 1);
					}
				}
			} else {
				// Validation still runs while generation is unfinished.
				if (toValidate) {
					validate ();
					toValidate = false;
				}
			}
			
		} else {
			if (toValidate) {
				validate ();
				toValidate = false;
			}
		}
		
	}

	/// <summary>
	/// Works in two passes. The first clears errors on confirmed non-hint cells and marks every
	/// candidate valid on the others. The second counts confirmed digits per zone: a confirmed cell
	/// is flagged if its digit appears twice in any zone, accumulated across zones by |=, and an
	/// enabled candidate already confirmed in the zone is marked invalid.
	/// </summary>
	public void validate() {
		foreach (Sudoku.Zone z in b.s.zones) {
			foreach (Sudoku.Case c in z.cases) {
				CaseScript x = cases [c.index];
			
			
				if (x.nenabled == 1 && !x.forceHint) {
					x.inError = false;
				} else {
					for (int i=1; i<=9; i++) {
						x.setValide (i, true);
					}
			
				}
			}
		}
		foreach (Sudoku.Zone z in b.s.zones) {
			int[] count = new int[9];
			foreach (Sudoku.Case c in z.cases) {
				CaseScript x = cases [c.index];
				if (x.nenabled == 1 && !x.forceHint) {
					count [x.val - 1] ++;
				}
			}
			foreach (Sudoku.Case c in z.cases) {
				CaseScript x = cases [c.index];
				if (x.nenabled == 1 && !x.forceHint) {
					x.inError |= count [x.val - 1] > 1;
				} else { 
					for (int v = 0; v < 9; ++v) {
						if (x.propositions [v].enabled && count[v] >= 1 && x.isValide(v + 1)) {
							x.setValide (v + 1, false);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// v fits cell i when no other confirmed non-hint cell sharing one of its zones holds v.
	/// </summary>
	bool is_valide(int i, int v){
		foreach(Sudoku.Zone z in b.s.cases[i].zones) {
			foreach(Sudoku.Case c in z.cases) {
				if (c.index != i && cases [c.index].nenabled == 1 && !cases [c.index].forceHint && cases [c.index].val == v) {
					return false;
				}
			}
		}
		return true;
	}
	void goodJob() {
		uimanager.PlayGoodJobSound ();

		// Deleting the save keys and advancing the counter makes the next Start generate a new
		// puzzle.
		PlayerPrefs.DeleteKey (prefKey);
		PlayerPrefs.DeleteKey (prefKey + "_empty");
		PlayerPrefs.DeleteKey (prefKey + "_filled");
		nextGame ();
		uimanager.setGoodJob ();
	}
}
