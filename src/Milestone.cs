/*
 * Base type of milestones; each kind is an empty marker subclass.
 */
namespace Planetbase
{
	public abstract class Milestone
	{
	}
}
