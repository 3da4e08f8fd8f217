/*
 * A module is a construction with a category. getCategoryModules scans the shared construction
 * list for modules of one category, creating its result list only at the first match, so callers
 * must check the result for null.
 */
using System.Collections.Generic;

namespace Planetbase
{
	public class Module : Construction
	{
		public enum Category
		{
			Airlock
		}

		private Category mCategory;

		public Module( Category category, ResourceAmounts cost ) : base( cost )
		{
			mCategory = category;
		}

		// Null where no module of the category exists.
		static public List<Module> getCategoryModules( Category category )
		{
			List<Module> modules = null;
			foreach ( Construction construction in mConstructions )
			{
				Module module = construction as Module;
				if ( module != null && module.mCategory == category )
				{
					if ( modules == null )
					{
						modules = new List<Module>();
					}
					modules.Add( module );
				}
			}
			return modules;
		}
	}
}
