/*
 * Follows a buildable from placement through material delivery and building, and checks its XML
 * round trip, recycle amounts, the search for sites awaiting a resource, and predicted costs that
 * count other characters' deliveries; positions come from make's x and z.
 */
using System.Collections.Generic;
using System.Xml;
using Planetbase;
using Xunit;

public class ConstructionTests : GameTest
{
	[Fact]
	public void PlacedConnectionTakesPendingMaterialsAndConsumesThemWhileBuilding()
	{
		Connection connection = make( new Connection( amounts( 2, 1 ) ) );
		connection.onUserPlaced();
		Assert.Equal( BuildableState.Placed, connection.getState() );
		Assert.True( connection.isAwaitingMaterials() );

		connection.addConstructionMaterial( make( new Resource( type<Spares>() ) ) );
		// Spares is not in the cost, so the pending total stays 2 metal plus 1 bioplastic, 3.
		Assert.Equal( 3, connection.getPendingConstructionCosts().getTotalAmount() );
		Resource[] materials = { new Resource( type<Metal>() ), new Resource( type<Metal>() ), new Resource( type<Bioplastic>() ) };
		foreach ( Resource material in materials )
		{
			connection.addConstructionMaterial( material );
		}
		Assert.False( connection.isAwaitingMaterials() );
		Assert.True( connection.isAwaitingBuilder() );

		connection.startBuilding();
		connection.tick( 1 );
		// Without a targeter, startBuilding and tick leave the connection Placed; once a worker
		// targets it, the same steps move it to Building.
		Assert.Equal( BuildableState.Placed, connection.getState() );
		connection.addTargeter( make( new Character( specialization<Worker>(), Location.Exterior ) ) );
		connection.startBuilding();
		connection.tick( 1 );
		Assert.Equal( BuildableState.Building, connection.getState() );

		// Three stages: 0.4 of the progress is one stage done, so the last material is used up.
		Assert.False( connection.updateBuild( 3 ) );
		Assert.True( materials[2].isDestroyed() );
		Assert.False( materials[1].isDestroyed() );
		// Starts at 1 because the call that finally returns true leaves the loop without
		// incrementing, so updates counts every call of updateBuild(1).
		int updates = 1;
		while ( !connection.updateBuild( 1 ) )
		{
			++updates;
		}
		// Fits a steady 0.4 per 3 units: four more calls reach about 0.93 and the fifth passes 1.
		Assert.Equal( 5, updates );
		Assert.True( connection.isBuilt() );
		Assert.True( materials[0].isDestroyed() && materials[1].isDestroyed() );
		Assert.Null( connection.getPendingConstructionCosts() );
	}

	[Fact]
	public void SerializeThenDeserializeGivesBackTheBuildable()
	{
		Singleton<DebugManager>.getInstance().setShowExtraDescriptionInfo( true );
		Connection connection = make( new Connection( amounts( 2, 1 ) ) );
		connection.onUserPlaced();
		connection.addConstructionMaterial( new Resource( type<Metal>() ) );
		connection.setEnabled( false );
		connection.updateBuild( 1 );

		// Only the in-memory document is used; endSave is never called, so no file is written.
		XmlNode root = Serialization.beginSave( "unused.xml", "root" );
		connection.serialize( root, "connection" );
		Connection loaded = make( new Connection( amounts( 2, 1 ) ) );
		loaded.deserialize( root["connection"] );
		Assert.False( loaded.isEnabled() );
		Assert.Equal( BuildableState.Placed, loaded.getState() );
		Assert.Equal( connection.getBuildProgress(), loaded.getBuildProgress() );
		// One of the two metals was delivered, so 3 - 1 = 2 remain, the bioplastic among them.
		Assert.Equal( 2, loaded.getPendingConstructionCosts().getTotalAmount() );
		Assert.True( loaded.getPendingConstructionCosts().containsResourceType( type<Bioplastic>() ) );
		Assert.Contains( "State: Placed\n", loaded.getDescription() );
		Assert.Contains( "Construction materials: Metal\n", loaded.getDescription() );
	}

	[Fact]
	public void RecyclingGivesTwoThirdsRoundedOnceBuiltAndLeavesTheCost()
	{
		Connection connection = make( new Connection( amounts( 5, 1 ) ) );
		Assert.Null( connection.calculateRecycleAmounts() );
		connection.onBuilt();
		Dictionary<ResourceType, int> recycled = new Dictionary<ResourceType, int>();
		foreach ( ResourceAmount resourceAmount in connection.calculateRecycleAmounts() )
		{
			recycled[resourceAmount.getResourceType()] = resourceAmount.getAmount();
		}
		// Two thirds, rounded: 5 gives 3.33, so 3, and 1 gives 0.67, so 1; the cost of 6 is
		// unchanged.
		Assert.Equal( 3, recycled[type<Metal>()] );
		Assert.Equal( 1, recycled[type<Bioplastic>()] );
		Assert.Equal( 6, connection.calculateCost().getTotalAmount() );
	}

	[Fact]
	public void FindAwaitingMaterialsChoosesByDistanceWithBiasAndStaysInsideDuringAlert()
	{
		Character inside = make( new Character( specialization<Worker>(), Location.Interior ) );
		Character outside = make( new Character( specialization<Worker>(), Location.Exterior ) );
		Connection construction = make( new Connection( amounts( 1, 0 ) ), 10, 0 );
		ConstructionComponent component = make( new ConstructionComponent( amounts( 1, 0 ), null, null ), 0, 25 );
		construction.onUserPlaced();
		component.onUserPlaced();

		// The inside worker gets the component at distance 25 over the connection at 10, so
		// distance alone does not decide; the outside worker gets the nearer connection.
		Assert.Same( component, Buildable.findAwaitingMaterials( inside, type<Metal>() ) );
		Assert.Same( construction, Buildable.findAwaitingMaterials( outside, type<Metal>() ) );
		Assert.Null( Buildable.findAwaitingMaterials( outside, type<Bioplastic>() ) );
		// Without a type every waiting site is listed, here nearest first from the origin.
		Assert.Equal( new Buildable[] { construction, component }, Buildable.findAwaitingMaterials( outside ) );

		Singleton<SecurityManager>.getInstance().setAlertState( AlertState.YellowAlert );
		// During a yellow alert the connection is no longer offered, even to the outside worker.
		Assert.Same( component, Buildable.findAwaitingMaterials( outside, type<Metal>() ) );
		Assert.Equal( new Buildable[] { component }, Buildable.findAwaitingMaterials( outside ) );
	}

	[Fact]
	public void PredictedCostsCountOtherCharactersCarryingOrFetching()
	{
		Connection connection = make( new Connection( amounts( 2, 1 ) ) );
		connection.onUserPlaced();
		Character self = make( new Character( specialization<Worker>(), Location.Exterior ) );
		Character fetcher = make( new Character( specialization<Worker>(), Location.Exterior ) );
		Character carrier = make( new Character( specialization<Worker>(), Location.Exterior ) );
		Resource fetched = new Resource( type<Metal>() );
		self.fetch( new Resource( type<Metal>() ), connection );
		fetcher.fetch( fetched, connection );
		carrier.fetch( new Resource( type<Bioplastic>() ), connection );
		carrier.pickUpResource();

		ResourceAmounts predicted = connection.getPredictedPendingConstructionCosts( self );
		// Self's own fetch is not subtracted: 3 minus the fetcher's metal and the carrier's
		// bioplastic leaves 1 metal, while real pending costs stay 3 because nothing was
		// delivered.
		Assert.Equal( 1, predicted.getTotalAmount() );
		Assert.False( predicted.containsResourceType( type<Bioplastic>() ) );
		Assert.Equal( 3, connection.getPendingConstructionCosts().getTotalAmount() );

		fetched.destroy();
		// Destroying the fetched resource drops that delivery from the prediction, giving 2.
		Assert.Equal( 2, connection.getPredictedPendingConstructionCosts( self ).getTotalAmount() );
	}
}
