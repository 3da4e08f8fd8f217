/*
 * Resources register in a shared static list on creation and leave it on destroy, and the static
 * counters scan that list by type. Each resource starts idle and becomes carried through setState.
 */
using System.Collections.Generic;

namespace Planetbase
{
	public class Resource : Selectable
	{
		public enum State
		{
			Idle,
			Carried
		}

		// Every resource that exists in the colony.
		public static List<Resource> mResources = new List<Resource>();

		private ResourceType mResourceType;
		private State mState = State.Idle;

		public Resource( ResourceType resourceType )
		{
			mResourceType = resourceType;
			mResources.Add( this );
		}

		override public void destroy()
		{
			base.destroy();
			mResources.Remove( this );
		}

		public ResourceType getResourceType()
		{
			return mResourceType;
		}

		public State getState()
		{
			return mState;
		}

		public void setState( State state )
		{
			mState = state;
		}

		/// <summary>
		/// Counts resources in every state, carried ones included.
		/// </summary>
		public static int getCount( ResourceType resourceType )
		{
			int count = 0;
			foreach ( Resource resource in mResources )
			{
				if ( resource.mResourceType == resourceType )
				{
					++count;
				}
			}
			return count;
		}

		/// <summary>
		/// Index of the type of which most resources exist; the first on a tie.
		/// </summary>
		public static int getHighestCountResourceIndex( List<ResourceType> resourceTypes )
		{
			int highestIndex = 0;
			// Starting the best count at -1 lets the first type win even with zero resources;
			// counts 2, 3, 3 give index 1, and an empty type list gives 0.
			int highestCount = -1;
			for ( int i = 0; i < resourceTypes.Count; ++i )
			{
				int count = getCount( resourceTypes[i] );
				if ( count > highestCount )
				{
					highestCount = count;
					highestIndex = i;
				}
			}
			return highestIndex;
		}
	}
}
