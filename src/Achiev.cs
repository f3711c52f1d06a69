/*
 * Turns stored progress counters into achievement and leaderboard reports for a platform plugin.
 * Start creates the DelayedPref counters in static arrays and wraps each one in Achievement
 * objects that subscribe to its OnChange. It also hooks the three solve counters to leaderboard
 * score submission. Each change reports either a one-step unlock or the increment since the last
 * seen value. Nothing is sent while PluginScript.Instance is null, but the stored previous value
 * still moves forward.
 */
using UnityEngine;

public class Achiev : MonoBehaviour {
	
	public class Achievement {
		public string name;
		public DelayedPref p;

		public int max_value;
		public int previous_percent;
		public int previous_value;
		
		public Achievement(string n, int m, DelayedPref p) {
			name = n;
			max_value = m;
			
			this.p = p;
			// Update runs on every later change of p, and several achievements can share one
			// counter; for example, the 1, 10 and 100 solve achievements all listen to
			// numSudoku[0].
			this.p.OnChange += Update;
			
			// Starting from the current stored value means the first delta counts only progress
			// made after startup, not the saved total.
			this.previous_value = p.v;
		}
		
		void Update(int exv, int value) {
			// This is integer percent, so value 7 with max_value 10 gives 70; a max_value of zero
			// would throw here.
			int new_percent = 100 * value / max_value;
			
			if (PluginScript.Instance != null) {
				int delta = value - this.previous_value;
				
				// A one-step achievement is submitted whenever the value is nonzero, even when the
				// delta is zero. Other achievements report only the change, so previous 4 and
				// value 6 sends 2.
				if (max_value == 1 && value != 0) { 
                       		PluginScript.Instance.submitAchievement(name);
            	} else if (delta != 0) {
						Debug.Log ("ANDROID Achievement " + name + " is " + value + " with delta = " + delta);
                       		PluginScript.Instance.submitAchievementIncrement(name, delta);
            	}
			}
			
			this.previous_percent = new_percent;
			this.previous_value = value;	
		}

	}
	
	
	public Achievement[] achievements;
	public static DelayedPref[] numSudoku;
	public static DelayedPref[] sudoku_ultimate;
	public static DelayedPref facebook;
	public static DelayedPref share;

	[leaderboard]
	public string leaderboardEasy;
	[leaderboard]
	public string leaderboardMedium;
	[leaderboard]
	public string leaderboardHard;
	void Start () {
		//OPTIONS PREF
		numSudoku = new DelayedPref[(int)Difficulty.Length];
		// Indices 0 to 2 stand for easy, medium and hard, the same order used by sudoku_ultimate
		// and the leaderboard handlers below.
		numSudoku[0] = Common.GetPref("num sudoku easy");
		numSudoku[1] = Common.GetPref("num sudoku medium");
		numSudoku[2] = Common.GetPref("num sudoku hard");
		
		sudoku_ultimate = new DelayedPref[(int)Difficulty.Length];
		sudoku_ultimate[0] = Common.GetPref("sudoku_ultimate easy");
		sudoku_ultimate[1] = Common.GetPref("sudoku_ultimate medium");
		sudoku_ultimate[2] = Common.GetPref("sudoku_ultimate hard");
		
		facebook = Common.GetPref("facebook");
		share = Common.GetPref("Share");
		
		achievements = new Achievement[] {
			new Achievement(Common.package_name + ".Facebook", 1, facebook),
			new Achievement(Common.package_name + ".Share", 1, share),
			
			//SOLVE 1 PUZZLE and 10 and 100
			new Achievement(Common.package_name + ".solve1SudokusEasy", 1, numSudoku[0]),
			new Achievement(Common.package_name + ".solve1SudokusMedium", 1, numSudoku[1]),
			new Achievement(Common.package_name + ".solve1SudokusHard", 1, numSudoku[2]),
			new Achievement(Common.package_name + ".solve10SudokusEasy", 10, numSudoku[0]),
			new Achievement(Common.package_name + ".solve10SudokusMedium", 10, numSudoku[1]),
			new Achievement(Common.package_name + ".solve10SudokusHard", 10, numSudoku[2]),
			new Achievement(Common.package_name + ".solve100SudokusEasy", 100, numSudoku[0]),
			new Achievement(Common.package_name + ".solve100SudokusMedium", 100, numSudoku[1]),
			new Achievement(Common.package_name + ".solve100SudokusHard", 100, numSudoku[2]),
			
			new Achievement(Common.package_name + ".sudoku_ultimateEasy", 1, sudoku_ultimate[0]),
			new Achievement(Common.package_name + ".sudoku_ultimateMedium", 1, sudoku_ultimate[1]),
			new Achievement(Common.package_name + ".sudoku_ultimateHard", 1, sudoku_ultimate[2]),
		};
		
		// The counter's full value, not a delta, is sent as the score to that difficulty's
		// leaderboard. This handler runs alongside the Achievement handlers on the same counter.
		numSudoku[0].OnChange += delegate(int old, int score) {
			if (PluginScript.Instance != null) PluginScript.Instance.submitScore(leaderboardEasy, score);
		};
		
		numSudoku[1].OnChange += delegate(int old, int score) {
			if (PluginScript.Instance != null) PluginScript.Instance.submitScore(leaderboardMedium, score);
		};
		
		numSudoku[2].OnChange += delegate(int old, int score) {
			if (PluginScript.Instance != null) PluginScript.Instance.submitScore(leaderboardHard, score);
		};
	}
	
}
