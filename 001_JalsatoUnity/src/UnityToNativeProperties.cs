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
		/// table and hands it to the native side.
		/// </summary>
		public static void LoadAndSendPropertiesToNative( Hashtable extraProperties )
		{
			IPropertiesCustomization customizer = Properties.PropertiesCustomizer;
			string directory = "";
			if ( customizer != null ) {
				directory = customizer.PropertiesDirectory;
			}

			Hashtable properties = new Hashtable();
			TextAsset textAsset = (TextAsset) Resources.Load( directory + PROPERTIES_FILE, typeof(TextAsset) );
			if ( textAsset != null ) {
				parse( textAsset.text, properties );
			}
			else {
				Debug.Log( "No properties at " + directory + PROPERTIES_FILE );
			}

			if ( extraProperties != null ) {
				foreach ( DictionaryEntry entry in extraProperties ) {
					properties[entry.Key] = entry.Value;
				}
			}

			if ( customizer != null ) {
				properties = customizer.CustomizeProperties( properties );
			}

			new AndroidJavaClass( NATIVE_CLASS ).CallStatic( NATIVE_METHOD, properties );
		}

		/// <summary>
		/// One key=value a line, split at the first '='; both sides are trimmed. Blank lines,
		/// '#' comments and lines with no '=' or no key are skipped; a later key replaces an
		/// earlier one.
		/// </summary>
		static void parse( string text, Hashtable properties )
		{
			StringReader reader = new StringReader( text );
			string line;
			while ( ( line = reader.ReadLine() ) != null ) {
				line = line.Trim();
				if ( line.Length == 0 || line.StartsWith( "#" ) ) {
					continue;
				}
				int equals = line.IndexOf( '=' );
				if ( equals <= 0 ) {
					continue;
				}
				string key = line.Substring( 0, equals ).Trim();
				string value = line.Substring( equals + 1 ).Trim();
				if ( key.Length > 0 ) {
					properties[key] = value;
				}
			}
		}
	}
}
