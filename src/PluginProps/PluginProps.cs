/*
 * Enums for ad placement and format, calendar units and in-app purchase outcomes.
 */
namespace PluginProps {
	
	/// <summary>
	/// Each AdPos value is a distinct power of two, so they combine as bit flags.
	/// </summary>
	public enum AdPos {
		LEFT = 1,
		TOP = 2,
		RIGHT = 4,
		BOTTOM = 8,
		CENTER_VERTICAL = 16,
		CENTER_HORIZONTAL = 32,
		CENTER = 64
	}
	
	public enum AdType {
		BANNER = 1,
		SQUARE = 2,
		LEADERBOARD = 3,
		LARGEBANNER = 4,
		SMARTBANNER = 5
	}
	
	//combination of AdPos values
	public enum AdUserPos {
		/// <summary>
		/// Each value is an OR of AdPos flags, e.g. TOP 34 = TOP 2 + CENTER_HORIZONTAL 32, CENTER
		/// 48 = 16 + 32.
		/// </summary>
		TOPLEFT = 3,
		TOP = 34,
		TOPRIGHT = 6,
		LEFT = 17,
		CENTER = 48,
		RIGHT = 20,
		BOTTOMLEFT = 9,
		BOTTOM = 40,
		BOTTOMRIGHT = 12
	}
	
	public enum AdUserType {
		BANNER = 1,
		SQUARE = 2
	}
	
	public enum CalendarUnit {
		Year = 4,
		Month = 8,
		Day = 16,
		Hour = 32,
		Minute = 64,
		Second = 128,
		Week = 256
	}
	
	public enum InAppType {
		InAppNoPayment,
		InAppNoWantToBuy,
		InAppWantToBuy,
		InAppFailed,
		InAppRestored,
		InAppRestoredFailed,
		InAppBuyed,
		InAppRefound
	}
}
