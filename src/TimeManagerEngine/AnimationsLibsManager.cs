/*
 * Supplies the inspector-assigned waterlily sprite animation for waterlily objects and null for
 * any other object.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class AnimationsLibsManager : wqGlobalSingletonBehaviour<AnimationsLibsManager>
	{
		[SerializeField]
		tk2dSpriteAnimation waterlilySpriteAnimation;


		public tk2dSpriteAnimation GetSpriteAnimationForObj(BaseObject obj)
		{
			if (obj.IsWaterlily)
				return waterlilySpriteAnimation;

			return null;
		}
	}

}
