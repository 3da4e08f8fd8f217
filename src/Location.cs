/*
 * Whether something lies inside or outside; components are always built inside.
 */
namespace Planetbase
{
	public enum Location
	{
		Interior,
		Exterior
	}
}
