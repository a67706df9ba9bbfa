/*
 * Moves a cloud sprite rightward each frame at a speed set by its index, and respawns it at a
 * random spot on the left once it passes x = 2000.
 */
namespace TimeManagerEngine
{
	using UnityEngine;

	/// <summary>
	/// Sky cloud.
	/// </summary>
	public class SkyCloud : MonoBehaviour
	{
		public tk2dSpriteCollectionData cloudAtlas;
		public tk2dBaseSprite cloudSprite;

		private float speed;
		public int index = 1;
		Vector3 pos = Vector3.zero;


		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			pos = transform.position;
			Init(false);
		}


		/// <summary>
		/// Init the specified isChangePos.
		/// </summary>
		public void Init(bool isChangePos = true)
		{
			speed = 30.0F;
			// Index 2, 3 or 4 gives 50, 70 or 90 units per second; any other index keeps 30.
			if (index == 2)
				speed = 50.0F;
			else if (index == 3)
				speed = 70.0F;
			else if (index == 4)
				speed = 90.0F;
			
			if (!isChangePos)
				return;

			// Respawn x lies between -3700 and -1700; indexes below 3 use the lower height band.
			pos.x = Random.Range(-1700.0F, -3700.0F);
			if (index < 3)
				pos.y = Random.Range(220.0F, 420.0F);
			else
				pos.y = Random.Range(450.0F, 650.0F);
		}


		/// <summary>
		/// Update this instance.
		/// </summary>
		void Update()
		{
			pos.x += speed * AppTimer.Instance.guiDTime;
			transform.position = pos;

			if (pos.x >= 2000.0F)
			{
				Init(true);
			}
		}
	}
}
