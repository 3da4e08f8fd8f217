/*
 * Base for specializations, each holding a bit set tested by hasFlag.
 */
namespace Planetbase
{
	public abstract class Specialization
	{
		protected int mFlags;

		public bool hasFlag( int flag )
		{
			return ( mFlags & flag ) != 0;
		}
	}
}
