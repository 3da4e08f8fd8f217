/*
 * Runs A* searches that can span several frames. calculatePath snaps both ends to their nearest
 * graph nodes and takes a first step; if that step doesn't finish, the search is kept in
 * mSearches. update steps every pending search and drops the ones that finish. Nodes are dequeued
 * by cost so far plus straight-line distance to the end, and only active links are expanded. The
 * caller polls the returned NavigationPath, which is finished with points on success, or with null
 * when an end has no node or the queue runs dry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// A* path search over the active nodes of a navigation graph. A search expands at most
	/// MaxExpansions nodes a frame, so a long one goes on in later updates.
	/// </summary>
	public class AStar
	{
		public const int MaxExpansions = 2000;

		private class Search
		{
			public NavigationPath mPath = new NavigationPath();
			public NavigationNode mEnd;
			public PriorityQueue<NavigationNode, float> mOpen = new PriorityQueue<NavigationNode, float>();
			/// <summary>
			/// Best cost found so far from the start to each reached node; a node missing here has
			/// not been reached yet.
			/// </summary>
			public Dictionary<NavigationNode, float> mCosts = new Dictionary<NavigationNode, float>();
			/// <summary>
			/// Each node's predecessor on its cheapest known route, used to rebuild the path
			/// backwards from the end.
			/// </summary>
			public Dictionary<NavigationNode, NavigationNode> mParents = new Dictionary<NavigationNode, NavigationNode>();
		}

		private List<Search> mSearches = new List<Search>();

		public NavigationPath calculatePath( NavigationGraph graph, Character character, Vector3 startPosition, Vector3 endPosition, int flags )
		{
			Search search = new Search();
			NavigationNode start = graph.findNearestNode( startPosition, flags );
			search.mEnd = graph.findNearestNode( endPosition, flags );
			if ( start == null || search.mEnd == null )
			{
				search.mPath.finish( null );
				return search.mPath;
			}

			search.mCosts[start] = 0;
			search.mOpen.Enqueue( start, ( search.mEnd.getPosition() - start.getPosition() ).magnitude );
			if ( !step( search ) )
			{
				mSearches.Add( search );
			}
			return search.mPath;
		}

		public bool isBusy()
		{
			return mSearches.Count > 0;
		}

		public void update()
		{
			// step acts as the removal predicate, so every pending search advances once and the
			// ones that finish drop out of the list.
			mSearches.RemoveAll( step );
		}

		// Answers whether the search finished.
		private bool step( Search search )
		{
			for ( int expansions = 0; expansions < MaxExpansions; ++expansions )
			{
				NavigationNode node;
				float estimate;
				if ( !search.mOpen.TryDequeue( out node, out estimate ) )
				{
					search.mPath.finish( null );
					return true;
				}

				if ( node == search.mEnd )
				{
					List<Vector3> points = new List<Vector3>();
					// The start has no parent, so TryGetValue sets pathNode to null and ends the
					// walk; inserting at index 0 leaves the points in start-to-end order.
					for ( NavigationNode pathNode = node; pathNode != null; search.mParents.TryGetValue( pathNode, out pathNode ) )
					{
						points.Insert( 0, pathNode.getPosition() );
					}
					search.mPath.finish( points );
					return true;
				}

				// For example, a node queued with priority 50 and later with 40 is popped first at
				// 40; when the older 50 entry surfaces, it exceeds cost plus remaining distance
				// and is skipped.
				float cost = search.mCosts[node];
				// A node queued again at a lower cost leaves its older entry behind.
				if ( estimate > cost + ( search.mEnd.getPosition() - node.getPosition() ).magnitude )
				{
					continue;
				}

				foreach ( NavigationNode link in node.getLinks() )
				{
					float linkCost = cost + ( link.getPosition() - node.getPosition() ).magnitude;
					float oldCost;
					if ( link.isActive() && ( !search.mCosts.TryGetValue( link, out oldCost ) || linkCost < oldCost ) )
					{
						search.mCosts[link] = linkCost;
						search.mParents[link] = node;
						search.mOpen.Enqueue( link, linkCost + ( search.mEnd.getPosition() - link.getPosition() ).magnitude );
					}
				}
			}
			// The expansion budget ran out; the search stays pending and resumes from its queue on
			// the next update.
			return false;
		}
	}
}
