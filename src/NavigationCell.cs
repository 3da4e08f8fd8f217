/*
 * Holds a list of navigation nodes; callers add, remove and clear them, and getNodes returns the
 * live list rather than a copy.
 */
using System.Collections.Generic;

namespace Planetbase
{
	public class NavigationCell
	{
		private List<NavigationNode> mNodes = new List<NavigationNode>();

		public List<NavigationNode> getNodes()
		{
			return mNodes;
		}

		public void addNode( NavigationNode node )
		{
			mNodes.Add( node );
		}

		public void remove( NavigationNode node )
		{
			mNodes.Remove( node );
		}

		public void clear()
		{
			mNodes.Clear();
		}
	}
}
