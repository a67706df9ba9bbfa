namespace TimeManagerEngine
{
	using UnityEngine;
	using System.Collections;

	/// <summary>
	/// Map environment object.
	/// </summary>
	public class MapEnvironmentObject : MonoBehaviour
	{
		public int levelNum;
		public GameObject envObject;
		public Animation anim;


		/// <summary>
		/// Start this instance.
		/// </summary>
		void Start()
		{
			MetaMapManager.Instance.OnMapButtonUpdate += HandleOnMapButtonUpdate;

			HandleOnMapButtonUpdate();

			envObject.SetActive(true);
		}


		/// <summary>
		/// Raises the map button update event.
		/// </summary>
		void HandleOnMapButtonUpdate()
		{
			if (Player.Instance.MaxAvailableLevel >= levelNum &&
			    anim != null)
			{
				StartCoroutine(EI_AnimDelay());
			}
		}


		/// <summary>
		/// Plays the animation after a random delay.
		/// </summary>
		/// <returns>The anim delay.</returns>
		IEnumerator EI_AnimDelay()
		{
			anim.Stop();
			yield return new WaitForSeconds(Random.Range(0.0F, 2.0F));
			anim.Play();
       	}
	}
}
