/*
 * Gives the folder for the player's files and a save's temporary path, which is the path plus
 * ".tmp".
 */
using UnityEngine;

namespace Planetbase
{
	public static class Util
	{
		public static string getFilesFolder()
		{
			return Application.persistentDataPath;
		}

		public static string getTempSavePath( string path )
		{
			return path + ".tmp";
		}
	}
}
