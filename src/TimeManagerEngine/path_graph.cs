/*
 * Finds shortest routes over a graph of points linked by two-ended joints. LoadData builds the
 * points and joints from level records and gives each point a PathPointToFind record.
 * CalculatePath reuses those records, with a sorted open list, to run a shortest-route search,
 * then follows prevPoint links back from the target to build a PathInfo. Obstacle points can end a
 * route but are not passed through unless ignoreObstacles is set. An unreachable target gives a
 * two-point PathInfo whose length is PNT_NO_WAY, which callers compare against.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TimeManagerEngine
{
    // FOR QUEUE SORTING -- BEGIN
    public class PathPointToFind
    {
        /// <summary>
        /// The point this one was reached from on the best route found so far; null for unreached
        /// points.
        /// </summary>
        public PathPoint prevPoint;
        public PathPoint pathPoint;
        /// <summary>
        /// Sentinel length used both for unreached points and for routes that do not exist.
        /// </summary>
        public static readonly float PNT_NO_WAY = 100000000;
        public float length;

        public PathPointToFind()
        {
            prevPoint = null;
            pathPoint = null;
            length = PNT_NO_WAY;
        }
        /// <summary>
        /// Resets the search state but keeps the pathPoint binding, so one record serves every
        /// search.
        /// </summary>
        public void Clear()
        {
            prevPoint = null;
            length = PNT_NO_WAY;
        }
    }
    // FOR QUEUE SORTING -- END

    //_____________________________________________________________________________
    [Serializable]
    public class PathInfo
    {
        public static readonly float HEX_SIZE = 60.0f;

        public List<PathPoint> points;
        /// <summary>
        /// Total length in world units, or PNT_NO_WAY when no route was found.
        /// </summary>
        public float length;
        //____________________________________________________________
        public PathInfo()
        {
            points = new List<PathPoint>();
            length = 0;
        }
        //______________________________________________________________
        public PathInfo(PathInfo toClone) : this()
        {
            if (toClone == this)
            {
                return;
            }
            CopyFrom(toClone);
        }
        //_________________________________________________________________________
        public PathInfo(List<PathPoint> points, float length):this()
        {
            // Copies the references into this path's own list, so later changes to the caller's
            // list do not affect it.
            this.points.AddRange(points);
            this.length = length;
        }
        //______________________________________________
        public void CopyFrom(PathInfo path)
        {
            points.Clear();
            points.AddRange(path.points);
            length = path.length;
        }
        //______________________________________________
        public void Clear()
        {
            points.Clear();
            length = 0;
        }
        //_____________________________________________
        public void Add(PathPoint point)
        {
            points.Add(point);
        }
        //__________________________________________________
        public void Insert(int ind, PathPoint point)
        {
            points.Insert(ind, point);
        }
        //__________________________________________________
        public void RemoveAt(int ind)
        {
            points.RemoveAt(ind);
        }
        //__________________________
        public int Count
        {
            get { return points.Count; }
        }
        //__________________________
        public PathPoint this[int ind]
        {
            get { return points[ind]; }
        }
        //___________________
        public bool ContainsObstacle
        {
            // True when any point on the route is an obstacle, which routes computed with
            // ignoreObstacles can contain.
            get { return points.Any(a => a.IsObstaclePoint); }
        }
    }
    //___________________________________________________________________
    public class PathGraph : wqLocalSingletonBehaviour<PathGraph>
    {
        /// <summary>
        /// Scratch fields shared by LoadData and CalculatePath, so calls to them must not overlap.
        /// </summary>
        private Vector3 tempPos=Vector3.zero;
        //________________________
        private List<PathPoint> pathPoints = new List<PathPoint>();
        private List<PathJoint> pathJoints = new List<PathJoint>();
        //_______________________
        PathPoint tempPoint;
        PathJoint tempJoint;
        //_______________________________
        float pathLength;
        //________________________________
        PathPointToFind tempPntToFind = null;
        //________________________________
        private Dictionary<PathPoint, PathPointToFind> pathPointsToFind = new Dictionary<PathPoint, PathPointToFind>();
        /// <summary>
        /// Open list of records waiting to be expanded, kept ordered by length. A search runs until
        /// this list is empty, so each call starts with it empty.
        /// </summary>
        private List<PathPointToFind> sortedPointsList = new List<PathPointToFind>();
        //_____________________________________________________________________________
        public PathPoint GetPathPointById(int id)
        {        
            // Linear scan; returns the first point with the id, or null.
            foreach (var it in pathPoints)
            {
                if (it.PointID == id)
                {
                    return it;
                }
            }
            return null;
        }
        //_________________________________________
        public void ClearAll()
        {
            pathPoints.Clear();
            pathJoints.Clear();
        }
        //______________________________________________________________________
        public void LoadData(List<LDPathPoint> path_points, List<LDPathJoint> path_joints)
        {
            // Points are created before joints so each joint can look up both of its ends by id.
            foreach (var it in path_points)
            {
                tempPos.x = it.pos_x;
                tempPos.y = it.pos_y;
                tempPos.z = 0.0f;
                tempPoint = new PathPoint();
                tempPoint.PointID = it.id;
                tempPoint.PointObjects = new List<BaseObject>();
                tempPoint.PointPosition = tempPos;
                pathPoints.Add(tempPoint);

                tempPntToFind = new PathPointToFind();
                tempPntToFind.pathPoint = tempPoint;
                pathPointsToFind.Add(tempPoint, tempPntToFind);
            }
            PathPoint firstPoint = null;
            PathPoint secondPoint = null;
            foreach (var it in path_joints)
            {
                firstPoint = GetPathPointById(it.point_id01);
                secondPoint = GetPathPointById(it.point_id02);
                // A joint that names an unknown point is skipped.
                if (firstPoint == null || secondPoint == null)
                {
                    continue;
                }
                tempJoint = new PathJoint();
                tempJoint.JointID = it.id;
                // Each joint is registered on both of its ends, so routes can use it in either
                // direction.
                tempJoint.AddPoints(firstPoint, secondPoint);
                firstPoint.AddJoint(tempJoint);
                secondPoint.AddJoint(tempJoint);

                pathJoints.Add(tempJoint);
            }
        }
        //__________________________________________________________________________________________
        public PathInfo CalculatePath(PathPoint fromPnt, PathPoint toPnt, bool ignoreObstacles = false)
        {
            // fromPnt must be a point created by LoadData, because its record is read from
            // pathPointsToFind.
            PathInfo rez = new PathInfo();
            bool pathFound = false;
            pathLength = 0;
            rez.Clear();
            // Every record, the start's included, is reset to PNT_NO_WAY with no predecessor.
            foreach (var it in pathPointsToFind.Values)
            {
                it.Clear();
            }
            sortedPointsList.Add(pathPointsToFind[fromPnt]);
            while (sortedPointsList.Count > 0)
            {
                tempPntToFind = sortedPointsList[0];
                sortedPointsList.RemoveAt(0);

                foreach (var it in tempPntToFind.pathPoint.Joints)
                {
                    // Takes the joint's other end unless it is the point the current one was
                    // reached from; that skip keeps the search from stepping straight back.
                    tempPoint = it.Points.FirstOrDefault(a => (a != tempPntToFind.pathPoint) && (a != tempPntToFind.prevPoint));
                    if (tempPoint == null)
                    {
                        continue;
                    }
                    // Obstacle points are not expanded through unless they are the target or
                    // obstacles are ignored.
                    if (tempPoint.IsObstaclePoint && tempPoint != toPnt && !ignoreObstacles)
                    {
                        continue;
                    }
                    // The cost to the current point is rebuilt by walking its prevPoint chain back
                    // to the start, then the edge to the neighbour is added. For points at x = 0,
                    // 60 and 120 in a line, the middle one gets 60 and the last gets 60 + 60 =
                    // 120.
                    pathLength = CalculatePathLength(pathPointsToFind[fromPnt], tempPntToFind);
                    pathLength += Vector3.Magnitude(tempPntToFind.pathPoint.PointPosition - tempPoint.PointPosition);
                    if (pathPointsToFind[tempPoint].length > pathLength)
                    {
                        pathPointsToFind[tempPoint].prevPoint = tempPntToFind.pathPoint;
                        pathPointsToFind[tempPoint].length = pathLength;
                        // Removing before adding keeps one entry per point when its length
                        // improves; the sort below restores the order.
                        sortedPointsList.Remove(pathPointsToFind[tempPoint]);
                        sortedPointsList.Add(pathPointsToFind[tempPoint]);
                    }
                    // Reaching the target only stops scanning this point's joints. The outer loop
                    // keeps expanding until the open list is empty, so a shorter route found later
                    // still replaces this one.
                    if (toPnt == tempPoint)
                    {
                        pathFound = true;
                        break;
                    }
                }
                sortedPointsList.Sort((pnt01, pnt02) => pnt01.length.CompareTo(pnt02.length));
            }
            
            if (pathFound)
            {
                tempPntToFind = pathPointsToFind[toPnt];
                // Follows prevPoint links from the target back to the start, inserting each point
                // at the front; for the line above this gives start, middle, end with length 120.
                while (tempPntToFind.pathPoint != fromPnt)
                {
                    rez.Insert(0, tempPntToFind.pathPoint);
                    tempPntToFind = pathPointsToFind[tempPntToFind.prevPoint];
                }
                rez.Insert(0, fromPnt);
                rez.length = CalculatePathLength(rez.points);
            }
            else
            {
                // No route: both ends, with the sentinel length.
                rez.Add(fromPnt);
                rez.Add(toPnt);
                rez.length = PathPointToFind.PNT_NO_WAY;
            }
            
            return rez;
        }
        //______________________________________________________________
        public static float CalculatePathLength(PathInfo path)
        {
            return CalculatePathLength(path.points);
        }
        //___________________________________________________________________
        public static float CalculatePathLength(List<PathPoint> points)
        {
            float rez = 0;
            // Sum of distances between consecutive points; zero for fewer than two points.
            for (int i = 0; i < points.Count - 1; i++)
            {
                rez += Vector3.Distance(points[i].PointPosition, points[i + 1].PointPosition);
            }
            return rez;
        }
        //____________________________________________________________________________
        float CalculatePathLength(PathPointToFind startPnt, PathPointToFind endPnt)
        {
            float pathLength = 0;
            // Stops at the start's point or at a record with no prevPoint.
            while ((endPnt.pathPoint != startPnt.pathPoint) && endPnt.prevPoint!=null)
            {
                pathLength += Vector3.Magnitude(endPnt.pathPoint.PointPosition - endPnt.prevPoint.PointPosition);
                endPnt = pathPointsToFind[endPnt.prevPoint];
            }
            return pathLength;
        }
    }
    //___________________________________________________________________
    public class PathJoint
    {
        private int jointID;
        /// <summary>
        /// Always two ends; AddPoints overwrites both.
        /// </summary>
        private PathPoint[] points = new PathPoint[2];
        public int JointID { get { return jointID; } set { jointID = value; } }
        public PathPoint[] Points { get { return points; } }
        public void AddPoints(PathPoint first, PathPoint second)
        {
            points[0] = first;
            points[1] = second;
        }
    }
}
