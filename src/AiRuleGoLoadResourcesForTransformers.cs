using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	public class AiRuleGoLoadResourcesForTransformers : AiRule
	{
		public override bool update( Character character )
		{
			// NOTE: Put the transformation above the construction priority, since you'll always want to continuously transform resources during construction

			// Find transformers that need resources and get as close as possible to the necessary amount of resources so the machines don't get stuck
			if ( hasCarryPriority( character ) && canBuild( character ) )
			{
				TransformerList transformers = ConstructionComponent.findTransformers( character );
				for ( int transformerIndex = 0; transformerIndex < transformers.getCount(); ++transformerIndex )
				{
					TransformerEntry transformerEntry = transformers.getTransformer( transformerIndex );

					if ( Singleton<ManufactureLimits>.getInstance().isUnderLimit( transformerEntry.getTransformer() ) )
					{
						List<ResourceType> resourceTypes = transformerEntry.getPredictedNeededResources();
						// Starting at this index and wrapping around tries every needed type once,
						// e.g. with 3 types and start 2 the order is 2, 0, 1.
						int highestCountResourceIndex = Resource.getHighestCountResourceIndex( resourceTypes );
						for ( int index = 0; index < resourceTypes.Count; ++index )
						{
							// Returns after the first resource a worker is sent for, so one worker
							// takes one delivery per update.
							ResourceType resourceType = resourceTypes[( index + highestCountResourceIndex ) % resourceTypes.Count];
							if ( goGetResource( character, resourceType, transformerEntry.getTransformer(), false ) )
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}
}
