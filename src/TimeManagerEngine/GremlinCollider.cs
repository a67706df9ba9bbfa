/*
 * Lets a gremlin grab food, wood, stone or gem resources. On each 2D trigger entry it looks for an
 * Obstacle on the other object or its parents. It calls TakeResource only if the gremlin holds
 * nothing, and only for an obstacle of an allowed type that is not in the task queue.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class GremlinCollider : MonoBehaviour
    {
        public Gremlin m_TargetUnit;

        private ObjectType[] m_AllowedTypes = new ObjectType[] { ObjectType.Res_Food, ObjectType.Res_Wood, ObjectType.Res_Stone, ObjectType.Res_Gem };

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (m_TargetUnit.IsHaveResource)
            {
                return;
            }

            Obstacle obstacle = other.gameObject.GetComponentInParent<Obstacle>();
            if (obstacle == null)
            {
                return;
            }

            for (int i = 0; i < m_AllowedTypes.Length; i++)
            {
                if (obstacle.ObjectType == m_AllowedTypes[i] && !obstacle.IsInTaskQueue)
                {
                    m_TargetUnit.TakeResource(obstacle);
                    break;
                }
            }
        }
    }
}
