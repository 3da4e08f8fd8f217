/*
 * Registers the three milestone kinds in the type list; the profile records them per planet by
 * index.
 */
namespace Planetbase
{
	public class MilestoneList : TypeList<Milestone, MilestoneList>
	{
		public MilestoneList()
		{
			mTypeList.Add( new FirstHarvest() );
			mTypeList.Add( new TenColonists() );
			mTypeList.Add( new SelfSufficient() );
		}
	}

	public class FirstHarvest : Milestone
	{
	}

	public class TenColonists : Milestone
	{
	}

	public class SelfSufficient : Milestone
	{
	}
}
