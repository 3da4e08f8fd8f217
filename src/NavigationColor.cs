namespace Planetbase
{
	/// <summary>
	/// A region of nodes reachable from each other; invalid once the regions are worked out anew.
	/// </summary>
	public class NavigationColor
	{
		private int mIndex;
		private bool mValid = true;

		public NavigationColor( int index )
		{
			mIndex = index;
		}

		public int getIndex()
		{
			return mIndex;
		}

		public bool isValid()
		{
			return mValid;
		}

		public void invalidate()
		{
			mValid = false;
		}
	}
}
