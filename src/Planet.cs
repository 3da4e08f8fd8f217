namespace Planetbase
{
	/// <summary>
	/// Planets are told apart by type and by their index in PlanetList.
	/// </summary>
	public abstract class Planet
	{
	}
}
