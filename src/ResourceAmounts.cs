/*
 * Keeps a list of type-and-amount pairs. add merges into an existing entry, so each type appears
 * once, and remove subtracts and drops the entry when it falls to zero or below. clone copies the
 * entries into new objects, so editing the copy leaves the original alone. serialize writes one
 * integer child per entry, named by the resource type's class name, and deserialize looks each
 * child up by that name in the type list and adds it to what is already held.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace Planetbase
{
	/// <summary>
	/// Amounts by resource type, one entry a type.
	/// </summary>
	public class ResourceAmounts : IEnumerable<ResourceAmount>
	{
		private List<ResourceAmount> mAmounts = new List<ResourceAmount>();
		private string mName;

		public void add( ResourceType resourceType, int amount )
		{
			// Adding 0 to a type that is not yet held still creates an entry with amount 0.
			ResourceAmount resourceAmount = find( resourceType );
			if ( resourceAmount != null )
			{
				resourceAmount.setAmount( resourceAmount.getAmount() + amount );
			}
			else
			{
				mAmounts.Add( new ResourceAmount( resourceType, amount ) );
			}
		}

		// An entry that reaches zero is dropped.
		public void remove( ResourceType resourceType, int amount )
		{
			// Removing a type that is not held does nothing.
			ResourceAmount resourceAmount = find( resourceType );
			if ( resourceAmount != null )
			{
				resourceAmount.setAmount( resourceAmount.getAmount() - amount );
				// For example, removing 5 from an entry of 3 leaves -2, so the entry is removed
				// rather than kept negative.
				if ( resourceAmount.getAmount() <= 0 )
				{
					mAmounts.Remove( resourceAmount );
				}
			}
		}

		private ResourceAmount find( ResourceType resourceType )
		{
			return mAmounts.Find( resourceAmount => resourceAmount.getResourceType() == resourceType );
		}

		public bool containsResourceType( ResourceType resourceType )
		{
			return find( resourceType ) != null;
		}

		public bool isEmpty()
		{
			// This counts entries, not amounts, so a zero entry created by add makes the list
			// non-empty.
			return mAmounts.Count == 0;
		}

		public int getTotalAmount()
		{
			int total = 0;
			foreach ( ResourceAmount resourceAmount in mAmounts )
			{
				total += resourceAmount.getAmount();
			}
			return total;
		}

		public ResourceAmounts clone()
		{
			ResourceAmounts amounts = new ResourceAmounts();
			amounts.mName = mName;
			foreach ( ResourceAmount resourceAmount in mAmounts )
			{
				amounts.add( resourceAmount.getResourceType(), resourceAmount.getAmount() );
			}
			return amounts;
		}

		public void setName( string name )
		{
			mName = name;
		}

		public IEnumerator<ResourceAmount> GetEnumerator()
		{
			return mAmounts.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void serialize( XmlNode parent, string name )
		{
			XmlNode node = Serialization.createNode( parent, name, null );
			foreach ( ResourceAmount resourceAmount in mAmounts )
			{
				Serialization.serializeInt( node, resourceAmount.getResourceType().GetType().Name, resourceAmount.getAmount() );
			}
		}

		public void deserialize( XmlNode node )
		{
			// Values are added to existing entries, so deserializing into a non-empty instance
			// sums with what it already holds.
			foreach ( XmlNode amountNode in node.ChildNodes )
			{
				add( TypeList<ResourceType, ResourceTypeList>.find( amountNode.Name ), Serialization.deserializeInt( amountNode ) );
			}
		}
	}
}
