/*
 * Keeps one shared customizer that points the Properties system to the "GamePreferences/"
 * directory and hands each property table back unchanged; InitializePropertiesSystem must run for
 * it to be registered.
 */
using System.Collections;

namespace Jalsato.Unity
{
public class OFPropertiesCustomization : IPropertiesCustomization
{
	// Singleton initialization

	private static OFPropertiesCustomization _instance = new OFPropertiesCustomization();
	public static OFPropertiesCustomization Instance
	{
		get
		{
			return _instance;
		}
	}

	public string  PropertiesDirectory
	{
		get
		{
			return "GamePreferences/";
		}
	}
	
	/// <summary>
	/// Returns the same table it receives, so registering this object changes no loaded values.
	/// </summary>
	public Hashtable CustomizeProperties(Hashtable properties)
	{
		return properties;
	}
	
	// Called from OFInitializer::Awake() to register this object
	public static void InitializePropertiesSystem()
	{
		Properties.PropertiesCustomizer = Instance;
	}
}
}
