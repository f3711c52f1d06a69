/*
 * Colour swatch buttons sharing the "color" preference. The swatch whose id matches the stored
 * value clicks itself silently at Start. A click unpresses the previous swatch, presses this one
 * and stores its id.
 */
using UnityEngine;

public class SelectColor : Btn
{
    public int id;
    static SelectColor selected;
    public Color color;
    DelayedPref preference;
    public override void Start()
    {
        freetime = true;
        color = GetComponent<UISprite>().color;
        base.Start();
        nosprite();
        preference = Common.GetPref("color");
        if (preference.v == id)
        {
            silent(true);
            OnClick();
            silent(false);
        }
    }

    public override void OnClick()
    {
        Common.track("/Select/color_" + Common.ColorToString(color));
        base.OnClick();
        if (selected != null)
            selected.OnPress(false);
        OnPress(true);
        selected = this;
        preference.v = id;
    }
}
