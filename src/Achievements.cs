/*
 * Two achievement rules: one holds once the shared profile records the tutorial as completed, the
 * other once any connection is built.
 */
namespace Planetbase
{
	public class AchievementPlanetaryApprentice : Achievement
	{
		override public bool check()
		{
			return Singleton<Profile>.getInstance().isTutorialCompleted();
		}
	}

	public class AchievementLinkToTheFuture : Achievement
	{
		override public bool check()
		{
			return Connection.anyBuilt();
		}
	}
}
