/*
 * Registers one instance each of Worker, Medic and Guard; only Guard sets flags, so the others
 * answer false to every hasFlag call.
 */
namespace Planetbase
{
	public class SpecializationList : TypeList<Specialization, SpecializationList>
	{
		public SpecializationList()
		{
			mTypeList.Add( new Worker() );
			mTypeList.Add( new Medic() );
			mTypeList.Add( new Guard() );
		}
	}

	public class Worker : Specialization
	{
	}

	public class Medic : Specialization
	{
	}

	public class Guard : Specialization
	{
		public Guard()
		{
			// Guards combat even outside a red alert.
			mFlags = 32;
		}
	}
}
