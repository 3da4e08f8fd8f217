/*
 * Base class for placeable objects that need materials and build time before use. onUserPlaced
 * sets progress to 0 and copies the cost into pending costs, then addConstructionMaterial stores
 * each delivered resource while taking one unit off the pending costs. Once nothing is pending the
 * buildable awaits a builder, and updateBuild advances progress, destroying delivered materials
 * stage by stage until onBuilt clears materials, costs and the progress indicator. The static
 * finders gather buildables still needing materials, nearest first, and serialize and deserialize
 * persist the state, progress, materials and pending costs.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace Planetbase
{
	public abstract class Buildable : Selectable
	{
		protected static readonly Color ColorPlacing = new Color( 0.5f, 1, 1, 0.5f );
		protected static readonly Color ColorInvalid = new Color( 1, 0, 0, 0.5f );
		protected static readonly Color ColorUnderConstruction = new Color( 0.33f, 0.33f, 0.33f );
		protected static readonly Color ColorPowerOff = new Color( 0.5f, 0.5f, 0.4f );
		protected static readonly Color ColorNoWater = new Color( 0.5f, 0.5f, 1 );
		protected static readonly Color ColorLowOxygen = new Color( 1, 0.5f, 0.5f );
		protected static readonly Color ColorUnlinkable = new Color( 0.25f, 0.25f, 0.25f );
		protected static readonly Color ColorNormal = Color.white;
		protected bool mEnabled = true;
		protected bool mValidPosition = true;
		/// <summary>
		/// Total cost units, set in onPlaced; it divides the build rate and maps progress onto how
		/// many delivered materials should remain.
		/// </summary>
		protected int mBuildStages = 1;
		protected Indicator mBuildProgress;
		protected BuildableState mState;
		/// <summary>
		/// Null until the first accepted delivery; set back to null in onBuilt after its resources
		/// are destroyed.
		/// </summary>
		protected ResourceArray mConstructionMaterials;
		/// <summary>
		/// Amounts still to be delivered; null before onUserPlaced and after onBuilt.
		/// </summary>
		protected ResourceAmounts mPendingConstructionCosts;
		protected List<Indicator> mIndicators;

		public Buildable() : base()
		{
			mIndicators = new List<Indicator>();
			mBuildProgress = new Indicator( StringList.get( "build_progress" ), ResourceList.StaticIcons.Build, IndicatorType.Progress );
			// -1 is the same value onBuilt uses to disable the indicator; onUserPlaced sets it to
			// 0 when the player places the buildable.
			mBuildProgress.setValue( -1 );
			mIndicators.Add( mBuildProgress );
			mPendingConstructionCosts = null;
		}

		override public void destroy()
		{
			base.destroy();
			if ( mConstructionMaterials != null )
			{
				// Materials of an unfinished buildable are set back to Idle rather than destroyed;
				// once built, onBuilt has already destroyed them and nulled the array.
				for ( int i = 0, count = mConstructionMaterials.getCount(); i < count; ++i )
				{
					mConstructionMaterials.getItem( i ).setState( Resource.State.Idle );
				}
			}
			// NOTE: Pending construction resources self-destruct when they can't find their recipient
		}


		virtual public bool isHighPriority()
		{
			return false;
		}

		public BuildableState getState()
		{
			return mState;
		}

		public float getBuildProgress()
		{
			if ( mBuildProgress.isValidValue() )
			{
				return mBuildProgress.getValue();
			}

			return 0;
		}

		public ResourceAmounts getPendingConstructionCosts()
		{
			return mPendingConstructionCosts;
		}

		public ResourceAmounts getPredictedPendingConstructionCosts( Character excludecharacter )
		{
			// Works on a clone so the stored pending costs are untouched;
			// mPendingConstructionCosts must be non-null here, which isAwaitingMaterials ensures
			// for callers in addAwaitingMaterials.
			return predictAmounts( mPendingConstructionCosts.clone(), excludecharacter );
		}

		/// <summary>
		/// Takes from the given amounts what the characters targeting this, other than
		/// excludecharacter, carry or fetch.
		/// </summary>
		protected ResourceAmounts predictAmounts( ResourceAmounts predictedAmounts, Character excludecharacter )
		{
			// Each other Character targeting this subtracts one unit, of the resource it carries
			// or else the one it is heading to fetch. Example: 3 pending units of a type with two
			// other characters carrying that type predicts 1 still needed.
			for ( int i = 0; i < mTargeters.Count; ++i )
			{
				Selectable targeter = mTargeters[i];
				Character character = targeter as Character;
				if ( character != null && excludecharacter != character )
				{
					// Predict the indirect resource so we're not constantly going to pick up a bunch of resources
					Resource loadedResource = character.getLoadedResource();
					if ( loadedResource != null )
					{
						predictedAmounts.remove( loadedResource.getResourceType(), 1 );
					}
					else
					{
						Resource indirectTargetResource = character.getIndirectTargetResource();
						if ( indirectTargetResource != null && !indirectTargetResource.isDestroyed() )
						{
							predictedAmounts.remove( indirectTargetResource.getResourceType(), 1 );
						}
					}
				}
			}

			return predictedAmounts;
		}


		virtual public bool isAwaitingBuilder()
		{
			// Null pending costs count as nothing left to deliver, so a buildable placed through
			// onPlaced alone is ready for a builder at once.
			return mState == BuildableState.Placed && ( mPendingConstructionCosts == null || mPendingConstructionCosts.isEmpty() );
		}

		virtual public bool isAwaitingMaterials()
		{
			return !isDestroyed() && mState == BuildableState.Placed && ( mPendingConstructionCosts != null && ( !mPendingConstructionCosts.isEmpty() ) );
		}

		virtual public bool isHighPriorityConstruction()
		{
			return false;
		}

		public void addConstructionMaterial( Resource resource )
		{
			// A resource whose type is no longer pending is ignored and not kept;
			// mPendingConstructionCosts must be set, which onUserPlaced does.
			if ( mPendingConstructionCosts.containsResourceType( resource.getResourceType() ) )
			{
				if ( mConstructionMaterials == null )
				{
					mConstructionMaterials = new ResourceArray();
				}

				mConstructionMaterials.add( resource );
				mPendingConstructionCosts.remove( resource.getResourceType(), 1 );
			}
		}

		public void onUserPlaced()
		{
			// NOTE: The indicator and costs need to be setup whenever the state changes to user-placed rather than waiting until it's actually in the user-placed state
			mBuildProgress.setValue( 0 );
			// Cloned so that addConstructionMaterial removals work on a separate copy from what
			// calculateCost returns.
			mPendingConstructionCosts = calculateCost().clone();
			onPlaced();
		}

		virtual public void onPlaced()
		{
			mState = BuildableState.Placed;

			if ( mPendingConstructionCosts != null )
			{
				mPendingConstructionCosts.setName( StringList.get( "pending_resources" ) );
			}
			// One stage per cost unit; for example a cost of 2 of one type and 3 of another gives
			// 5 stages.
			mBuildStages = calculateCost().getTotalAmount();
		}

		virtual public void startBuilding()
		{
			mState = BuildableState.Building;
		}

		virtual public void onBuilt()
		{
			mState = BuildableState.Built;
			if ( mConstructionMaterials != null )
			{
				// Get rid of the construction materials
				mConstructionMaterials.destroyAll();
				mConstructionMaterials = null;
			}
			mIndicators.Remove( mBuildProgress );
			mBuildProgress.setValue( -1 ); // Disable self so the UI doesn't update it
			mPendingConstructionCosts = null;
		}

		virtual public bool updateBuild( float timeStep )
		{
			// The progress step shrinks as stages grow, so costlier buildables take proportionally
			// longer.
			if ( mBuildProgress.increase( ( timeStep * 0.4f ) / mBuildStages ) )
			{
				onBuilt();
				return true;
			}

			// Destroy construction materails over phases of new "stages" of completion
			int count = (int)( mBuildStages * mBuildProgress.getValue() );
			// Count is the number of completed stages. With 5 stages and 5 materials: at progress
			// 0.2 count is 1 > 0, so one is destroyed; at 0.4 count is 2 > 1, so another. At most
			// one material goes per call.
			if ( mConstructionMaterials != null && count > ( mBuildStages - mConstructionMaterials.getCount() ) )
			{
				// NOTE: Since the materials are built from the outside in, we always destroy from the outside in
				mConstructionMaterials.destroyLast();
			}
			return false;
		}

		override public string getDescription()
		{
			string description = base.getDescription();
			// State, position and materials are appended only when the debug manager asks for
			// extra info.
			if( Singleton<DebugManager>.getInstance().showExtraDescriptionInfo() )
			{
				description += "State: " + stateToString( mState ) + "\n";
				description += "Position: " + getPosition() + "\n";
				if ( mConstructionMaterials != null )
				{
					description += "Construction materials: " + mConstructionMaterials.ToString() + "\n";
				}
			}
			return description;
		}


		public bool isBuilt()
		{
			return mState == BuildableState.Built;
		}

		virtual public Location getBuildLocation()
		{
			return Location.Exterior;
		}

		public bool calculateBuildLocationReachable()
		{
			// A transformer / module is considered reachable if its in the interior, or the position is in a reachable location in the exterior navigation graph
			return getBuildLocation() != Location.Exterior || NavigationGraph.isExteriorLocationReachable( getPosition() );
		}

		virtual public ResourceAmounts calculateCost()
		{
			return null;
		}


		override public ResourceAmounts calculateRecycleAmounts()
		{
			// Unbuilt buildables yield null, so nothing is returned for them.
			if ( isBuilt() )
			{
				// Return about 2/3 of resources used to construct the station
				ResourceAmounts amounts = calculateCost().clone();
				foreach ( ResourceAmount resourceAmount in amounts )
				{
					// Rounds per type: 3 becomes round(1.998) = 2 and 1 becomes round(0.666) = 1.
					resourceAmount.setAmount( Mathf.RoundToInt( resourceAmount.getAmount() * 0.666f ) );
				}
				return amounts;
			}

			return null;
		}


		override public ICollection<Indicator> getIndicators()
		{
			return mIndicators;
		}

		public bool isEnabled()
		{
			return mEnabled;
		}

		virtual public void setEnabled( bool enabled )
		{
			mEnabled = enabled;
		}

		virtual public bool canBeDisabled()
		{
			return true;
		}

		virtual public void serialize( XmlNode parent, string name )
		{
			// Create base node
			XmlNode node = Serialization.createNode( parent, name, GetType().Name );

			// Serialize basic stuff
			Serialization.serializeBool( node, "enabled", mEnabled );
			// The state is stored as its integer value and progress as the raw indicator value, so
			// -1 is written for a built buildable.
			Serialization.serializeInt( node,"state", (int)mState );
			Serialization.serializeFloat( node,"build-progress", mBuildProgress.getValue() );

			// Serialize construction materials and pending construction costs
			if ( mConstructionMaterials != null )
			{
				mConstructionMaterials.serialize( node, "construction-materials" );
			}
			
			if ( mPendingConstructionCosts != null )
			{
				mPendingConstructionCosts.serialize( node, "pending-construction-costs" );
			}
		}

		/// <summary>
		/// enabled, state and build-progress nodes are read unconditionally; the material and cost
		/// nodes are optional, and when absent the fields keep their current values.
		/// </summary>
		virtual public void deserialize( XmlNode node )
		{
			mEnabled = Serialization.deserializeBool( node["enabled"] );
			mState = (BuildableState)Serialization.deserializeInt( node["state"] );
			mBuildProgress.setValue( Serialization.deserializeFloat( node["build-progress"] ) );

			if ( node["construction-materials"] != null )
			{
				mConstructionMaterials = new ResourceArray();
				mConstructionMaterials.deserialize( node["construction-materials"] );
			}

			if ( node["pending-construction-costs"] != null )
			{
				mPendingConstructionCosts = new ResourceAmounts();
				mPendingConstructionCosts.deserialize( node["pending-construction-costs"] );
			}
		}

		virtual public bool isDamaged( Specialization specialization )
		{
			return false;
		}

		virtual public bool repair( float amount )
		{
			return false;
		}

		public void setValidPosition( bool validPosition )
		{
			mValidPosition = validPosition;
			setColor( ( validPosition ? ColorPlacing : ColorInvalid ), true );
		}

		public bool isValidPosition()
		{
			return mValidPosition;
		}

		virtual public void tick( float timeStep )
		{
			// Revert state back to placed if the building state has been canceled
			if ( mState == BuildableState.Building && !anyTargeters() )
			{
				mState = BuildableState.Placed;
			}
		}
		
		virtual public bool isSurvivable( Character character )
		{
			return false;
		}

		virtual public ResourceType getRepairResource()
		{
			return null;
		}

		virtual public float getRepairRadius()
		{
			return getRadius();
		}

		virtual public float getRepairTime()
		{
			return 60;
		}

		virtual public Vector3 getBuildTarget( Vector3 currentPosition, out Vector3 direction )
		{
			// Unity returns a zero vector when normalizing a near-zero offset, so a caller
			// standing on the centre gets the centre back as the target.
			direction = ( getPosition() - currentPosition ).normalized;
			// The target lies on the line from the centre toward the caller, half a unit beyond
			// the radius.
			Vector3 target = getPosition() - direction * ( getRadius() + 0.5f );
			return target;
		}

		virtual public bool hasPriorityControls( out bool buttonHighPriority )
		{
			buttonHighPriority = false;
			return false;
		}

		static public Buildable findAwaitingMaterials( Character character, ResourceType resourceType )
		{
			Buildable awaitingConstruction = null;
			// Exterior constructions are searched only while going outside is allowed, which
			// SecurityManager allows only with no alert.
			if ( Singleton<SecurityManager>.getInstance().isGoingOutsideAllowed() )
			{
				awaitingConstruction = Construction.findConstructionAwaitingMaterials( character, resourceType );
			}

			Buildable awaitingComponent = ConstructionComponent.findComponentAwaitingMaterials( character, resourceType );

			if ( awaitingConstruction != null && awaitingComponent == null )
			{
				return awaitingConstruction;
			}
			else if ( awaitingConstruction == null && awaitingComponent != null )
			{
				return awaitingComponent;
			}
			else if ( awaitingConstruction != null && awaitingComponent != null )
			{
				// Return the closer one
				float distanceToConstruction = ( awaitingConstruction.getPosition() - character.getPosition() ).magnitude;
				float distanceToComponent = ( awaitingComponent.getPosition() - character.getPosition() ).magnitude;

				// Add a bias to the distance of the item in the other location, to make it a little more likely that they will pick items where they are
				if ( character.getLocation() == Location.Interior )
				{
					// Bias of 20 against the other location. Example: an interior character with a
					// construction 10 away and a component 25 away compares 30 to 25 and picks the
					// component.
					distanceToConstruction += 20.0f;
				}
				else
				{
					distanceToComponent += 20.0f;
				}

				return ( distanceToConstruction < distanceToComponent ? awaitingConstruction : awaitingComponent );
			}
			return null;
		}

		static public IList<Buildable> findAwaitingMaterials( Character character )
		{
			// Create a sorted list based on distance
			SortedList<float, Buildable> awaitingBuildables =
				new SortedList<float, Buildable>( new DuplicateKeyComparer<float>() );

			
			if ( Singleton<SecurityManager>.getInstance().isGoingOutsideAllowed() )
			{
				Construction.findConstructionAwaitingMaterials( character, awaitingBuildables );
			}

			ConstructionComponent.findConstructionAwaitingMaterials( character, awaitingBuildables );

			return awaitingBuildables.Values;
		}

		/// <summary>
		/// Adds the buildables awaiting materials, or only those still needing resourceType where it
		/// is given, keyed by their distance from the character.
		/// </summary>
		protected static void addAwaitingMaterials( IEnumerable<Buildable> buildables, Character character, ResourceType resourceType, SortedList<float, Buildable> awaitingBuildables )
		{
			foreach ( Buildable buildable in buildables )
			{
				// A null resourceType accepts any buildable awaiting materials; otherwise the
				// prediction excludes this character so its own fetch isn't subtracted from what
				// it looks for.
				if ( buildable.isAwaitingMaterials() && ( resourceType == null || buildable.getPredictedPendingConstructionCosts( character ).containsResourceType( resourceType ) ) )
				{
					awaitingBuildables.Add( ( buildable.getPosition() - character.getPosition() ).magnitude, buildable );
				}
			}
		}

		protected static Buildable findNearestAwaitingMaterials( IEnumerable<Buildable> buildables, Character character, ResourceType resourceType )
		{
			SortedList<float, Buildable> awaitingBuildables = new SortedList<float, Buildable>( new DuplicateKeyComparer<float>() );
			addAwaitingMaterials( buildables, character, resourceType, awaitingBuildables );
			// Index 0 holds the smallest distance; an empty list yields null.
			return awaitingBuildables.Count > 0 ? awaitingBuildables.Values[0] : null;
		}


		public static string stateToString( BuildableState state )
		{
			switch ( state ) 
			{
			case BuildableState.Placing:	return "Placing";
			case BuildableState.Placed:		return "Placed";
			case BuildableState.Building:	return "Building";
			case BuildableState.Built:		return "Built";
			}

			// Any state value not matched above, including values read back by deserialize, gives
			// "Unknown".
			return "Unknown";
		}
	}

}
