/*
 * Keeps every construction in a shared static list from creation until destroy, each with a fixed
 * cost. The static finders pass that list to inherited helpers that look for constructions
 * awaiting materials. One of them returns a single buildable awaiting a resource type, and the
 * other fills a caller's sorted list without a type filter.
 */
using System.Collections.Generic;

namespace Planetbase
{
	/// <summary>
	/// A buildable built outside, such as a module or a connection between modules.
	/// </summary>
	public class Construction : Buildable
	{
		protected static List<Construction> mConstructions = new List<Construction>();

		private ResourceAmounts mCost;

		public Construction( ResourceAmounts cost )
		{
			mCost = cost;
			mConstructions.Add( this );
		}

		override public void destroy()
		{
			base.destroy();
			mConstructions.Remove( this );
		}

		override public ResourceAmounts calculateCost()
		{
			return mCost;
		}

		static public Buildable findConstructionAwaitingMaterials( Character character, ResourceType resourceType )
		{
			return findNearestAwaitingMaterials( mConstructions, character, resourceType );
		}

		static public void findConstructionAwaitingMaterials( Character character, SortedList<float, Buildable> awaitingBuildables )
		{
			addAwaitingMaterials( mConstructions, character, null, awaitingBuildables );
		}
	}
}
