using System.Collections.Generic;

namespace Planetbase
{
	/// <summary>
	/// A list of the single instances of a family of types, held by TList's single instance.
	/// </summary>
	public abstract class TypeList<T, TList> : Singleton<TList> where T : class where TList : TypeList<T, TList>, new()
	{
		protected List<T> mTypeList = new List<T>();

		public static List<T> get()
		{
			return getInstance().mTypeList;
		}

		public static T find( string name )
		{
			foreach ( T item in get() )
			{
				if ( item.GetType().Name == name )
				{
					return item;
				}
			}
			return null;
		}

		public static U find<U>() where U : class, T
		{
			return find( typeof( U ).Name ) as U;
		}
	}
}
