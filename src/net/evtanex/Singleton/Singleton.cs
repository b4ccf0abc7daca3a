using UnityEngine;

namespace net.evtanex.Singleton
{
	/// <summary>
	/// The scene's T, or a new one on its own object when there is none. The chosen one is elected.
	/// </summary>
	public static class Singleton<T> where T : SingletonBase
	{
		static T instance;

		public static T Instance {
			get {
				// Also true once the last one was destroyed with its scene.
				if (!instance) {
					instance = Object.FindObjectOfType<T> ();
					if (!instance) {
						instance = new GameObject (typeof(T).Name).AddComponent<T> ();
					}
					instance.Elect ();
				}
				return instance;
			}
		}
	}
}
