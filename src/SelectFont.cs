/*
 * Radio-style font button: a click points two NGUI fonts at this button's replacements and stores
 * its id, which Start uses to reapply the saved choice.
 */
using UnityEngine;

public class SelectFont : Btn {

    public UIFont toreplace1;
    public UIFont font1;
    public UIFont toreplace2;
    public UIFont font2;
    
    private static SelectFont selected;
    
    public int id;

    private DelayedPref preference;

    public override void Start()
    {
        freetime = true;
        base.Start();
        // The preference is read after base.Start, and the matching id re-clicks itself.
        preference = Common.GetPref("font");
        if (preference.v == id)
        {
            silent(true);
            OnClick();
            silent(false);
        }
    }

    public override void OnClick()
    {
        Common.track("/Select/Font_"+id);
        base.OnClick();
        // NGUI draws everything that uses toreplace1 with font1 instead.
        toreplace1.replacement = font1;
        toreplace2.replacement = font2;
        if (selected != null)
            selected.OnPress(false);
        OnPress(true);
        selected = this;
        preference.v = id;
    }
}
