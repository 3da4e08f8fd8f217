namespace Planetbase
{
	/// <summary>
	/// One rule of a character's behaviour; update answers whether it gave the character something
	/// to do.
	/// </summary>
	public abstract class AiRule
	{
		public abstract bool update( Character character );

		protected bool hasCarryPriority( Character character )
		{
			return character.getLoadedResource() == null && character.getIndirectTargetResource() == null;
		}

		protected bool canBuild( Character character )
		{
			return character.getSpecialization() == TypeList<Specialization, SpecializationList>.find<Worker>();
		}

		/// <summary>
		/// Sends the character for the nearest idle resource of the type that nobody fetches yet.
		/// </summary>
		protected bool goGetResource( Character character, ResourceType resourceType, Selectable target, bool flag )
		{
			Resource nearestResource = null;
			float minSqrDistance = float.MaxValue;
			foreach ( Resource resource in Resource.mResources )
			{
				if ( resource.getResourceType() == resourceType && resource.getState() == Resource.State.Idle && !resource.anyTargeters() )
				{
					float sqrDistance = ( resource.getPosition() - character.getPosition() ).sqrMagnitude;
					if ( sqrDistance < minSqrDistance )
					{
						minSqrDistance = sqrDistance;
						nearestResource = resource;
					}
				}
			}

			if ( nearestResource == null )
			{
				return false;
			}

			character.fetch( nearestResource, target );
			return true;
		}
	}
}
