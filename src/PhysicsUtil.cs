using UnityEngine;

namespace Planetbase
{
	public static class PhysicsUtil
	{
		public static bool findFloor( Vector3 position, out Vector3 floorPosition )
		{
			Vector3 floorNormal;
			return findFloor( position, out floorPosition, out floorNormal );
		}

		// The floor is the active terrain's surface; false where there is no terrain.
		public static bool findFloor( Vector3 position, out Vector3 floorPosition, out Vector3 floorNormal )
		{
			floorPosition = position;
			floorNormal = Vector3.up;
			Terrain terrain = Terrain.activeTerrain;
			if ( terrain == null )
			{
				return false;
			}
			floorPosition.y = terrain.SampleHeight( position );
			return true;
		}
	}
}
