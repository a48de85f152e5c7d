using System.Collections;

namespace Jalsato.Unity
{
	/// <summary>
	/// A game's hook into the start-up properties: where its properties file lives under
	/// Resources, and a last change to the loaded table before it goes to the native side.
	/// </summary>
	public interface IPropertiesCustomization
	{
		string PropertiesDirectory { get; }

		Hashtable CustomizeProperties( Hashtable properties );
	}
}
