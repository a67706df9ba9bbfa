/*
 * Models one node of a map path: an integer id, a world position, the joints linking it to other
 * points and the objects standing on it. The boolean properties scan the object list on every
 * read. Their answers therefore follow whatever objects are added or removed, and a point's
 * blocked state changes as portals activate and cableways are restored.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
    [System.Serializable]
    public class PathPoint
    {
        private int pointID;
        private Vector3 pointPosition = Vector3.zero;
        /// <summary>
        /// Filled only through AddJoint and DelJoint. The Joints getter hands out this same list,
        /// not a copy.
        /// </summary>
        private List<PathJoint> joints = new List<PathJoint>();
        /// <summary>
        /// Can be replaced through the setter, and every point-state property below reads whichever
        /// list is assigned here.
        /// </summary>
        private List<BaseObject> pointObjects = new List<BaseObject>();
        public PathPoint()
        {
        }

        public int PointID
        {
            get
            {
                return pointID;
            }
            set
            {
                pointID = value;
            }
        }

        /// <summary>
        /// Это точка объекта?
        /// </summary>
        public bool IsObjectPoint
        {
            get
            {
                return pointObjects.Count != 0;
            }
        }

        /// <summary>
        /// Список объектов в этой клетке
        /// </summary>
        public List<BaseObject> PointObjects
        {
            get
            {
                return pointObjects;
            }
            set
            {
                pointObjects = value;
            }
        }

        public Vector3 PointPosition
        {
            get
            {
                return pointPosition;
            }
            set
            {
                pointPosition = value;
            }
        }

        public List<PathJoint> Joints
        {
            get
            {
                return joints;
            }
        }
        public void AddJoint(PathJoint jnt)
        {
            // Duplicates are not checked, so adding the same joint twice stores it twice.
            joints.Add(jnt);
        }

        public void DelJoint(PathJoint jnt)
        {
            // List.Remove drops only the first matching entry and does nothing if the joint is
            // absent.
            joints.Remove(jnt);
        }

        public bool IsObstaclePoint
        {
            get
            {
                // The point is blocked if any object is an obstacle, resource, bees or troll, or
                // is a portal not yet activated or a cableway not yet restored. An activated
                // portal or a restored cableway on its own leaves the point passable.
                return pointObjects.Any(a => a.IsObstacle || a.IsResource || a.IsObst_Bees || (a.IsPortal && !(a as Portal).isActivated) || (a.IsCableway && !(a as Cableway).isRestore) || a.IsTroll);
            }
        }

        public bool IsDeactivatedPortalPoint
        {
            get
            {
                return pointObjects.Any(a => a.IsPortal && !(a as Portal).isActivated);
            }
        }

        public bool IsActivatedPortalPoint
        {
            get
            {
                return pointObjects.Any(a => a.IsPortal && (a as Portal).isActivated);
            }
        }

        public bool IsRepairedCablewayPoint
        {
            get
            {
                return pointObjects.Any(a => a.IsCableway && (a as Cableway).isRestore);
            }
        }

        public bool IsBrokenCablewayPoint
        {
            get
            {
                return pointObjects.Any(a => a.IsCableway && !(a as Cableway).isRestore);
            }
        }
    }
}
