/*
 * A connection is a construction; anyBuilt scans the shared construction list and answers true at
 * the first built connection it finds.
 */
namespace Planetbase
{
	/// <summary>
	/// A corridor linking two modules.
	/// </summary>
	public class Connection : Construction
	{
		public Connection( ResourceAmounts cost ) : base( cost )
		{
		}

		static public bool anyBuilt()
		{
			foreach ( Construction construction in mConstructions )
			{
				if ( construction is Connection && construction.isBuilt() )
				{
					return true;
				}
			}
			return false;
		}
	}
}
