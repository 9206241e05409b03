/*
 * Plain data records for the game, each inheriting Id. Fields typed object or List<object> hold
 * unresolved values; AnalyticsManager turns Country and Accounts into records with As<T>.
 */
using System.Collections.Generic;

namespace GameData.LionRush
{
	public class AmountCondition : GameDataObject
	{
		public string Name;
		public int Value;
	}

	/// <summary>
	/// TrackingId is handed to DrarevioAnalytics.AddAccount, which ignores null or empty values.
	/// </summary>
	public class AnalyticsAccount : GameDataObject
	{
		public string Name;
		public string TrackingId;
	}

	public class DailySpinCondition : GameDataObject
	{
		public int Price;
		public int SpinAmount;
		public int Interval;
	}

	public class DeathMethod : GameDataObject
	{
		public string Name;
		public int Value;
	}

	public class IntellectualProperty : GameDataObject
	{
		public string Name;
		public string MMOG;
		public string Animation;
	}

	public class Language : GameDataObject
	{
		public string Name;
		public bool IsRightToLeft;
		public string PortalCode;
		public string GoogleCode;
		public bool Active;
	}

	public class LionRushAction : GameDataObject
	{
		public string Name;
		public int Value;
	}

	public class LionRushGameRule : GameDataObject
	{
		public List<string> LoadingMessages;
		public string DefaultLoadingMessage;
	}

	public class LionRushObjective : GameDataObject
	{
		public object Action;
		public object AmountIs;
		public int Amount;
		public object UsingPowerUp;
		public object NotUsingPowerUp;
		public bool InSingleRun;
		public object Theme;
		public object DeathBy;
	}

	/// <summary>
	/// TrackQuestCompleted loads a quest by its Id and reports its formatted text as the event
	/// label.
	/// </summary>
	public class LionRushQuest : GameDataObject
	{
		public string Name;
		public string Description;
		public string Badge;
		public int CoinReward;
		public List<object> Objectives;
		public int Order;
		public bool Active;
	}

	public class PortalCountry : GameDataObject
	{
		public string Name;
		/// <summary>
		/// Compared with exact, case-sensitive equality against the device's country code in
		/// AnalyticsManager.
		/// </summary>
		public string CountryCode;
		public string PortalEndpoint;
		public string MobileLogin;
		public object IntellectualProperty;
	}

	public class PortalCountryAnalyticsAccount : GameDataObject
	{
		/// <summary>
		/// Country resolves to a PortalCountry and each Accounts item to an AnalyticsAccount; items
		/// that resolve to null are skipped.
		/// </summary>
		public object Country;
		public List<object> Accounts;
	}

	public class PowerUp : GameDataObject
	{
		public string Name;
		public int Value;
	}

	public class Theme : GameDataObject
	{
		public string Name;
		public string Asset;
	}
}
