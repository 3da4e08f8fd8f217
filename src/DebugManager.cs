/*
 * A shared flag, off by default, that says whether extra description info is shown; it is read and
 * set through the singleton.
 */
namespace Planetbase
{
	public class DebugManager : Singleton<DebugManager>
	{
		private bool mShowExtraDescriptionInfo = false;

		public bool showExtraDescriptionInfo()
		{
			return mShowExtraDescriptionInfo;
		}

		public void setShowExtraDescriptionInfo( bool showExtraDescriptionInfo )
		{
			mShowExtraDescriptionInfo = showExtraDescriptionInfo;
		}
	}
}
