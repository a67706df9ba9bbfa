/*
 * Tutorial step built around the first gremlin. On enable it listens for gremlin creation and
 * destruction. Creation blocks the UI, shows the tip, pins the arrow above the gremlin and
 * advances after two seconds, while destruction advances directly. Clicking the tip moves the
 * arrow back under the tip and advances.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
	public class TutorialImplementation12 : TutorialImplementation
	{
		/// <summary>
		/// Set once the creation handler has removed itself, so OnDisable skips a second removal.
		/// </summary>
		private bool gremlinWasCreatedHandlerCalled = false;
		[SerializeField]
		private Transform arrow = null;
		[SerializeField]
		private Transform tip = null;

		private void OnEnable ()
		{
			gremlinWasCreatedHandlerCalled = false;
			EnemyManager.I.gremlinWasCreated_event += GremlinWasCreated_handler;
			EnemyManager.I.gremlinWasDestroied_event += Next;
		}
		private void OnDisable ()
		{
			// Unsubscribing happens only while EnemyManager reports it is initialized.
			if (!gremlinWasCreatedHandlerCalled && EnemyManager.Inited)
				EnemyManager.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
			if (EnemyManager.Inited)
				EnemyManager.I.gremlinWasDestroied_event -= Next;
		}

		public override void Launch ()
		{
			base.Launch ();
		}


		protected override void HideCurrent ()
		{
			base.HideCurrent();
			GameGUIManager.I.UIBlockerSetActive(false);
		}

		private void GremlinWasCreated_handler (Gremlin gremlin)
		{
			gremlinWasCreatedHandlerCalled = true;
			GameGUIManager.I.UIBlockerSetActive(true);
			EnemyManager.I.gremlinWasCreated_event -= GremlinWasCreated_handler;
			arrow.gameObject.SetActive (true);
			tip.gameObject.SetActive (true);
			arrow.parent = gremlin.transform;
			arrow.localPosition = new Vector3 (0f, 200f, 90f);
			StartCoroutine (Waiter ());
		}

		private IEnumerator Waiter ()
		{
			yield return new WaitForSeconds (2f);
			Next ();
		}

		private void OnTip_clicked (tk2dUIItem btn)
		{
			arrow.parent = tip.transform;
			ObjButton_Clicked(btn);
			Next();
		}
	}
}
