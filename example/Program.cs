/*
 * Runs a scripted pass through the colony code. It loads the profile and prints its settings and
 * each planet's completed milestones, then lays out a test terrain and the exterior navigation
 * grid. Next it places an airlock, a worker, loose metal and bioplastic, a transformer and a
 * connection, and ticks three frames in which the transformer rule may send the worker for a
 * resource. It then hands idle resources to whatever awaits them and builds the connection. It
 * ends by checking two achievements, toggling the security alert, running a corner-to-corner path
 * search one frame at a time and saving the profile with a new milestone.
 */
using System;
using System.Collections.Generic;
using Planetbase;
using UnityEngine;

/// <summary>
/// The start: does the engine's part of creating the game's objects and running their frames.
/// </summary>
public class Program
{
	/// <summary>
	/// Metal is always added as an entry, even at zero, while bioplastic is added only when
	/// positive, so amounts(2, 0) holds one metal entry of 2 and amounts(1, 1) holds two entries.
	/// </summary>
	private static ResourceAmounts amounts( int metal, int bioplastic )
	{
		ResourceAmounts resourceAmounts = new ResourceAmounts();
		resourceAmounts.add( TypeList<ResourceType, ResourceTypeList>.find<Metal>(), metal );
		if ( bioplastic > 0 )
		{
			resourceAmounts.add( TypeList<ResourceType, ResourceTypeList>.find<Bioplastic>(), bioplastic );
		}
		return resourceAmounts;
	}

	/// <summary>
	/// Puts the object on the ground plane at y = 0 and returns it typed as T, so a new object can
	/// be created, placed and kept in one expression.
	/// </summary>
	private static T place<T>( T selectable, float x, float z ) where T : Selectable
	{
		selectable.getTransform().position = new Vector3( x, 0, z );
		return selectable;
	}

	public static void Main()
	{
		Profile profile = Singleton<Profile>.getInstance();
		profile.load();
		Console.WriteLine( "Language: " + profile.getLanguage() + ", quality " + profile.getQualitySetting() + ", aa " + profile.getAaSetting()
			+ ", music " + profile.getMusicVolumeSetting() + ", sfx " + profile.getSfxVolumeSetting() );
		Console.WriteLine( "Tutorial played: " + profile.isTutorialPlayed() + ", completed: " + profile.isTutorialCompleted() );
		// The loop index i serves as the planet index for isMilestoneCompleted, so milestones are
		// reported in the order of the planet type list.
		List<Planet> planets = TypeList<Planet, PlanetList>.get();
		for ( int i = 0; i < planets.Count; ++i )
		{
			List<string> milestones = new List<string>();
			foreach ( Milestone milestone in TypeList<Milestone, MilestoneList>.get() )
			{
				if ( profile.isMilestoneCompleted( i, milestone ) )
				{
					milestones.Add( milestone.GetType().Name );
				}
			}
			Console.WriteLine( planets[i].GetType().Name + " milestones: " + string.Join( ", ", milestones ) );
		}

		// Flat ground 800 units square with a hill of 20 units on the diagonal.
		Terrain terrain = new Terrain();
		// With 80 by 80 cells of 10 units starting at -400, the terrain spans -400 to 400 on both
		// axes, centred on the origin.
		terrain.position = new Vector3( -400, 0, -400 );
		terrain.cellSize = 10;
		terrain.heights = new float[80, 80];
		// Heights 50 to 55 on both axes are raised; with origin -400 and cell size 10 these sample
		// points lie at world x and z from 100 to 150.
		for ( int x = 50; x < 56; ++x )
		{
			for ( int z = 50; z < 56; ++z )
			{
				terrain.heights[x, z] = 20;
			}
		}
		Terrain.activeTerrain = terrain;
		NavigationGraph.getExterior().createGrid( Vector3.zero );

		// The airlock and the transformer go through onBuilt, and the connection only through
		// onUserPlaced, so the connection is the one left to supply and build further down.
		Module airlock = place( new Module( Module.Category.Airlock, amounts( 2, 0 ) ), 0, 20 );
		airlock.onBuilt();
		Character worker = place( new Character( TypeList<Specialization, SpecializationList>.find<Worker>(), Location.Exterior ), 10, 0 );
		place( new Resource( TypeList<ResourceType, ResourceTypeList>.find<Metal>() ), 5, 5 );
		place( new Resource( TypeList<ResourceType, ResourceTypeList>.find<Metal>() ), 6, 5 );
		place( new Resource( TypeList<ResourceType, ResourceTypeList>.find<Metal>() ), 7, 5 );
		place( new Resource( TypeList<ResourceType, ResourceTypeList>.find<Bioplastic>() ), 5, 8 );
		place( new Resource( TypeList<ResourceType, ResourceTypeList>.find<Bioplastic>() ), 6, 8 );
		// The transformer costs 1 metal, consumes 1 metal and 1 bioplastic, and produces spares;
		// findTransformers lists it only while it is built and enabled.
		ConstructionComponent transformer = place( new ConstructionComponent( amounts( 1, 0 ), amounts( 1, 1 ), TypeList<ResourceType, ResourceTypeList>.find<Spares>() ), 0, 25 );
		transformer.onBuilt();
		Connection connection = place( new Connection( amounts( 2, 1 ) ), 30, 0 );
		connection.onUserPlaced();
		Buildable[] buildables = { airlock, transformer, connection };

		AiRule transformerRule = new AiRuleGoLoadResourcesForTransformers();
		NavigationGraph.requestUpdateCache();
		for ( int frame = 0; frame < 3; ++frame )
		{
			NavigationGraph.update();
			foreach ( Buildable buildable in buildables )
			{
				buildable.tick( 1.0f );
			}
			// update answers true only when the rule gave the worker something to do, and only
			// then is the fetched resource's type printed.
			if ( transformerRule.update( worker ) )
			{
				Console.WriteLine( "Frame " + frame + ": worker sent for " + worker.getIndirectTargetResource().getResourceType().GetType().Name + " for the transformer" );
			}
		}
		Console.WriteLine( "Connection reachable: " + connection.calculateBuildLocationReachable() );

		// As the builders' rules would: deliver the idle resources that the connection awaits, then build it.
		foreach ( Resource resource in new List<Resource>( Resource.mResources ) )
		{
			// Resources that someone already targets, such as the one the worker may have been
			// sent for, are skipped; the others are offered to a buildable awaiting that type, and
			// null means none awaits it.
			Buildable buildable = resource.anyTargeters() ? null : Buildable.findAwaitingMaterials( worker, resource.getResourceType() );
			if ( buildable != null )
			{
				// Marking the resource Carried before handing it over takes it out of the idle
				// resources that goGetResource chooses from.
				resource.setState( Resource.State.Carried );
				buildable.addConstructionMaterial( resource );
				Console.WriteLine( "Delivered " + resource.getResourceType().GetType().Name + " to the " + buildable.GetType().Name );
			}
		}
		connection.addTargeter( worker );
		connection.startBuilding();
		// Each call advances the build by one second and answers true once it is done, so progress
		// is printed for every step except the final one.
		while ( !connection.updateBuild( 1.0f ) )
		{
			Console.WriteLine( "Connection build progress: " + connection.getBuildProgress().ToString( "F2" ) );
		}
		Console.WriteLine( "Connection built: " + connection.isBuilt() );

		Console.WriteLine( "Achievement PlanetaryApprentice: " + new AchievementPlanetaryApprentice().check() );
		Console.WriteLine( "Achievement LinkToTheFuture: " + new AchievementLinkToTheFuture().check() );

		// The alert is set back to NoAlert right after the check, so it does not stay raised for
		// the path search that follows.
		Singleton<SecurityManager>.getInstance().setAlertState( AlertState.RedAlert );
		Console.WriteLine( "Red alert, going outside allowed: " + Singleton<SecurityManager>.getInstance().isGoingOutsideAllowed() );
		Singleton<SecurityManager>.getInstance().setAlertState( AlertState.NoAlert );

		// Goes from near one terrain corner to near the opposite one, with flags 0.
		NavigationPath path = NavigationGraph.getExterior().calculatePath( worker, new Vector3( -300, 0, -300 ), new Vector3( 300, 0, 300 ), 0 );
		int frames = 0;
		// calculatePath already takes the first step, so frames counts only the further graph
		// updates until the path is finished.
		for ( ; !path.isFinished(); ++frames )
		{
			NavigationGraph.update();
		}
		float length = 0;
		List<Vector3> points = path.getPoints();
		// The length sums the straight segments between successive points; with fewer than two
		// points, as when no path is found and the list stays empty, it is 0.
		for ( int i = 1; i < points.Count; ++i )
		{
			length += ( points[i] - points[i - 1] ).magnitude;
		}
		Console.WriteLine( "Path found: " + path.isFound() + ", " + points.Count + " points, length " + length.ToString( "F1" ) + " after " + frames + " more frames" );

		// Planet index 0 is DesertPlanet, the first entry in the planet type list.
		profile.addPlanetMilestone( 0, TypeList<Milestone, MilestoneList>.find<FirstHarvest>() );
		profile.save();
		Console.WriteLine( "Profile saved with " + profile.getTotalMilestoneCount() + " milestones" );
	}
}
