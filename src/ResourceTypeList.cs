/*
 * Registers one instance each of Metal, Bioplastic and Spares; lookups match them by class name.
 */
namespace Planetbase
{
	public class ResourceTypeList : TypeList<ResourceType, ResourceTypeList>
	{
		public ResourceTypeList()
		{
			mTypeList.Add( new Metal() );
			mTypeList.Add( new Bioplastic() );
			mTypeList.Add( new Spares() );
		}
	}

	public class Metal : ResourceType
	{
	}

	public class Bioplastic : ResourceType
	{
	}

	public class Spares : ResourceType
	{
	}
}
