namespace GameData.LionRush
{
	public static class PortalCountryExtension
	{
		/// <summary>
		/// The portal website of the country; a null country throws NullReferenceException.
		/// </summary>
		public static string GetPortalEndpoint(PortalCountry country)
		{
			return country.PortalEndpoint;
		}
	}
}
