namespace Jalsato.Unity
{
	public static class Properties
	{
		/// <summary>
		/// Registered by the game at start-up (OFPropertiesCustomization.InitializePropertiesSystem)
		/// before the properties are loaded.
		/// </summary>
		public static IPropertiesCustomization PropertiesCustomizer;
	}
}
