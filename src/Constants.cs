/*
 * Holds the per-save game preferences that are reloaded for each prefKey; LoadFromPrefs must run
 * before SelectDifficulty.OnClick, which writes Constants.difficulty and would fail on null.
 */
using UnityEngine;

public class Constants {
    public static DelayedPref defaultGameMode;
    public static DelayedPref usedHint;
    public static DelayedPref usedUndo;
    public static DelayedPref gameMode;
    public static DelayedPref difficulty;

    public static bool MarkErrors;
    public static bool MarkAvailable;
    
    public static void LoadFromPrefs(string prefKey)
    {
        // Set only on the first call, so later prefKeys reuse the first key's default game mode.
        if (defaultGameMode == null)
            defaultGameMode = Common.GetPref(prefKey + "GameMode");    
        // Earlier prefs are released before being replaced with those of the new key.
        if (usedHint != null) usedHint.release();
        if (usedUndo != null) usedUndo.release();
        if (gameMode != null) gameMode.release();
        if (difficulty != null) difficulty.release();
        usedHint = Common.GetPref(prefKey + "_usedHint");
        usedUndo = Common.GetPref (prefKey + "_usedUndo");
        gameMode = Common.GetPref(prefKey + "_GameMode", defaultGameMode.v);
        // Falls back to the global "difficulty" pref when this key has none.
        difficulty = Common.GetPref(prefKey + "_Difficulty", SelectDifficulty.defaultValue());
    }
}
