namespace Planetbase
{
	/// <summary>
	/// How far a navigation node is from an airlock's mouth, walking.
	/// </summary>
	public class AirlockDistance
	{
		private Module mAirlock;
		private float mDistance;

		public AirlockDistance( Module airlock, float distance )
		{
			mAirlock = airlock;
			mDistance = distance;
		}

		public Module getAirlock()
		{
			return mAirlock;
		}
	}
}
