/*
 * Components register in their own static list, report an interior build location, and act as
 * transformers when they have consumed resources. findTransformers scans that list for built,
 * enabled transformers. It asks predictAmounts which of the consumed types the given character's
 * view still lacks, and returns each one that needs something, together with its distance from the
 * character.
 */
using System.Collections.Generic;

namespace Planetbase
{
	/// <summary>
	/// A buildable built inside a module; a transformer consumes resources and produces another.
	/// </summary>
	public class ConstructionComponent : Buildable
	{
		private static List<ConstructionComponent> mComponents = new List<ConstructionComponent>();

		private ResourceAmounts mCost;
		private ResourceAmounts mConsumedResources;
		private ResourceType mProducedResource;

		// consumedResources and producedResource are null for a component that is no transformer.
		public ConstructionComponent( ResourceAmounts cost, ResourceAmounts consumedResources, ResourceType producedResource )
		{
			mCost = cost;
			mConsumedResources = consumedResources;
			mProducedResource = producedResource;
			mComponents.Add( this );
		}

		override public void destroy()
		{
			base.destroy();
			mComponents.Remove( this );
		}

		override public ResourceAmounts calculateCost()
		{
			return mCost;
		}

		override public Location getBuildLocation()
		{
			return Location.Interior;
		}

		public ResourceType getProducedResource()
		{
			return mProducedResource;
		}

		static public Buildable findComponentAwaitingMaterials( Character character, ResourceType resourceType )
		{
			return findNearestAwaitingMaterials( mComponents, character, resourceType );
		}

		/// <summary>
		/// This shares its name with Construction's method, but static methods don't override, so
		/// the class named in the call decides which list is searched.
		/// </summary>
		static public void findConstructionAwaitingMaterials( Character character, SortedList<float, Buildable> awaitingBuildables )
		{
			addAwaitingMaterials( mComponents, character, null, awaitingBuildables );
		}

		/// <summary>
		/// Built, enabled transformers that still need resources not already on their way.
		/// </summary>
		static public TransformerList findTransformers( Character character )
		{
			TransformerList transformers = new TransformerList();
			foreach ( ConstructionComponent component in mComponents )
			{
				if ( component.mConsumedResources != null && component.isBuilt() && component.isEnabled() )
				{
					List<ResourceType> neededResources = new List<ResourceType>();
					// A clone is handed over, so the object predictAmounts receives is never the
					// component's own mConsumedResources.
					foreach ( ResourceAmount resourceAmount in component.predictAmounts( component.mConsumedResources.clone(), character ) )
					{
						neededResources.Add( resourceAmount.getResourceType() );
					}

					// A transformer whose consumed types are all predicted as covered is left out
					// of the result.
					if ( neededResources.Count > 0 )
					{
						// This is a straight-line distance between positions, not a walking
						// distance over the navigation graph.
						float distance = ( component.getPosition() - character.getPosition() ).magnitude;
						transformers.add( new TransformerEntry( component, distance, neededResources ) );
					}
				}
			}
			return transformers;
		}
	}
}
