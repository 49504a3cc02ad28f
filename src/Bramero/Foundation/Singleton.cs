/*
 * On first access, Instance builds T with its parameterless constructor, using a second null check
 * inside the lock so only one thread creates it. Restart drops the cached instance, so the next
 * access builds a fresh one.
 */
namespace Bramero.Foundation
{
	/// <summary>
	/// Supports multithreaded lazy initialization. Thread-safe singleton.
	/// </summary>
	public class Singleton<T> where T : class, new()
	{
		private static volatile T instance;
		private static object lockObj = new object();

		public static T Instance {
			get {
				if (instance == null) {
					lock (lockObj) {
						if (instance == null) {
							instance = new T();
						}
					}
				}

				return instance;
			}
		}

		protected Singleton() { }

		public static void Restart()
		{
			instance = null;
		}
	}
}
