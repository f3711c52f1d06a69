/*
 * Radio-style difficulty button: on Start the instance matching the stored choice clicks itself,
 * and every click unpresses the previous selection and saves the choice.
 */
using UnityEngine;

public class SelectDifficulty : Btn
{
    public Difficulty d;

    /// <summary>
    /// Shared by all instances, so only one button stays pressed.
    /// </summary>
    private static SelectDifficulty selected;
    
    private int id;

    public static DelayedPref pref;

    public static int defaultValue()
    {
        if (pref == null)
            pref = Common.GetPref("difficulty");
        return (pref.v);
    }

    public override void Start()
    {
        freetime = true;
        if (pref == null)
            pref = Common.GetPref("difficulty");
        id = (int) d;
        base.Start();
        if (pref.v == id)
        {
            silent(true);
            OnClick();
            silent(false);
        }
    }

    public override void OnClick()
    {
        Common.track("/Select/difficulty_"+d);
        base.OnClick();
        Constants.difficulty.v = (int) d;
        Debug.Log("difficulty Selected "+d+" / "+Constants.difficulty.v);
        if (selected != null)
            selected.OnPress(false);
        OnPress(true);
        selected = this;
        pref.v = id;
    }
}
