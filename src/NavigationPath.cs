using System.Collections.Generic;
using UnityEngine;

namespace Planetbase
{
	/// <summary>
	/// The result of a path request: finished once the search ends, with its points if a way was
	/// found.
	/// </summary>
	public class NavigationPath
	{
		private List<Vector3> mPoints = new List<Vector3>();
		private bool mFinished = false;
		private bool mFound = false;

		public List<Vector3> getPoints()
		{
			return mPoints;
		}

		public bool isFinished()
		{
			return mFinished;
		}

		public bool isFound()
		{
			return mFound;
		}

		public void finish( List<Vector3> points )
		{
			mFinished = true;
			mFound = points != null;
			if ( mFound )
			{
				mPoints = points;
			}
		}
	}
}
