/*
 * Checks colonist behaviour through public results only (return values, target resources,
 * targeters and alert queries), relying on GameTest to destroy the objects and reset the alert and
 * singletons after each test.
 */
using Planetbase;
using Xunit;

public class ColonistTests : GameTest
{
	[Fact]
	public void TransformerRuleSendsAWorkerForTheMostPlentifulNeedOfTheNearestTransformerUnderItsLimit()
	{
		AiRule rule = new AiRuleGoLoadResourcesForTransformers();
		Character worker = make( new Character( specialization<Worker>(), Location.Interior ) );
		Character medic = make( new Character( specialization<Medic>(), Location.Interior ) );
		// The assertions below show near, at x = 5, needing metal and bioplastic and making
		// Spares, and far, at x = 50, needing only metal.
		ConstructionComponent near = make( new ConstructionComponent( amounts( 1, 0 ), amounts( 1, 1 ), type<Spares>() ), 5, 0 );
		ConstructionComponent far = make( new ConstructionComponent( amounts( 1, 0 ), amounts( 1, 0 ), type<Bioplastic>() ), 50, 0 );
		near.onBuilt();
		far.onBuilt();
		new Resource( type<Metal>() );
		new Resource( type<Bioplastic>() );
		new Resource( type<Bioplastic>() );

		// A medic is turned away while a worker gets a job, so the rule checks the specialization.
		Assert.False( rule.update( medic ) );
		Assert.True( rule.update( worker ) );
		// Two bioplastic against one metal makes bioplastic the pick for near.
		Assert.Same( type<Bioplastic>(), worker.getIndirectTargetResource().getResourceType() );
		Assert.True( near.anyTargeters() );
		Assert.False( rule.update( worker ) );

		// A limit of one with one Spares already present puts near at its limit, so the next
		// worker skips it for far and its only need, metal.
		Singleton<ManufactureLimits>.getInstance().setLimit( type<Spares>(), 1 );
		new Resource( type<Spares>() );
		Character second = make( new Character( specialization<Worker>(), Location.Interior ) );
		Assert.True( rule.update( second ) );
		Assert.Same( type<Metal>(), second.getIndirectTargetResource().getResourceType() );
		Assert.True( far.anyTargeters() );
	}

	[Fact]
	public void AlertInterruptsFetchingAndClosesTheOutsideUntilCleared()
	{
		Connection connection = make( new Connection( amounts( 1, 0 ) ) );
		connection.onUserPlaced();
		Character worker = make( new Character( specialization<Worker>(), Location.Exterior ) );
		Resource resource = new Resource( type<Metal>() );
		worker.fetch( resource, connection );

		SecurityManager securityManager = Singleton<SecurityManager>.getInstance();
		securityManager.setAlertState( AlertState.RedAlert );
		// Red alert is expected to cancel the exterior worker's fetch at once, clearing its target
		// resource and both targets' targeter lists.
		Assert.Null( worker.getIndirectTargetResource() );
		Assert.False( connection.anyTargeters() || resource.anyTargeters() );
		Assert.False( securityManager.isGoingOutsideAllowed() );

		securityManager.setAlertState( AlertState.NoAlert );
		Assert.True( securityManager.isGoingOutsideAllowed() );
	}

	[Fact]
	public void SpecializationsRespondToYellowAndRedAlert()
	{
		SecurityManager securityManager = Singleton<SecurityManager>.getInstance();
		Assert.False( securityManager.isSpecializationOnAlert( specialization<Medic>() ) );

		securityManager.setAlertState( AlertState.YellowAlert );
		Assert.True( securityManager.isSpecializationOnAlert( specialization<Medic>() ) );
		Assert.True( securityManager.isSpecializationOnAlert( specialization<Guard>() ) );
		Assert.False( securityManager.isSpecializationOnAlert( specialization<Worker>() ) );
		// At yellow alert guards combat while workers flee; red alert turns workers to combat.
		Assert.True( securityManager.isSpecializationCombating( specialization<Guard>() ) );
		Assert.False( securityManager.isSpecializationFleeing( specialization<Guard>() ) );
		Assert.False( securityManager.isSpecializationCombating( specialization<Worker>() ) );
		Assert.True( securityManager.isSpecializationFleeing( specialization<Worker>() ) );

		securityManager.setAlertState( AlertState.RedAlert );
		Assert.True( securityManager.isSpecializationCombating( specialization<Worker>() ) );
		Assert.False( securityManager.isSpecializationFleeing( specialization<Worker>() ) );
	}
}
