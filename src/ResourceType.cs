/*
 * Empty abstract base; resource types differ only by their subclass.
 */
namespace Planetbase
{
	public abstract class ResourceType
	{
	}
}
