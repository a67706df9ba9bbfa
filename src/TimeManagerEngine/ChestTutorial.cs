/*
 * Shows its first step but keeps the arrow and tip hidden and the UI unblocked until EnemyManager
 * reports a chest. The arrow is then attached above the chest, and the tutorial advances when the
 * chest is destroyed or when the tip is clicked.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class ChestTutorial : TutorialImplementation
    {
        public Transform arrow;
        public Transform tip;

        private void OnEnable()
        {
            EnemyManager.I.chestCreated_event += ChestCreatedHandler;
            EnemyManager.I.chestDestoyed += Next;
        }

        private void OnDisable()
        {
            if (EnemyManager.Inited)
            {
                EnemyManager.I.chestCreated_event -= ChestCreatedHandler;
                EnemyManager.I.chestDestoyed -= Next;
            }
        }

        public override void Launch()
        {
            base.Launch();

            arrow.gameObject.SetActive(false);
            GameGUIManager.I.UIBlockerSetActive(false);
            tip.gameObject.SetActive(false);
        }

        public void ChestCreatedHandler(Chest _chest)
        {
            GameGUIManager.I.UIBlockerSetActive(true);
            arrow.gameObject.SetActive(true);
            tip.gameObject.SetActive(true);

            arrow.parent = _chest.transform;
            // As a child of the chest, the arrow follows it at an offset of 200 units up in the
            // chest's local space.
            arrow.localPosition = new Vector3(0, 200, 90);
        }

        public void OnTip_Clicked(tk2dUIItem btn)
        {
            // Unsubscribed first so that the chest being destroyed after this click does not call
            // Next a second time.
            EnemyManager.I.chestDestoyed -= Next;
            // Moves the arrow off the chest so it no longer follows the chest or shares its
            // lifetime.
            arrow.parent = tip.transform;
            ObjButton_Clicked(btn);
            Next();
        }
    }
}
