/*
 * Base for a component of which the whole run holds one, kept across scene loads. I and Instance
 * come from the local base. A second copy removes itself in Awake, before its DoAwake would run.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class wqGlobalSingletonBehaviour<T> : wqLocalSingletonBehaviour<T> where T : MonoBehaviour
	{
		protected override void Awake()
		{
			if (I != null && !ReferenceEquals(I, this))
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
			base.Awake();
		}
	}
}
