/*
 * Keeps resources in a list, destroys them last-first and round-trips them through XML by type
 * alone: serialize writes one "resource" child per entry holding only its type's class name, and
 * deserialize appends a new resource per child by looking that name up in the resource type list,
 * so order and types come back but nothing else about each resource.
 */
using System.Collections.Generic;
using System.Xml;

namespace Planetbase
{
	/// <summary>
	/// The resources held by something, in the order they were added.
	/// </summary>
	public class ResourceArray
	{
		private List<Resource> mResources = new List<Resource>();

		public void add( Resource resource )
		{
			mResources.Add( resource );
		}

		public int getCount()
		{
			return mResources.Count;
		}

		public Resource getItem( int i )
		{
			return mResources[i];
		}

		public void destroyLast()
		{
			int last = mResources.Count - 1;
			// Destroys before removing, so the resource is still listed while its destroy runs; on
			// an empty array last is -1 and the indexer throws.
			mResources[last].destroy();
			mResources.RemoveAt( last );
		}

		public void destroyAll()
		{
			while ( mResources.Count > 0 )
			{
				destroyLast();
			}
		}

		public override string ToString()
		{
			List<string> names = new List<string>();
			foreach ( Resource resource in mResources )
			{
				names.Add( resource.getResourceType().GetType().Name );
			}
			return string.Join( ", ", names );
		}

		public void serialize( XmlNode parent, string name )
		{
			XmlNode node = Serialization.createNode( parent, name, null );
			foreach ( Resource resource in mResources )
			{
				Serialization.serializeString( node, "resource", resource.getResourceType().GetType().Name );
			}
		}

		// Recreates the resources; they stay held, so nobody takes them as idle.
		public void deserialize( XmlNode node )
		{
			foreach ( XmlNode resourceNode in node.ChildNodes )
			{
				Resource resource = new Resource( TypeList<ResourceType, ResourceTypeList>.find( Serialization.deserializeString( resourceNode ) ) );
				resource.setState( Resource.State.Carried );
				add( resource );
			}
		}
	}
}
