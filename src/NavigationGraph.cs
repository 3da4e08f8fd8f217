using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/**
	 * Graph of navigation nodes that units use for pathfinding.
	 *
	 * The graph is implemented as a grid of associative lists
	 * called cells. Each entry in the cell list contains the list
	 * of nodes that occupy that cell.
	 */
	public class NavigationGraph
	{
		/// <summary>
		/// Flag bit for findNearestNode; when set, inactive nodes are also candidates.
		/// </summary>
		public const int FlagIncludeInactive = 1; // Find an item, including in dormant navigation nodes

		public const int CellCount = 16; // Number of cells in a single dimension of the grid
		public const float GraphSize = 790.0f; // Size in world units
		/// <summary>
		/// 790 / 16 = 49.375 world units per cell side.
		/// </summary>
		public const float CellSize = GraphSize / CellCount;
		/// <summary>
		/// 202 nodes at 3.9 apart span about 788 units, just inside the 790 unit graph.
		/// </summary>
		public const int NodeCount = 202; // Number of nodes in a single dimension
		public const float Separation = 3.9f; // Distance between nodes

		/// <summary>
		/// Two shared graphs exist, one per location; getInstance maps Interior to mInterior and
		/// any other value to mExterior.
		/// </summary>
		private static NavigationGraph mExterior = new NavigationGraph();
		private static NavigationGraph mInterior = new NavigationGraph();
		private static AStar mAStar = new AStar();
		private bool mColorUpdatePending = true;
		private bool mAirlockDistanceUpdatePending = true;

		private NavigationColorList mNavigationColorList = new NavigationColorList();

		private NavigationCell[,] mCells = new NavigationCell[CellCount,CellCount];
		private Vector2 mPosition = Vector2.zero;


		public static NavigationGraph getInstance( Location location )
		{
			if ( location == Location.Interior )
			{
				return mInterior;
			}
			else
			{
				return mExterior;
			}
		}

		public static NavigationGraph getExterior()
		{
			return mExterior;
		}

		public static NavigationGraph getInterior()
		{
			return mInterior;
		}


		public NavigationGraph()
		{
			// Initialize the cells
			for ( int x = 0; x < CellCount; ++x )
			{
				for ( int y = 0; y < CellCount; ++y )
				{
					mCells[x, y] = new NavigationCell();
				}
			}
		}

		// Deletes the graph
		public void clear() 
		{
			foreach ( NavigationCell cell in mCells )
			{
				cell.clear();
			}
		}

		// Recreates the graph at the given location
		public void createGrid( Vector3 position )
		{
			PerformanceTimer debugTimer = new PerformanceTimer();
			debugTimer.start();

			mPosition = new Vector2( position.x, position.z );

			clear();

			// Create the grid
			List<NavigationNode> nodes = new List<NavigationNode>();
			// Nodes are created row by row along z, so the node one row back sits exactly
			// NodeCount entries earlier in the list.
			for ( int z = 0; z < NodeCount; ++z )
			{
				NavigationNode oldNode = null;
				for ( int x = 0; x < NodeCount; ++x )
				{
					// Find the floor at the position
					Vector3 nodePosition = position 
						+ new Vector3( Separation * ( x - NodeCount / 2.0f ), 0, Separation * ( z - NodeCount / 2.0f ) );
					Vector3 floorPosition;
					Vector3 floorNormal;
					if ( PhysicsUtil.findFloor( nodePosition, out floorPosition, out floorNormal ) )
					{
						nodePosition = floorPosition;
					}

					// Create the node
					NavigationNode node = new NavigationNode( nodePosition );

					// Just some random floor height
					if ( nodePosition.y < 7.5f )
					{
						// Link it to the previous nodes
						if ( oldNode != null && oldNode.isActive() )
						{
							NavigationNode.link( oldNode, node );
						}

						if ( z > 0 )
						{
							// Index Count - NodeCount is the node directly behind in the previous
							// row, e.g. with 202 per row, list entry 250 links to entry 48.
							NavigationNode previousNode = nodes[nodes.Count - NodeCount];
							if ( previousNode.isActive() )
							{
								NavigationNode.link( node, previousNode );
							}

							if ( x > 0 )
							{
								NavigationNode previousDiagonalNode = nodes[nodes.Count - NodeCount - 1];
								if ( previousDiagonalNode.isActive() )
								{
									NavigationNode.link( node, previousDiagonalNode );
								}
							}

							// Stops the forward diagonal on the last column, where Count -
							// NodeCount + 1 would reach the first node of the current row.
							if ( x < NodeCount - 1 )
							{
								NavigationNode nextDiagonalNode = nodes[nodes.Count - NodeCount + 1];
								if ( nextDiagonalNode.isActive() )
								{
									NavigationNode.link( node, nextDiagonalNode );
								}
							}
						}
					}
					else
					{
						node.setEnabled( false );
					}

					// Set even for disabled nodes so the next node in the row sees an inactive
					// neighbour and does not link to it.
					oldNode = node;

					// Add the new node to the grid
					getCell( getCellIndices( node.getPosition() ) ).addNode( node );
					nodes.Add( node );
				}
			}

			// Delete any leftover invalid nodes
			deleteInvalidNodes();

			debugTimer.log( "Generated nav graph: " + NodeCount + "x" + NodeCount + " nodes" );
		}

		// Adds a new node at the given position
		public NavigationNode addNode( Vector3 position )
		{
			NavigationNode node = new NavigationNode( position );
			getCell( getCellIndices( position ) ).addNode( node );
			return node;
		}

		// Removes a node from the graph
		public void removeNode( NavigationNode node )
		{
			node.destroy();
			getCell( getCellIndices( node.getPosition() ) ).remove( node );
		}

		// Finds the nearest active node
		public NavigationNode findNearestNode( Vector3 position, int flags = 0, object excludedObject = null )
		{
			Vector2 position2D = new Vector2( position.x, position.z );
			// Searches only the cells overlapping a square of one node spacing around the
			// position, so a node farther away in an unsearched cell is never returned.
			Vector2 extents = new Vector2( Separation, Separation );

			Vector2i minCellIndices = getCellIndices( position2D - extents );
			Vector2i maxCellIndices = getCellIndices( position2D + extents );

			NavigationNode nearestNode = null;
			float minSqrDistance = float.MaxValue;
			for ( int x = minCellIndices.x; x <= maxCellIndices.x; ++x )
			{
				for ( int y = minCellIndices.y; y <= maxCellIndices.y; ++y )
				{
					List<NavigationNode> nodes = getCell( x, y ).getNodes();
					for ( int i = 0; i < nodes.Count; ++i )
					{
						NavigationNode node = nodes[i];
						if ( node.isActive() || ( flags & FlagIncludeInactive ) != 0 )
						{
							// Nodes whose tag is the excluded object are skipped; a null
							// excludedObject skips nothing.
							if ( excludedObject == null || node.getTag() != excludedObject )
							{
								float sqrDistance = ( node.getPosition() - position ).sqrMagnitude;
								if ( nearestNode == null || sqrDistance < minSqrDistance )
								{
									minSqrDistance = sqrDistance;
									nearestNode = node;
								}
							}
						}
					}
				}
			}

			return nearestNode;
		}

		// Snaps the nodes around the given position to match the floor
		public void snapNodesToFloor( Vector3 position, float radius )
		{
			Vector2 position2D = new Vector2( position.x, position.z );
			// The box is widened by one spacing beyond the radius; only nodes strictly inside the
			// sphere are moved.
			Vector2 extents = new Vector2( Separation + radius, Separation + radius );

			Vector2i minCellIndices = getCellIndices( position2D - extents );
			Vector2i maxCellIndices = getCellIndices( position2D + extents );

			float sqrRadius = radius * radius;
			for ( int x = minCellIndices.x; x <= maxCellIndices.x; ++x )
			{
				for ( int y = minCellIndices.y; y <= maxCellIndices.y; ++y )
				{
					List<NavigationNode> nodes = getCell( x, y ).getNodes();
					for ( int i = 0; i < nodes.Count; ++i )
					{
						NavigationNode node = nodes[i];
						if ( node.isActive() )
						{
							float sqrDistance = ( node.getPosition() - position ).sqrMagnitude;
							if ( sqrDistance < sqrRadius )
							{
								Vector3 floorPosition;
								if ( PhysicsUtil.findFloor( node.getPosition(), out floorPosition ) )
								{
									node.setPosition( floorPosition );
								}
								else
								{
									Debug.LogWarning( "snapNodesToFloor, could not find floor for position: " + node.getPosition() );
								}
							}
						}
					}
				}
			}
		}


		// Finds all accessible nodes in a circular region
		public List<NavigationNode> findNearestNodes( Vector3 position, float radius )
		{
			Vector2 position2D = new Vector2( position.x, position.z );
			// Unlike findNearestNode, inactive nodes are included here; the distance test is
			// spherical and strictly less than the radius.
			Vector2 extents = new Vector2( Separation + radius, Separation + radius );

			Vector2i minCellIndices = getCellIndices( position2D - extents );
			Vector2i maxCellIndices = getCellIndices( position2D + extents );

			List<NavigationNode> affectedNodes = new List<NavigationNode>();
			float sqrRadius = radius * radius;
			for ( int x = minCellIndices.x; x <= maxCellIndices.x; ++x )
			{
				for ( int y = minCellIndices.y; y <= maxCellIndices.y; ++y )
				{
					List<NavigationNode> nodes = getCell( x, y ).getNodes();
					foreach ( NavigationNode node in nodes )
					{
						float sqrDistance = ( node.getPosition() - position ).sqrMagnitude;
						if ( sqrDistance < sqrRadius )
						{
							affectedNodes.Add( node );
						}
					}
				}
			}

			return affectedNodes;
		}

		public NavigationPath calculatePath( Character character, Vector3 startPosition, Vector3 endPosition, int flags )
		{
			return mAStar.calculatePath( this, character, startPosition, endPosition, flags );
		}


		public void addBlocker( Vector3 position, float radius )
		{
			addRemoveBlocker( position, radius, true );
		}

		public void removeBlocker( Vector3 position, float radius )
		{
			addRemoveBlocker( position, radius, false );
		}

		private void addRemoveBlocker( Vector3 position, float radius, bool add )
		{
			// A zero or negative radius changes no node but still requests a cache refresh.
			if ( radius > 0.0f )
			{
				Vector2 position2D = new Vector2( position.x, position.z );
				Vector2 extents = new Vector2( Separation + radius, Separation + radius );

				Vector2i minCellIndices = getCellIndices( position2D - extents );
				Vector2i maxCellIndices = getCellIndices( position2D + extents );

				float sqrRadius = radius * radius;
				for ( int x = minCellIndices.x; x <= maxCellIndices.x; ++x )
				{
					for ( int y = minCellIndices.y; y <= maxCellIndices.y; ++y )
					{
						List<NavigationNode> nodes = getCell( x, y ).getNodes();
						for ( int i = 0; i < nodes.Count; ++i )
						{
							NavigationNode node = nodes[i];

							// NOTE: Use only x and z for the distance calculation so that the blocked area is cylindrical, not spherical
							Vector3 delta = node.getPosition() - position;
							delta.y = 0.0f;
							float sqrDistance = delta.sqrMagnitude;
							// Uses <= so a node exactly on the radius counts; add and remove must
							// use the same position and radius to stay balanced.
							if ( sqrDistance <= sqrRadius )
							{
								if ( add )
								{
									node.addBlocker();
								}
								else
								{
									node.removeBlocker();
								}
							}
						}
					}
				}
			}

			// Always marks the exterior graph dirty, even when this graph is the interior one.
			requestUpdateCache();
		}


		// Delete disabled nodes
		private void deleteInvalidNodes()
		{
			foreach ( NavigationCell cell in mCells )
			{
				// Iterates over a copy because cell.remove changes the cell's list during the
				// loop.
				List<NavigationNode> nodes = new List<NavigationNode>( cell.getNodes() );
				foreach ( NavigationNode node in nodes )
				{
					if ( node.getLinkCount() == 0 || !node.isActive() )
					{
						cell.remove( node );
					}
				}
			}
		}

		public Vector2i getCellIndices( Vector3 position )
		{
			return getCellIndices( new Vector2( position.x, position.z ) );
		}

		public Vector2i getCellIndices( Vector2 position )
		{
			float extent = GraphSize / 2.0f;
			Vector2 graphMin = mPosition - new Vector2( extent, extent );
			// Positions outside the graph are clamped to the border cells, so callers never index
			// out of range.
			int xIndex = Mathf.Clamp( (int) ( ( position.x - graphMin.x ) / CellSize ), 0, CellCount - 1 );
			int yIndex = Mathf.Clamp( (int) ( ( position.y - graphMin.y ) / CellSize ), 0, CellCount - 1 );
			return new Vector2i( xIndex, yIndex );
		}

		public NavigationCell getCell( Vector2i pos )
		{
			return mCells[pos.x, pos.y];
		}

		public NavigationCell getCell( int x, int y )
		{
			return mCells[x, y];
		}


		private void updateAirlockDistances()
		{
			PerformanceTimer debugTimer = new PerformanceTimer( "Airlock Distances", 2 );
			debugTimer.start();

			clearAirlockDistances();

			// For every active airlock, walk out from it
			List<Module> airlocks = Module.getCategoryModules( Module.Category.Airlock );
			if ( airlocks != null )
			{
				for ( int i = 0; i < airlocks.Count; ++i )
				{
					Module airlock = airlocks[i];
					if ( airlock.isBuilt() )
					{
						expandAirlockDistance( airlock );
					}
				}
			}

			debugTimer.stop();
		}


		private void expandAirlockDistance( Module airlock )
		{
			// Find the nearest node outside of the airlock
			NavigationNode nearestExteriorNode = findNearestNode( airlock.getPosition() - airlock.getRadius() * airlock.getTransform().forward );
			if ( nearestExteriorNode != null )
			{
				// Create a list of nodes to expand from
				List<NavigationNode> nodesToExpand = new List<NavigationNode>( 128 );

				// Expand outwards from the nearest node, adding new airlock distances as we go
				nearestExteriorNode.addAirlockDistance( new AirlockDistance( airlock, 0 ) );
				float threshold = NavigationGraph.Separation;
				nodesToExpand.Add( nearestExteriorNode );
				// Breadth-first expansion in rings; each ring adds one Separation, so distances
				// are ring count times 3.9 and expansion stops before 100 units (about 25 rings).
				while ( nodesToExpand.Count > 0 && threshold < 100.0f )
				{
					int previousNodeToExpandCount = nodesToExpand.Count;
					// Only the nodes present at the start of the pass are expanded; ones added
					// during it form the next ring.
					for ( int i = 0; i < previousNodeToExpandCount; ++i )
					{
						// Expand to the links of this node
						NavigationNode nodeToExpand = nodesToExpand[i];
						NavigationNode[] links = nodeToExpand.getLinks();
						foreach ( NavigationNode link in links )
						{
							if ( link.isActive() && !link.containsAirlockDistance( airlock ) )
							{
								link.addAirlockDistance( new AirlockDistance( airlock, threshold ) );
								nodesToExpand.Add( link );
							}
						}
					}


					// Get rid of processed nodes
					nodesToExpand.RemoveRange( 0, previousNodeToExpandCount );

					threshold += NavigationGraph.Separation;
				}
			}
		}

		private void updateColors()
		{
			PerformanceTimer debugTimer = new PerformanceTimer( "Colors", 2 );
			debugTimer.start();

			// Invalidate all the current state
			mNavigationColorList.invalidateAll();

			// Go out a little bit beyond the mouth of each active exit airlock to find one of the reachable areas
			List<Module> airlocks = Module.getCategoryModules( Module.Category.Airlock );
			if ( airlocks != null && airlocks.Count > 0 )
			{
				for ( int i = 0; i < airlocks.Count; ++i )
				{
					Module airlock = airlocks[i];
					if ( airlock.isBuilt() )
					{
						expandColorSeed( airlock.getPosition() - airlock.getRadius() * airlock.getTransform().forward );
					}
				}
			}

			// Always make sure you're standing in a valid area
			Character character = Character.getFirstCharacter();
			if ( character != null )
			{
				expandColorSeed( character.getPosition() );
			}

			debugTimer.stop();
		}


		private void expandColorSeed( Vector3 position )
		{
			NavigationNode node = findNearestNode( position );
			// A seed already coloured by an earlier flood is skipped, so connected exits share one
			// colour.
			if ( node != null && node.getColorIndex() == -1 )
			{
				NavigationColor color = mNavigationColorList.addColor();

				// Expand
				Queue<NavigationNode> nodesToExpand = new Queue<NavigationNode>();
				node.setNavigationColor( color );
				nodesToExpand.Enqueue( node );
				while ( nodesToExpand.Count > 0 )
				{
					NavigationNode currentNode = nodesToExpand.Dequeue();
					int linkCount = currentNode.getLinkCount();
					NavigationNode[] links = currentNode.getLinks();
					for ( int i = 0; i < linkCount; ++i )
					{
						NavigationNode nextNode = links[i];
						// Only active nodes are flooded, so blocked or disabled nodes separate
						// regions into different colours.
						if ( nextNode.isActive() && nextNode.getColorIndex() == -1 )
						{
							nextNode.setNavigationColor( color );
							nodesToExpand.Enqueue( nextNode );
						}
					}
				}
			}
		}

		// Gets the color ID of the exterior navigation node closest to the position
		public static int getExteriorColorIndex( Vector3 position )
		{
			NavigationNode nearestExteriorNode = mExterior.findNearestNode( position );
			if ( nearestExteriorNode != null )
			{
				return nearestExteriorNode.getColorIndex();
			}

			// -1 means no node found nearby or the node lies in no flooded region, i.e.
			// unreachable.
			return -1;
		}

		// Checks to see if the position is in a reachable part of the map
		public static bool isExteriorLocationReachable( Vector3 position )
		{
			return getExteriorColorIndex( position ) != -1;
		}


		public void clearAirlockDistances()
		{
			// Walk through and delete existing airlock distance
			for ( int x = 0; x < CellCount; ++x )
			{
				for ( int y = 0; y < CellCount; ++y )
				{
					List<NavigationNode> nodes = mCells[x, y].getNodes();
					for ( int i = 0; i < nodes.Count; ++i )
					{
						nodes[i].clearAirlockDistances();
					}
				}
			}
		}

		private void updateCache()
		{
			// At most one of the two refreshes runs per call, spreading the work across frames;
			// colours always come first.
			if ( mColorUpdatePending )
			{
				updateColors();
				mColorUpdatePending = false;
			}
			else if ( mAirlockDistanceUpdatePending )
			{
				// Airlock distance can be done independently from the colors, so you can get gradual updates in this way
				updateAirlockDistances();
				mAirlockDistanceUpdatePending = false;
			}
		}

		public static void update()
		{
			// NOTE: The exterior and interior cache can be updated at different and independent rates currently
			mExterior.updateCache();

			// Path requests are advanced only while AStar reports work pending.
			if ( mAStar.isBusy() )
			{
				mAStar.update();
			}
		}

		public static void requestUpdateCache()
		{
			mExterior.mColorUpdatePending = true;
			mExterior.mAirlockDistanceUpdatePending = true;
		}

		public static AStar getAStar()
		{
			return mAStar;
		}
	}

}
