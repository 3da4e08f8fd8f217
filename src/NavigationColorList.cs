using System.Collections.Generic;

namespace Planetbase
{
	public class NavigationColorList
	{
		private List<NavigationColor> mColors = new List<NavigationColor>();

		public NavigationColor addColor()
		{
			NavigationColor color = new NavigationColor( mColors.Count );
			mColors.Add( color );
			return color;
		}

		// Every node coloured so far answers -1 for its colour index.
		public void invalidateAll()
		{
			foreach ( NavigationColor color in mColors )
			{
				color.invalidate();
			}
			mColors.Clear();
		}
	}
}
