using System.Collections.Generic;

namespace Planetbase
{
	/// <summary>
	/// How many resources of a type the colony makes at most, as set in the game's limits panel.
	/// </summary>
	public class ManufactureLimits : Singleton<ManufactureLimits>
	{
		private Dictionary<ResourceType, int> mLimits = new Dictionary<ResourceType, int>();

		public void setLimit( ResourceType resourceType, int limit )
		{
			mLimits[resourceType] = limit;
		}

		// A component with no product, or a product with no limit, is under.
		public bool isUnderLimit( ConstructionComponent component )
		{
			ResourceType producedResource = component.getProducedResource();
			int limit;
			return producedResource == null || !mLimits.TryGetValue( producedResource, out limit ) || Resource.getCount( producedResource ) < limit;
		}
	}
}
