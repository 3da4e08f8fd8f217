/*
 * Creates one shared T on the first getInstance() call. destroyInstance() runs T's destroy() hook
 * and then clears the instance, so the next getInstance() call builds a new one.
 */
namespace Planetbase
{
	public abstract class Singleton<T> where T : Singleton<T>, new()
	{
		public static T mInstance;

		public static T getInstance()
		{
			if (Singleton<T>.mInstance == null)
			{
				Singleton<T>.mInstance = new T();
			}
			return Singleton<T>.mInstance;
		}

		public virtual void destroy()
		{
		}

		public static void destroyInstance()
		{
			if (Singleton<T>.mInstance != null)
			{
				Singleton<T>.mInstance.destroy();
				Singleton<T>.mInstance = null;
			}
		}
	}
}
