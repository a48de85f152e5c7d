using System.Collections;
using System.IO;
using UnityEngine;

namespace Jalsato.Unity
{
	public static class UnityToNativeProperties
	{
		const string PROPERTIES_FILE = "properties";
		const string NATIVE_CLASS = "com.privetro.jaldavelvsgalmezo.FreeKicksActivity";
		const string NATIVE_METHOD = "receiveProperties";

		/// <summary>
		/// Loads the key=value lines of the text resource "properties" in the customizer's
		/// directory, adds extraProperties over them (null: none), lets the customizer change the
		/// table and hands it to the native side. The customizer must be registered first.
		/// </summary>
		public static void LoadAndSendPropertiesToNative( Hashtable extraProperties )
		{
			IPropertiesCustomization customizer = Properties.PropertiesCustomizer;
			TextAsset textAsset = (TextAsset) Resources.Load( customizer.PropertiesDirectory + PROPERTIES_FILE, typeof(TextAsset) );

			Hashtable properties = new Hashtable();
			StringReader reader = new StringReader( textAsset.text );
			string line;
			while ( ( line = reader.ReadLine() ) != null ) {
				// Split at the first '='; a line without one is skipped.
				int equals = line.IndexOf( '=' );
				if ( equals > 0 ) {
					properties[line.Substring( 0, equals ).Trim()] = line.Substring( equals + 1 ).Trim();
				}
			}

			if ( extraProperties != null ) {
				foreach ( DictionaryEntry entry in extraProperties ) {
					properties[entry.Key] = entry.Value;
				}
			}

			new AndroidJavaClass( NATIVE_CLASS ).CallStatic( NATIVE_METHOD, customizer.CustomizeProperties( properties ) );
		}
	}
}
