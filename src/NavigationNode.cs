/*
 * Keeps each node's links as an array. link always joins two nodes both ways, growing each array
 * by one slot, and destroy removes this node from every neighbour before emptying its own array. A
 * search may pass a node only while it is enabled and its blocker count is zero. A node also
 * carries a tag, a region colour whose index reads -1 once invalid, and its recorded distances to
 * airlocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// A point of the navigation graph; active while enabled and not blocked.
	/// </summary>
	public class NavigationNode
	{
		private Vector3 mPosition;
		private NavigationNode[] mLinks = new NavigationNode[0];
		private bool mEnabled = true;
		/// <summary>
		/// Blockers are counted rather than flagged, so two addBlocker calls need two removeBlocker
		/// calls before the node is active again.
		/// </summary>
		private int mBlockerCount = 0;
		private object mTag;
		private NavigationColor mColor;
		private List<AirlockDistance> mAirlockDistances = new List<AirlockDistance>();

		public NavigationNode( Vector3 position )
		{
			mPosition = position;
		}

		public Vector3 getPosition()
		{
			return mPosition;
		}

		public void setPosition( Vector3 position )
		{
			mPosition = position;
		}

		public static void link( NavigationNode a, NavigationNode b )
		{
			a.addLink( b );
			b.addLink( a );
		}

		private void addLink( NavigationNode node )
		{
			Array.Resize( ref mLinks, mLinks.Length + 1 );
			mLinks[mLinks.Length - 1] = node;
		}

		private void removeLink( NavigationNode node )
		{
			// FindAll builds a new array without any occurrence of the node, so a duplicated link
			// is removed completely.
			mLinks = Array.FindAll( mLinks, link => link != node );
		}

		public NavigationNode[] getLinks()
		{
			return mLinks;
		}

		public int getLinkCount()
		{
			return mLinks.Length;
		}

		public void destroy()
		{
			foreach ( NavigationNode link in mLinks )
			{
				link.removeLink( this );
			}
			mLinks = new NavigationNode[0];
		}

		public void setEnabled( bool enabled )
		{
			mEnabled = enabled;
		}

		public bool isActive()
		{
			return mEnabled && mBlockerCount == 0;
		}

		public void addBlocker()
		{
			++mBlockerCount;
		}

		public void removeBlocker()
		{
			--mBlockerCount;
		}

		public object getTag()
		{
			return mTag;
		}

		public void setTag( object tag )
		{
			mTag = tag;
		}

		public void setNavigationColor( NavigationColor color )
		{
			mColor = color;
		}

		public int getColorIndex()
		{
			// A node with no colour, or whose colour was invalidated, answers -1; otherwise it
			// answers the colour's index.
			return mColor != null && mColor.isValid() ? mColor.getIndex() : -1;
		}

		public void addAirlockDistance( AirlockDistance airlockDistance )
		{
			mAirlockDistances.Add( airlockDistance );
		}

		/// <summary>
		/// Matches by airlock only, so one entry for that airlock is enough, whatever distance it
		/// records.
		/// </summary>
		public bool containsAirlockDistance( Module airlock )
		{
			return mAirlockDistances.Exists( airlockDistance => airlockDistance.getAirlock() == airlock );
		}

		public void clearAirlockDistances()
		{
			mAirlockDistances.Clear();
		}
	}
}
