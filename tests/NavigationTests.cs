/*
 * Builds the exterior navigation graph over a generated terrain and checks nodes on high ground,
 * lookups by flag and tag, reachability cut by blockers, airlock distance rings and paths searched
 * over several frames; createGrid sets Terrain.activeTerrain before the graph is made, and
 * GameTest clears both afterwards.
 */
using System.Collections.Generic;
using Planetbase;
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
	private NavigationGraph mGraph = NavigationGraph.getExterior();

	// Flat ground over the whole graph, with a block of the given height from 100 to 160 on x and z.
	private void createGrid( float blockHeight )
	{
		Terrain terrain = new Terrain();
		terrain.position = new Vector3( -400, 0, -400 );
		terrain.cellSize = 10;
		terrain.heights = new float[80, 80];
		// An 80-by-80 map of 10-unit cells from -400 spans -400 to 400; cell 50 starts at -400 +
		// 50 * 10 = 100 and cell 55 ends at 160.
		for ( int x = 50; x < 56; ++x )
		{
			for ( int z = 50; z < 56; ++z )
			{
				terrain.heights[x, z] = blockHeight;
			}
		}
		Terrain.activeTerrain = terrain;
		mGraph.createGrid( Vector3.zero );
	}

	// A wall of blockers along x = 0 across the whole graph.
	private void setWall( bool add )
	{
		// Places 134 blockers, at z = -400, -394, ... 398; the next step, 404, ends the loop.
		for ( float z = -400; z <= 400; z += 6 )
		{
			if ( add )
			{
				mGraph.addBlocker( new Vector3( 0, 0, z ), 4 );
			}
			else
			{
				mGraph.removeBlocker( new Vector3( 0, 0, z ), 4 );
			}
		}
	}

	private static void update()
	{
		// Stops once A* is idle, or after 100 frames so a search that never ends cannot hang the
		// test.
		for ( int frames = 0; frames < 100 && NavigationGraph.getAStar().isBusy(); ++frames )
		{
			NavigationGraph.update();
		}
	}

	[Fact]
	public void GridLeavesNoNodesOnHighGroundAndFindsNodesByFlagsAndTag()
	{
		createGrid( 7.5f );
		// Every point within 25 of (130, 130) lies on the raised block, so no node is found; the
		// same search on flat ground at (-130, -130) finds some.
		Assert.Empty( mGraph.findNearestNodes( new Vector3( 130, 0, 130 ), 25 ) );
		Assert.NotEmpty( mGraph.findNearestNodes( new Vector3( -130, 0, -130 ), 25 ) );

		Vector3 position = new Vector3( 10, 0, 10 );
		NavigationNode node = mGraph.findNearestNode( position );
		node.setTag( this );
		Assert.NotSame( node, mGraph.findNearestNode( position, 0, this ) );
		node.addBlocker();
		Assert.NotSame( node, mGraph.findNearestNode( position ) );
		Assert.Same( node, mGraph.findNearestNode( position, NavigationGraph.FlagIncludeInactive ) );
		node.removeBlocker();

		// (10 + 400) / 10 = 41, so heights[41, 41] is the cell under the node near (10, 10), which
		// snapping lifts to 2.
		Terrain.activeTerrain.heights[41, 41] = 2;
		mGraph.snapNodesToFloor( position, 5 );
		Assert.Equal( 2, node.getPosition().y );
	}

	[Fact]
	public void WallOfBlockersSplitsTheReachableRegionUntilRemoved()
	{
		createGrid( 0 );
		make( new Character( specialization<Worker>(), Location.Exterior ), -50, 0 );
		Connection connection = make( new Connection( amounts( 1, 0 ) ), 50, 0 );
		setWall( true );
		NavigationGraph.update();
		Assert.True( NavigationGraph.isExteriorLocationReachable( new Vector3( -50, 0, 0 ) ) );
		Assert.False( connection.calculateBuildLocationReachable() );

		setWall( false );
		NavigationGraph.update();
		Assert.True( connection.calculateBuildLocationReachable() );
	}

	[Fact]
	public void AirlockDistancesReachOutRingByRingAndStopBefore100Units()
	{
		createGrid( 0 );
		Module airlock = make( new Module( Module.Category.Airlock, amounts( 1, 0 ) ) );
		airlock.onBuilt();
		NavigationGraph.requestUpdateCache();
		NavigationGraph.update();
		NavigationGraph.update();

		float ring = NavigationGraph.Separation;
		// (25, 25) rings out is covered but (26, 0) is not, though the first is about 35 rings
		// away in a straight line, so the reach is counted in rings rather than by distance.
		Assert.True( mGraph.findNearestNode( new Vector3( 25 * ring, 0, 25 * ring ) ).containsAirlockDistance( airlock ) );
		Assert.False( mGraph.findNearestNode( new Vector3( 26 * ring, 0, 0 ) ).containsAirlockDistance( airlock ) );
	}

	[Fact]
	public void PathGoesRoundABlocker()
	{
		createGrid( 0 );
		mGraph.addBlocker( Vector3.zero, 20 );
		NavigationPath path = mGraph.calculatePath( null, new Vector3( -40, 0, 0 ), new Vector3( 40, 0, 0 ), 0 );
		update();
		Assert.True( path.isFound() );
		List<Vector3> points = path.getPoints();
		Assert.Equal( mGraph.findNearestNode( new Vector3( 40, 0, 0 ) ).getPosition(), points[points.Count - 1] );
		Assert.All( points, point => Assert.True( point.magnitude > 20 ) );
	}

	[Fact]
	public void PathIntoAClosedOffRegionIsSearchedOverFramesAndNotFound()
	{
		createGrid( 0 );
		setWall( true );
		NavigationPath path = mGraph.calculatePath( null, new Vector3( -50, 0, 0 ), new Vector3( 50, 0, 0 ), 0 );
		// Right after the request the path is unfinished and A* busy: the search runs over later
		// frames.
		Assert.False( path.isFinished() );
		Assert.True( NavigationGraph.getAStar().isBusy() );
		update();
		Assert.True( path.isFinished() );
		Assert.False( path.isFound() );
		Assert.False( NavigationGraph.getAStar().isBusy() );
	}
}
