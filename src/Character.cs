using System.Collections.Generic;

namespace Planetbase
{
	public class Character : Selectable
	{
		private static List<Character> mCharacters = new List<Character>();

		private Specialization mSpecialization;
		private Location mLocation;
		private Resource mLoadedResource;
		private Resource mIndirectTargetResource;
		private Selectable mIndirectTarget;

		public Character( Specialization specialization, Location location )
		{
			mSpecialization = specialization;
			mLocation = location;
			mCharacters.Add( this );
		}

		override public void destroy()
		{
			base.destroy();
			mCharacters.Remove( this );
		}

		public static Character getFirstCharacter()
		{
			return mCharacters.Count > 0 ? mCharacters[0] : null;
		}

		public static void onAlert()
		{
			foreach ( Character character in mCharacters )
			{
				character.interrupt();
			}
		}

		public Specialization getSpecialization()
		{
			return mSpecialization;
		}

		public Location getLocation()
		{
			return mLocation;
		}

		public Resource getLoadedResource()
		{
			return mLoadedResource;
		}

		public Resource getIndirectTargetResource()
		{
			return mIndirectTargetResource;
		}

		// Sets out to fetch the resource for the target.
		public void fetch( Resource resource, Selectable target )
		{
			mIndirectTargetResource = resource;
			mIndirectTarget = target;
			resource.addTargeter( this );
			target.addTargeter( this );
		}

		// Picks up the resource it was fetching, and goes on targeting what it is for.
		public void pickUpResource()
		{
			mLoadedResource = mIndirectTargetResource;
			mLoadedResource.setState( Resource.State.Carried );
			mIndirectTargetResource = null;
		}

		// Drops the resource it was fetching and what it fetched it for.
		private void interrupt()
		{
			if ( mIndirectTargetResource != null )
			{
				mIndirectTargetResource.removeTargeter( this );
				mIndirectTarget.removeTargeter( this );
				mIndirectTargetResource = null;
				mIndirectTarget = null;
			}
		}
	}
}
