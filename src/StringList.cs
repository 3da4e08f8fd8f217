/*
 * Reads every manifest resource of this assembly once, on first use, into one table per resource
 * keyed by the resource name, which serves as the language code. get looks the key up in the table
 * for the profile's current language and returns the key itself when either is missing;
 * getLanguageCode gives a code only when the engine language is mapped and a table for it was
 * loaded, else "en".
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// The game's strings, one table per language, read from the data files built into the library.
	/// </summary>
	public static class StringList
	{
		private static Dictionary<string, Dictionary<string, string>> mStrings;

		private static readonly Dictionary<SystemLanguage, string> LanguageCodes = new Dictionary<SystemLanguage, string>
		{
			{ SystemLanguage.English, "en" },
			{ SystemLanguage.Spanish, "es" }
		};

		private static Dictionary<string, Dictionary<string, string>> getStrings()
		{
			if ( mStrings == null )
			{
				mStrings = new Dictionary<string, Dictionary<string, string>>();
				Assembly assembly = typeof( StringList ).Assembly;
				foreach ( string languageCode in assembly.GetManifestResourceNames() )
				{
					Dictionary<string, string> strings = new Dictionary<string, string>();
					using ( StreamReader reader = new StreamReader( assembly.GetManifestResourceStream( languageCode ) ) )
					{
						string line;
						while ( ( line = reader.ReadLine() ) != null )
						{
							int separator = line.IndexOf( '=' );
							// A separator at index 0 or none (-1) skips the line; only the first
							// '=' splits, so values may hold more, and a repeated key keeps its
							// later value.
							if ( separator > 0 )
							{
								strings[line.Substring( 0, separator )] = line.Substring( separator + 1 );
							}
						}
					}
					mStrings[languageCode] = strings;
				}
			}
			return mStrings;
		}

		public static string get( string key )
		{
			Dictionary<string, string> strings;
			string value;
			if ( getStrings().TryGetValue( Singleton<Profile>.getInstance().getLanguage(), out strings ) && strings.TryGetValue( key, out value ) )
			{
				return value;
			}
			return key;
		}

		public static List<string> getAllLanguageCodes()
		{
			return new List<string>( getStrings().Keys );
		}

		public static string getLanguageCode( SystemLanguage systemLanguage )
		{
			string languageCode;
			if ( LanguageCodes.TryGetValue( systemLanguage, out languageCode ) && getStrings().ContainsKey( languageCode ) )
			{
				return languageCode;
			}
			return "en";
		}
	}
}
