/*
 * A number-pad button for digit val (val 0 has no digit sprite). On start it registers itself in
 * si.boutons, and UpdateHighLight restyles its label and sprite from the selected cell's
 * propositions.
 */
using UnityEngine;

public class buttonScript : MonoBehaviour {
	public UISprite bg;
    public UILabel lbl;
	public SudokuInterface si;
	public int val;
	public bool selected = false;
    Vector3 pos;
    public UIFont boldFont;
    public UIFont normalFont;

	// Use this for initialization
	void Start () {
        if (si == null) return;
        lbl = transform.parent.GetComponentInChildren<UILabel>();
        // Uses slot val-1, so buttons 1 to 9 fill indices 0 to 8; a depth of 100+val keeps their
        // sprites ordered.
        if (val != 0) {
            si.boutons [val - 1] = this;
            
            bg.spriteName = val+"_normal";
            bg.depth = 100 + val;
        }
        pos = lbl.transform.localPosition;
	}

    bool expressed = false;

	void OnClick () {
        si.btnClicked(val);
	}

    public void UpdateHighLight()
    {
        if (lbl == null || bg == null || si == null) return;
		// mark is true only when a cell is selected and its proposition for this digit is enabled;
		// it is always false for val 0.
		bool mark = val != 0 && si.selected != -1 && si.cases[si.selected].propositions[val-1].enabled;
		if (si.selected == -1) {
			selected = false;
		}
        // When the button is unselected and MarkAvailable is on, the label is dark red. Otherwise
        // it is white if marked and black if not.
        lbl.color = selected || !Constants.MarkAvailable? 
            (mark? new Color (1f, 1f, 1f, 1f) : new Color (0f, 0f, 0f, 1f)) : new Color (159.0f/255, 0, 0, 1);
        bg.spriteName = mark? val+"_selected" : selected || !Constants.MarkAvailable ? val+"_normal" : val+"_normal";
        // expressed keeps the previous mark, so the 5-unit drop and the font swap happen only when
        // mark changes.
        if (expressed != mark) {
			lbl.transform.localPosition = mark? pos + new Vector3(0, -5, 0) : pos;
        }
        if (expressed != mark) lbl.font = mark? boldFont : normalFont;
        expressed = mark;
    }
}
