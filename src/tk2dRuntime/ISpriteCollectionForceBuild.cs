using UnityEngine;

namespace tk2dRuntime
{
	/// <summary>
	/// Interface for implementing ForceBuild.
	/// </summary>
	public interface ISpriteCollectionForceBuild
	{
		/// <summary>
		/// Returns true when this instance used the ISpriteCollectionData.
		/// </summary>
		/// <returns><c>true</c> if this instance uses the specified SpriteCollection; otherwise, <c>false</c>.</returns>
		/// <param name="spriteCollection">Sprite collection.</param>
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		
		/// <summary>
		/// Forces a build on this instance.
		/// </summary>
		void ForceBuild();
	}
}
