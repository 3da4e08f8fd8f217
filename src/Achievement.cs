/*
 * Base for achievement rules; each subclass decides through check() whether it is earned.
 */
namespace Planetbase
{
	public abstract class Achievement
	{
		public abstract bool check();
	}
}
