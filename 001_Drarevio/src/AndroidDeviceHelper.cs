/*
 * Gets a country code on Android. It first asks DeviceHelper.GetCountryCode, and if that gives
 * null or empty it calls the static getDefaultCountry on a Java LocaleWrapper class. DeviceHelper
 * sits on a hidden singleton GameObject that is created on first use.
 */
using UnityEngine;

public class AndroidDeviceHelper : MonoBehaviour {
	private static AndroidDeviceHelper _instance;
	
	private DeviceHelper _helper;
	
	private bool _isSetup;
	
	private static AndroidDeviceHelper Instance
	{
		get
		{
			if (_instance == null) {
				var go = new GameObject();
				_instance = go.AddComponent<AndroidDeviceHelper>();
				// Setup runs once per instance and unparents and renames the object.
				// DontDestroyOnLoad then keeps the singleton and its DeviceHelper alive across
				// scene loads.
				_instance.Setup();
			}
			return _instance;
		}
	}
	
	private void Setup()
	{
		if (!_isSetup)	{
			gameObject.transform.parent = null;
			gameObject.name = "AndroidDeviceHelper";
			DontDestroyOnLoad(gameObject);
			_helper = new DeviceHelper();
			_isSetup = true;
		}
	}
	
	public static string RequestCountryCode()
	{
		string countryCode = string.Empty;

		countryCode = GetTelephonyCountry();

		if (string.IsNullOrEmpty (countryCode))
			countryCode = GetLocaleCountry ();

		return countryCode;
	}
	
	private static string GetLocaleCountry()
	{
		AndroidJavaClass localeClass = new AndroidJavaClass("com.drarevio.locale.LocaleWrapper");
		return localeClass.CallStatic<string>("getDefaultCountry");
	}
	
	private static string GetTelephonyCountry()
	{
		return Instance._helper.GetCountryCode();
		
	}

}
