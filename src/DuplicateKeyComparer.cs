using System;
using System.Collections.Generic;

namespace Planetbase
{
	/// <summary>
	/// Never answers equal, so a SortedList keeps entries with equal keys.
	/// </summary>
	public class DuplicateKeyComparer<T> : IComparer<T> where T : IComparable<T>
	{
		public int Compare( T x, T y )
		{
			int result = x.CompareTo( y );
			return result == 0 ? 1 : result;
		}
	}
}
