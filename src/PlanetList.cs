namespace Planetbase
{
	public class PlanetList : TypeList<Planet, PlanetList>
	{
		/// <summary>
		/// A planet's index here is the one its milestones are stored under.
		/// </summary>
		public PlanetList()
		{
			mTypeList.Add( new DesertPlanet() );
			mTypeList.Add( new FrozenPlanet() );
			mTypeList.Add( new StormPlanet() );
		}
	}

	public class DesertPlanet : Planet
	{
	}

	public class FrozenPlanet : Planet
	{
	}

	public class StormPlanet : Planet
	{
	}
}
