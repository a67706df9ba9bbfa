/*
 * Garden tree that starts withered with its flower layer hidden. Restore plays falling leaves,
 * then after 0.6 seconds switches to the living tree sprite chosen by AdditionalInfo_2 and reveals
 * the flowers.
 */
using System.Collections;

namespace TimeManagerEngine
{
	using UnityEngine;

	[ExecuteInEditMode]
	public class DeadTree : BaseMapObject
	{
		#region Variables

		public bool isRestored;

		public tk2dSprite sprite_flowers;
		public ParticleSystem leafParticles;

		#endregion

		#region Implementation of ISerialization

		public override void Init(ObjectType objType)
		{
			base.Init(objType);
			isRestored = false;
			
			sprite_flowers.GetComponent<Renderer>().enabled = false;
		}

		public void Restore()
		{
			StartCoroutine(IE_Restoring());
		}

		#endregion

		protected override void Update()
		{
			base.Update();
			
			if (sprite_flowers != null)
			{
				// Runs every frame, in the editor too; DontRequireReceiver avoids an error when
				// nothing handles UpdateColors.
				sprite_flowers.SendMessage("UpdateColors", SendMessageOptions.DontRequireReceiver);
			}
		}
		
		private IEnumerator IE_Restoring()
		{
			leafParticles.Play();
			
			yield return new WaitForSeconds(0.6f);
			
			isRestored = true;
			SpriteObject.SetSprite(objectsAtlas, "garden_tress_" + AdditionalInfo_2);
			
			sprite_flowers.GetComponent<Renderer>().enabled = true;
		}
	}
}
