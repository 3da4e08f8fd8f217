using System.Diagnostics;

namespace Planetbase
{
	/// <summary>
	/// Times a piece of work; a named timer prints on stop when it took at least the given
	/// milliseconds.
	/// </summary>
	public class PerformanceTimer
	{
		private Stopwatch mStopwatch = new Stopwatch();
		private string mName;
		private int mMinMilliseconds;

		public PerformanceTimer()
		{
		}

		public PerformanceTimer( string name, int minMilliseconds )
		{
			mName = name;
			mMinMilliseconds = minMilliseconds;
		}

		public void start()
		{
			mStopwatch.Restart();
		}

		public void stop()
		{
			mStopwatch.Stop();
			if ( mStopwatch.ElapsedMilliseconds >= mMinMilliseconds )
			{
				log( mName );
			}
		}

		public void log( string message )
		{
			UnityEngine.Debug.Log( message + " (" + mStopwatch.ElapsedMilliseconds + " ms)" );
		}
	}
}
