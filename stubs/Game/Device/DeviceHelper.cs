// Stand-in for DeviceHelper (the device's native helper): the device's country, an ISO 3166
// two-letter code, from the setting UNITY_DEVICE_COUNTRY (default "US").
using System;

public class DeviceHelper
{
    public string GetCountryCode()
    {
        string country = Environment.GetEnvironmentVariable("UNITY_DEVICE_COUNTRY");
        return string.IsNullOrEmpty(country) ? "US" : country;
    }
}
