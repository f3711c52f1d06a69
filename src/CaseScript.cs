/*
 * Drives one Sudoku cell's state and look. A big label shows a final value, nine small labels show
 * candidates, and sprites show the highlight, selection, zone and lock state. edit is the main
 * mutation: it records history in si, clears or toggles candidates, and promotes a lone candidate
 * to the value unless forceHint is set. Every change is written as a bitmask into a shared
 * DelayedPref through savePref, and LoadFromPrefs reads it back. Start allocates
 * propositionsValide, so setValide and isValide need it to have run.
 */
using UnityEngine;

public class CaseScript : MonoBehaviour {
	private bool highlightedSameNumber_ = false;
	private bool highlightedSelected_ = false;
	private bool highlightedSameZone_ = false;
	private bool forceHint_ = false;
	private bool locked_ = false;
	private bool inError_ = false;

    /// <summary>
    /// Number of enabled candidate labels; edit and LoadFromPrefs keep it in step with
    /// propositions[k].enabled.
    /// </summary>
    public int nenabled = 0;

	/// <summary>
	/// Indexed by value minus one. edit and the history mask assume nine entries.
	/// </summary>
	public UILabel[] propositions;

	private bool[] propositionsValide;

	public int indice; //dans la grille
	public SudokuInterface si;

	public UILabel lbl;
	public UISprite bordersprite;
	public UISprite bgsprite;
	public UISprite smallbgsprite;
    /// <summary>
    /// reset sets 0 and a displayed single value is 1-9. edit leaves -1 after clearing, and while
    /// several candidates or a forced lone hint are shown.
    /// </summary>
    public int val = 0; //change cet attribut directement que si subis une modif de l'utilisateur ou du jeu

	Vector3 scale = new Vector3(52, 52, 1);
	/// <summary>
	/// Last mask written to pref. -1 forces the next savePref to write.
	/// </summary>
	int lastBool = -1;
    DelayedPref pref;

	float dragDelta = 0f;

	bool zoned = false;

	/// <summary>
	/// Zone background colours picked by setZoneIndex, so zone indices must be 0 to 4.
	/// </summary>
	static Color[] colors = new Color[] {
					new Color(0.6f, 0.65f,0.7f,1f),
					new Color(0.4f, 0.7f, 1f, 1f),
					new Color(1f, 0.7f, 0.4f, 1f),
					new Color(0.4f, 1f, 0.7f, 1f),
					new Color(1f, 0.4f, 0.7f, 1f),
				};

	#region proprietes Get/Set, comportements
	public bool highlightedSameNumber {
		get {
			return highlightedSameNumber_;
		}
		set {
			highlightedSameNumber_ = value;
			UpdateHighLight();
		}
	}
	public bool highlightedSelected {
		get {
			return highlightedSelected_;
		}
		set {
			highlightedSelected_ = value;
			UpdateHighLight();
		}
	}
	public bool highlightedSameZone {
		get {
			return highlightedSameZone_;
		}
		set {
			highlightedSameZone_ = value;
			UpdateHighLight();
		}
	}
	public bool forceHint {
		get {
			return forceHint_;
		}
		set {
			forceHint_ = value;
		}
	}
	public bool locked {
		get {
			return locked_;
		}
		set {
			locked_ = value;
			UpdateHighLight();
			lbl.font = value ? si.boldFont : si.normalFont;
		}
	}
	public bool inError {
		get {
			return inError_;
		}
		set {
			// The flag is stored either way; red appears only while Constants.MarkErrors is on.
			lbl.color = (value && Constants.MarkErrors) ? Color.red : Color.black;
			inError_ = value;
		}
	}
	#endregion

    public void resetHelpers() {
        UpdateHighLight();
    }

	public void setValide(int v, bool b) {
		// v is 1-based, so 1 maps to propositions[0].
		propositions[v-1].color = b ? Color.black : (Constants.MarkErrors ? Color.red : Color.black);
	    propositionsValide[v-1] = b;
	}

	public bool isValide(int v) {
	    return propositionsValide[v-1];
	}

	public void startAnim() {
		// The label starts 480 times larger and invisible, then bounces to scale over one second.
		// si.demo blocks OnClick until the fade finishes.
		lbl.transform.localScale = 16 * 30 * Vector3.one;
		lbl.alpha = 0;
		TweenScale tscale = TweenScale.Begin(lbl.gameObject, 1f, scale);
		tscale.method = UITweener.Method.BounceIn;
		UITweener tween = TweenAlpha.Begin(lbl.gameObject, 1f, 1f);
		tween.method = UITweener.Method.EaseInOut;
		si.demo = true;
		tween.onFinished = delegate(UITweener tw) {
			si.demo = false;
		};
	}

	public void reset() {
		highlightedSameZone = false;
		highlightedSelected = false;
		highlightedSameNumber = false;
        // The reference is released before being dropped, so the shared DelayedPref's count stays
        // balanced.
        if (pref != null) {
            pref.release();
        }
        pref = null;
		nenabled = 0;
		foreach (UILabel proposition in propositions) {
			proposition.color = Color.black;
			proposition.alpha = 1;
			proposition.enabled = false;
		}
		locked = false;
		setZoneIndex(-1);
		lbl.color = Color.black;
		val = 0;
		lbl.enabled = false;
	}
	/// <summary>
	/// Copies the displayed value, candidates and lock. forceHint, highlights and zone are not
	/// copied. The locked setter also swaps the font.
	/// </summary>
	public void cpy(CaseScript c) {
		val = c.val;
		lbl.text = c.lbl.text;
		lbl.enabled = c.lbl.enabled;
		for (int i = 0; i < propositions.Length; ++i) {
			propositions[i].enabled = c.propositions[i].enabled;
			propositions[i].alpha = c.propositions[i].alpha;
		}
		nenabled = c.nenabled;
		locked = c.locked;
		resetBorderAlpha();
		UpdateHighLight();
	}

    public void LoadFromPrefs(string pref) {
        // A null key detaches the cell, and savePref then writes nothing.
        if (pref == null) {
            if (this.pref != null) {
                this.pref.release();
                this.pref = null;
            }
            return;
        }
		if (this.pref != null) this.pref.release();
        // The key combines the prefix with the cell index, so each cell owns one entry. GetPref
        // returns a shared, counted object.
        this.pref = Common.GetPref(pref + "_case_bools" + indice);
		lastBool = -1;

		// Mask layout is bit 0 selected, bit 1 forceHint, and bits 2 to 10 candidates 1 to 9. For
		// example, 0x20 has only bit 5 set, so k is 3 and the cell holds value 4.
		int bools = this.pref.v;
		nenabled = 0;
		forceHint_ = (bools & 0x2) != 0;
		for (int k = 0; k < propositions.Length; ++k) {
			bool enabled = (bools & (1 << (2 + k))) != 0;
			propositions[k].enabled = enabled;
			if (enabled) ++nenabled;
		}
		// A lone candidate stays visible as a hint when forced. Otherwise it becomes the big label
		// and the small labels are hidden through alpha.
		if (nenabled == 1) {
			if (forceHint_) {
				for (int k = 0; k < propositions.Length; ++k) {
					propositions[k].alpha = 1;
				}
			} else {
				for (int k = 0; k < propositions.Length; ++k) {
					if (propositions[k].enabled) {
						propositions[k].alpha = 0;
						val = k +1;
						lbl.text = "" + (k+1);
						lbl.enabled = true;
					} else {
						propositions[k].alpha = 1;
					}
				}
			}
		}
    }

	void savePref() {
        if (pref == null) return;
		// For example, a selected cell without forceHint holding candidates 1 and 9 gives 1 | 1<<2
		// | 1<<10 = 1029.
		int bools = (highlightedSelected ? 0x1 : 0x0) | (forceHint_ ? 0x1 : 0x0) << 1;
		for (int k = 0; k < propositions.Length; ++k) {
			if (propositions[k].enabled) {
				bools |= 1 << (2 + k);
			}
		}
		// Writing only on change avoids needless saves, because the v setter schedules a
		// PlayerPrefs flush.
		if (lastBool != bools) { 
			lastBool = bools;
			pref.v = bools;
		}
	}

	void Start () {
		lbl.transform.localPosition = new Vector3 (lbl.transform.localPosition.x, lbl.transform.localPosition.y, 0);

		propositionsValide = new bool[9];

		// Draw order from back to front is bgsprite, smallbgsprite and bordersprite, with the
		// labels far above them all.
		smallbgsprite.depth = bgsprite.depth+1;
		bordersprite.depth = smallbgsprite.depth+1;
		lbl.depth = bgsprite.depth + 1000;

		resetBorderAlpha();

		foreach (UILabel proposition in propositions) {
			proposition.depth = bgsprite.depth + 1000;
		}

        lbl.transform.localScale = scale;
		bordersprite.transform.localScale = bgsprite.transform.localScale = scale;

		UpdateHighLight();
	}

	void OnClick() {
		if (si.demo) return;
		si.clickon(indice);
	}

	void OnPress(bool pressed) {
		dragDelta = 0f;
	}

	/// <summary>
	/// Rubbing the selected, non-empty cell for more than 100 units since the press erases it with
	/// history. After that nenabled is 0, so further dragging does nothing.
	/// </summary>
	void OnDrag(Vector2 d) {
		if (highlightedSelected && nenabled != 0) {
			dragDelta += d.magnitude;
			if (dragDelta > 100f) {
				Common.track("GommageDuDoigt");
				edit(0, true, forceHint_);
                si.updateHighLightButtons();
                UIManager.instance.PlayBtnSound(KindOfSound.UndoBtn);
			}
		}
	}

	#region zones
	public void setZoneIndex(int i) {
		// -1 removes the zone, restoring the white background and the faint border.
		if (i == -1) {
			zoned = false;
			bgsprite.color = Color.white;
			resetBorderAlpha();
		} else {
			zoned = true;
			bgsprite.color = colors[i];
			bordersprite.alpha = 0f;
		}

	}
	
	void resetBorderAlpha() {
		bordersprite.alpha = zoned ? 0 : 0.4f;
	}
	
	void UpdateHighLight() {
		// Precedence is selected, same number, same zone, locked, then transparent. Zoned cells
		// get half alpha so the zone colour shows through.
		float nalpha = (zoned ? 0.5f : 1f);
		smallbgsprite.color = highlightedSelected ? new Color(0.6f, 0.85f, 1f, nalpha) :
			(highlightedSameNumber ? new Color(1f, 0.75f ,0.5f, nalpha) :
			 	(highlightedSameZone ? new Color(1f, 0.95f, 0.7f, nalpha) : 
			 		(locked ? new Color(0.9f,0.9f,0.9f, nalpha) : new Color(1f, 1f, 1f, 0f))));
	}

	public void unselect() {
		highlightedSelected = false;
		resetBorderAlpha();
		// Undoes the +100 depth from select_, so the two calls must alternate or the depths drift.
		bgsprite.depth -= 100;
		smallbgsprite.depth -= 100;
		bordersprite.depth -= 100;
	}

	public void select_() {
		highlightedSelected = true;
		bordersprite.alpha = 1f;
		bgsprite.depth += 100;
		smallbgsprite.depth += 100;
		bordersprite.depth += 100;
	}
	#endregion
	public void tovalidate(){
		si.toValidate = true;
	}
	/// <summary>
	/// val 0 clears every candidate and 1 to 9 toggles that candidate. Nothing happens on a locked
	/// cell or when clearing an already empty one.
	/// </summary>
	public void edit(int val, bool historique, bool newForceHint)
	{
		if (val == 0 && nenabled == 0)
			return;
		if (locked)
			return;
		bool oldForceHint = forceHint_;
		forceHint = newForceHint;
		if (historique) {
			tovalidate();
		}
		if (historique)
		{ // on est dans le changement de case de l'utilisateur c'est un changement réel
			// History gets the bits of what is changing. Erasing candidates 2 and 5 records
			// (1<<1)|(1<<4) = 18, and toggling 7 records 1<<6 = 64, together with the previous
			// forceHint.
			int curValue = 0;
			if (val == 0)
			{
				for (int i = 0; i < 9; ++i)
				{
					if (propositions[i].enabled)
						curValue |= 1 << i;
				}
			}
			else
			{
				curValue = 1 << (val-1);
			}
			si.add_historique(indice, curValue, oldForceHint);
		}

		// On change finalement ce que contient réellement la case
		this.val = -1; // le temps du calcul la case ne contient rien
		
		// On change l'état de la case en fonction de val
		if (val == 0)
		{
			if (lbl.enabled)
				lbl.enabled = false;
			this.nenabled = 0; 
			foreach (UILabel proposition in this.propositions)
			{
				if (proposition.enabled)
					proposition.enabled = false;
			}
			this.savePref();
			return;
		}
		if (this.propositions[val-1].enabled) // si le label était affiché on l'enleve sinon on l'affiche
		{
			this.propositions[val-1].enabled = false;
			nenabled--;
		}
		else
		{
			this.propositions[val-1].enabled = true;
			this.nenabled++;
		}
		if (nenabled == 1 && !this.forceHint) // case finale sans force hint donc on remplace par le résultat
		{
			if (!this.lbl.enabled)
				this.lbl.enabled = true;
			for (int i = 0; i < 9; ++i)
			{
				UILabel proposition = this.propositions[i];
				// Alpha 0 hides the small labels but keeps them enabled, so nenabled and the saved
				// mask still hold the candidate.
				proposition.alpha = 0;
				if (proposition.enabled)
				{
					this.lbl.text = proposition.text;
					this.val = i+1;
				}
			}
		}
		else // sinon on affiche les propositions restantes par dessus le label lui-mem cantsonné à null
		{
			if (this.lbl.enabled)
				this.lbl.enabled = false;
			foreach (UILabel proposition in this.propositions)
			{
				if (proposition.alpha != 1)
					proposition.alpha = 1;
			}
		}
		this.savePref();
		// Fini l'interieur de la case a correctement modifié son état
	}
}
