using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// Keeps the last messages for the game's dialogs and prints them.
	/// </summary>
	public static class ErrorManager
	{
		private static string mErrorMessage;

		public static void setErrorMessage( string message )
		{
			mErrorMessage = message;
			Debug.Log( "Error: " + message );
		}

		public static void setToastMessage( string message )
		{
			Debug.Log( message );
		}

		public static string getErrorMessage()
		{
			return mErrorMessage;
		}
	}
}
