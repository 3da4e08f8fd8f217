/*
 * A resource type paired with a mutable amount; ResourceAmounts changes the amount in place
 * through setAmount instead of replacing the entry.
 */
namespace Planetbase
{
	public class ResourceAmount
	{
		private ResourceType mResourceType;
		private int mAmount;

		public ResourceAmount( ResourceType resourceType, int amount )
		{
			mResourceType = resourceType;
			mAmount = amount;
		}

		public ResourceType getResourceType()
		{
			return mResourceType;
		}

		public int getAmount()
		{
			return mAmount;
		}

		public void setAmount( int amount )
		{
			mAmount = amount;
		}
	}
}
