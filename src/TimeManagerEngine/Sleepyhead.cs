/*
 * A sleeping map object placed at its path point on the workers' layer and tilted -30 degrees on
 * X, with its model pivot turned toward spawnPoint. PlayDeathAnim disables its collider and UI
 * item and plays sleepDead.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Sleepyhead : BaseMapObject
    {
        public Animator animator;
        public Transform modelPivot;
        public Renderer renderer_pathBlocker;

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            transform.position = objectPathPoint.PointPosition + BaseMoveableObject.WorkersLayer;
            transform.localEulerAngles = new Vector3(-30, 0, 0);

            Vector3 pos = modelPivot.localPosition;
            Vector3 dir = spawnPoint;

            // Matching z to spawnPoint keeps the facing direction in the x-y plane. The angle uses
            // the same signed acos rule as BaseMoveableObject.
            pos.z = spawnPoint.z;
            dir -= pos;
            dir.Normalize();
            float angle = Mathf.Acos(Vector3.Dot(dir, Vector3.up)) * Mathf.Rad2Deg;
            if (dir.x < 0)
            {
                angle *= -1;
            }
            modelPivot.localEulerAngles = new Vector3(0, angle, 0);
        }

        public void PlayDeathAnim()
        {
            GetComponent<Collider>().enabled = false;
            uiItem.enabled = false;
            animator.Play("sleepDead");
        }

        public override bool DeInit(bool destroy, float destroyDelay)
        {
            // Any delay passed in is replaced by 10.
            destroyDelay = 10;
            return base.DeInit(destroy, destroyDelay);
        }
    }
}
