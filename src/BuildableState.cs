/*
 * Lists a buildable's stages: placing, placed, building and built.
 */
namespace Planetbase
{
	public enum BuildableState
	{
		Placing,
		Placed,
		Building,
		Built
	}
}
