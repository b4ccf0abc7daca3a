/*
 * Abstract MonoBehaviour base that requires subclasses to implement Elect.
 */
using UnityEngine;

namespace net.evtanex.Singleton
{
	public abstract class SingletonBase : MonoBehaviour {
		public abstract void Elect();
	}
}
