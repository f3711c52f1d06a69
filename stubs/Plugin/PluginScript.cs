// Stand-in for the maker's Android plugin (ads, rating, sharing, other games, tracking, game
// services): nothing is shown, sent or bought; each call logs one line with its arguments.
using System;

public class PluginScript
{
	public static readonly PluginScript Instance = new PluginScript();

	internal static void Log(string call) { Console.WriteLine("plugin: " + call); }

	public void submitAchievement(string id) { Log("submitAchievement " + id); }
	public void submitAchievementIncrement(string id, int steps) { Log("submitAchievementIncrement " + id + " " + steps); }
	public void submitScore(string leaderboard, int score) { Log("submitScore " + leaderboard + " " + score); }
	public void showAsk4Rate() { Log("showAsk4Rate"); }
	public void track(string url) { Log("track " + url); }
	public void showOtherGames() { Log("showOtherGames"); }
	public void showMoreGames() { Log("showMoreGames"); }
	public void showPromo() { Log("showPromo"); }
	public void showNews() { Log("showNews"); }
	public void showFacebook(string page) { Log("showFacebook " + page); }
	public void share(string text, string title, string subject, string url) { Log("share " + text + " | " + title + " | " + subject + " | " + url); }
	public void showPub(int type, int position, int size) { Log("showPub " + type + " " + position + " " + size); }
	public void hidePub(int type) { Log("hidePub " + type); }
}

public class AppOfTheDayU5
{
	public static readonly AppOfTheDayU5 Instance = new AppOfTheDayU5();
	public void Clicked() { PluginScript.Log("appOfTheDay clicked"); }
}

public static class Utils
{
	public static bool isTablet = false;
}

/// <summary>Marks a field that holds a leaderboard id.</summary>
[AttributeUsage(AttributeTargets.Field)]
public class leaderboardAttribute : Attribute { }

namespace AndroidPlugin
{
	/// <summary>Sign-in lasts from signIn to signOut; nothing is really signed in.</summary>
	public static class GameServices
	{
		static bool signedIn;
		public static bool isSignedIn() { return signedIn; }
		public static void signIn() { signedIn = true; PluginScript.Log("signIn"); }
		public static void signOut() { signedIn = false; PluginScript.Log("signOut"); }

		public static class Achievements
		{
			public static void show() { PluginScript.Log("achievements show"); }
		}

		public static class Leaderboards
		{
			public static void showAll() { PluginScript.Log("leaderboards showAll"); }
		}
	}

	/// <summary>The Google Play build, not Amazon's.</summary>
	public static class Core
	{
		public static bool IsAmazon() { return false; }
	}
}
