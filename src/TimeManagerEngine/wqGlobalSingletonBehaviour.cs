/*
 * Base for a component of which the whole run holds one, kept across scene loads. I and Instance
 * return it, looking it up with FindObjectOfType when asked before its Awake has run. A second copy
 * removes itself in Awake, before its DoAwake would run.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class wqGlobalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T instance;

		public static T I
		{
			get
			{
				if (instance == null)
				{
					instance = FindObjectOfType<T>();
				}
				return instance;
			}
		}

		public static T Instance { get { return I; } }

		protected virtual void Awake()
		{
			if (instance != null && !ReferenceEquals(instance, this))
			{
				Destroy(gameObject);
				return;
			}
			instance = this as T;
			DontDestroyOnLoad(gameObject);
			DoAwake();
		}

		public virtual void DoAwake()
		{
		}
	}
}
