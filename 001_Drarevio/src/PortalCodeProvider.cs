/*
 * Maps a two-letter ISO country code to a portal code. A CSV table is parsed once into records,
 * taken from ISOCountryToPortalCountryMappingTable if set or else from a Resources text asset. A
 * lookup finds the record by country code, ignoring case, and accepts its portal code only when
 * the PortalCountry game data lists that code. Every other path returns the Max_EN default.
 */
using Drarevio.Library.Data;
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using GameData.LionRush;
using System;
using LionRush.PortalAPI;

public class PortalCodeProvider
{
	public const string DataFileName = "ISOCountyToPortalCountry";
	private const string DataFullPath = "PortalMapping/"+DataFileName;

	private static readonly string PORTAL_PRODUCTION_DEFAULT = "Max_EN"; 
	
	/// <summary>
	/// Must be set before the first lookup to take effect; once records are loaded the table is not
	/// read again.
	/// </summary>
	public static string ISOCountryToPortalCountryMappingTable { get; set; }
	private static List<RealCountryPortalCountryData> _records;
	
	private static void LoadDatabase()
	{
		if(_records == null)
		{
			_records = new List<RealCountryPortalCountryData>();

			if(string.IsNullOrEmpty(ISOCountryToPortalCountryMappingTable))
			{
				var asset = Resources.Load(DataFullPath) as TextAsset;
				ISOCountryToPortalCountryMappingTable = asset.text.Trim(); 
			}

			using(StringReader fileReader = new StringReader(ISOCountryToPortalCountryMappingTable))
            {
				// The true argument treats the first row as headers; each data row needs at least
				// four columns: name, ISO code, portal code, UAT portal code.
				using(var csv = new LumenWorks.Framework.IO.Csv.CsvReader(fileReader, true))
				{
		            while (csv.ReadNextRecord())
		            {
		                var data = new RealCountryPortalCountryData();
		                data.CountryName = csv[0];
		                data.CountryCode = csv[1];
		                data.PortalCode = csv[2];
						data.PortalCodeUAT = csv[3];
		                _records.Add(data);
					}
				}
			}
		}
	}

	public static string GetPortalCodeByCountry(string isoCountryCode)
	{
		// Null or wrong-length input, such as USA, returns the default without loading the table.
		if (isoCountryCode != null && isoCountryCode.Length.Equals(2)) 
		{
			// First find out which row of data should be used to process this ISO country code
			if (_records == null)
            	LoadDatabase();

			var realCountryData = _records.Find(r => isoCountryCode.ToLower().Equals(r.CountryCode.ToLower()));
			
			if (realCountryData != null) 
			{
				string portalCode = realCountryData.PortalCode;
				
				if(portalCode != null)
				{
					var countryList = GameDataManager<PortalCountry>.List;
		            foreach (var countryData in countryList)
		            {
		                if (countryData.CountryCode != null && countryData.CountryCode.ToLower().Equals(portalCode.ToLower())) 
		                {
		                    return portalCode;
		                } 
		            }
		        }
			}
		}
		
		return PORTAL_PRODUCTION_DEFAULT;
	}
	
}


public class RealCountryPortalCountryData
{
    public string CountryName;
    public string CountryCode;
    public string PortalCode;
	public string PortalCodeUAT;
}
