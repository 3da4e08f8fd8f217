using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Planetbase;
using UnityEngine;
using Xunit;

// The game keeps static state: registries, singletons and the navigation graphs.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Base of the tests: makes the game's objects and destroys them, and the game's shared state, after
/// each test.
/// </summary>
public abstract class GameTest : IDisposable
{
	private List<Selectable> mCreated = new List<Selectable>();

	// The player's files go to a temporary folder, fixed before the profile first reads its paths.
	[ModuleInitializer]
	internal static void useTemporaryFilesFolder()
	{
		Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
	}

	protected T make<T>( T selectable, float x = 0, float z = 0 ) where T : Selectable
	{
		selectable.getTransform().position = new Vector3( x, 0, z );
		mCreated.Add( selectable );
		return selectable;
	}

	protected static ResourceType type<T>() where T : ResourceType
	{
		return TypeList<ResourceType, ResourceTypeList>.find<T>();
	}

	protected static Specialization specialization<T>() where T : Specialization
	{
		return TypeList<Specialization, SpecializationList>.find<T>();
	}

	protected static ResourceAmounts amounts( int metal, int bioplastic )
	{
		ResourceAmounts resourceAmounts = new ResourceAmounts();
		resourceAmounts.add( type<Metal>(), metal );
		if ( bioplastic > 0 )
		{
			resourceAmounts.add( type<Bioplastic>(), bioplastic );
		}
		return resourceAmounts;
	}

	public void Dispose()
	{
		foreach ( Selectable selectable in mCreated )
		{
			selectable.destroy();
		}
		foreach ( Resource resource in new List<Resource>( Resource.mResources ) )
		{
			resource.destroy();
		}
		Singleton<SecurityManager>.getInstance().setAlertState( AlertState.NoAlert );
		Singleton<SecurityManager>.destroyInstance();
		Singleton<ManufactureLimits>.destroyInstance();
		Singleton<DebugManager>.destroyInstance();
		Singleton<Profile>.destroyInstance();
		NavigationGraph.getExterior().clear();
		Terrain.activeTerrain = null;
	}
}
