/*
 * Base for a component of which a scene holds one. I and Instance return it, looking it up with
 * FindObjectOfType when asked before its Awake has run. Inited is true while it lives. Awake keeps
 * the instance and calls DoAwake; OnDestroy calls DoDestroy and forgets the instance.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class wqLocalSingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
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

		public static bool Inited { get { return instance != null; } }

		protected virtual void Awake()
		{
			instance = this as T;
			DoAwake();
		}

		public virtual void DoAwake()
		{
		}

		public virtual void DoDestroy()
		{
		}

		public virtual void OnDestroy()
		{
			DoDestroy();
			if (ReferenceEquals(instance, this))
			{
				instance = null;
			}
		}
	}
}
