/*
 * Files one loaded record into the typed store for its type. Given a runtime Type and an object,
 * it picks the matching branch, casts the object and appends it both to GameDataManager<T>.List
 * and to GameDataManager<T>.Dictionary under its Id. Each branch names its type explicitly, so
 * every closed GameDataManager<T> used here appears in code. A Type with no branch, GameDataObject
 * included, is ignored without error.
 */
using System;
using GameData;
using GameData.LionRush;
using Drarevio.Library;
using Drarevio.Library.Data;

namespace Drarevio.Library.Data
{
	/// <summary>
	/// Holds no state; each Store call touches only the static stores of the matched type.
	/// </summary>
	public class AOTCompilerHint : IAOTCompilerHint
	{
		#region IAOTCompilerHint methods
		/// <summary>
		/// Implemented explicitly, so it is reachable only through an IAOTCompilerHint reference.
		/// Matching uses exact Type equality, so a subclass of a listed type matches no branch, and
		/// an object that is not of the named type becomes null through the as cast.
		/// </summary>
		void IAOTCompilerHint.Store(Type dataType, object objectToStore)
		{
			if (dataType == typeof(AmountCondition))
			{
				var data = objectToStore as AmountCondition;
				GameDataManager<AmountCondition>.List.Add(data);
				// A null record throws on reading its Id, after the list already holds the null.
				// Dictionary.Add throws on a duplicate id, leaving the record in the list but not
				// in the dictionary, so the two can disagree.
				GameDataManager<AmountCondition>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(AnalyticsAccount))
			{
				var data = objectToStore as AnalyticsAccount;
				GameDataManager<AnalyticsAccount>.List.Add(data);
				GameDataManager<AnalyticsAccount>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(DeathMethod))
			{
				var data = objectToStore as DeathMethod;
				GameDataManager<DeathMethod>.List.Add(data);
				GameDataManager<DeathMethod>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(Language))
			{
				var data = objectToStore as Language;
				GameDataManager<Language>.List.Add(data);
				GameDataManager<Language>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(LionRushAction))
			{
				var data = objectToStore as LionRushAction;
				GameDataManager<LionRushAction>.List.Add(data);
				GameDataManager<LionRushAction>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(LionRushObjective))
			{
				var data = objectToStore as LionRushObjective;
				GameDataManager<LionRushObjective>.List.Add(data);
				GameDataManager<LionRushObjective>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(LionRushQuest))
			{
				var data = objectToStore as LionRushQuest;
				GameDataManager<LionRushQuest>.List.Add(data);
				GameDataManager<LionRushQuest>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(PortalCountry))
			{
				var data = objectToStore as PortalCountry;
				GameDataManager<PortalCountry>.List.Add(data);
				GameDataManager<PortalCountry>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(PortalCountryAnalyticsAccount))
			{
				var data = objectToStore as PortalCountryAnalyticsAccount;
				// This is the list AnalyticsManager.CreateReportersBasedOnCountry scans to pick
				// trackers for a country.
				GameDataManager<PortalCountryAnalyticsAccount>.List.Add(data);
				GameDataManager<PortalCountryAnalyticsAccount>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(PowerUp))
			{
				var data = objectToStore as PowerUp;
				GameDataManager<PowerUp>.List.Add(data);
				GameDataManager<PowerUp>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(Theme))
			{
				var data = objectToStore as Theme;
				GameDataManager<Theme>.List.Add(data);
				GameDataManager<Theme>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(DailySpinCondition))
			{
				var data = objectToStore as DailySpinCondition;
				GameDataManager<DailySpinCondition>.List.Add(data);
				GameDataManager<DailySpinCondition>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(LionRushGameRule))
			{
				var data = objectToStore as LionRushGameRule;
				GameDataManager<LionRushGameRule>.List.Add(data);
				GameDataManager<LionRushGameRule>.Dictionary.Add(data.Id, data);
			}
			else if (dataType == typeof(IntellectualProperty))
			{
				var data = objectToStore as IntellectualProperty;
				GameDataManager<IntellectualProperty>.List.Add(data);
				GameDataManager<IntellectualProperty>.Dictionary.Add(data.Id, data);
			}
		}
		#endregion
	}
}
