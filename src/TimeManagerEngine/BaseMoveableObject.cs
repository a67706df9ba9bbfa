/*
 * Moves a game object along a list of path points, one segment at a time inside a coroutine. The
 * model is turned to face each segment, and each step is speed times the game timer's delta.
 * GetPathToObject and GetPathToPoint build a path that starts at the object's actual position.
 * StartRunToObject replaces any running walk with RunToObject, which keeps ObjectPathPoint in step
 * with the point it heads for. A walk can be frozen through SetPause, and a closed fern on the
 * path holds it until the fern opens, unless the walker is a Fireman. Animation playback goes
 * through overridable hooks that pick the clip name, its speed and a sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// Двигающийся игровой объект
    /// </summary>
    public class BaseMoveableObject : BaseObject
    {
        [Header("BaseMoveableObject Fields")]
        public Transform modelTransfrom;
        public GameObject modelShadow;
        public Animator animator;

        /// <summary>
        /// CURRENT RUN COROUTINE
        /// </summary>
        protected IEnumerator curRunCoroutine;

        /// <summary>
        /// TARGET OBJECT
        /// </summary>
        [HideInInspector]
        public BaseObject target;

        /// <summary>
        /// While true, the walk coroutine waits frame by frame without moving. SetPause sets it,
        /// and so does RunToObject while waiting at a closed fern; CheckObstacleRemoved clears it
        /// when that fern opens.
        /// </summary>
        protected bool isRunPaused;
        /// <summary>
        /// Set by ContinueRunAnimation. The walk loop consumes it once, replaying the default run
        /// clip, and it is cleared again when a walk ends.
        /// </summary>
        protected bool isRunContinued;

        [NonSerialized]
        protected PathInfo curPath = new PathInfo();

        // враппер для скорости Юнитов
        protected float curRunSpeed
        {
            // A Unit scales the base 500 by the boosts manager's movement coefficient, and a
            // Gremlin runs at half, 250. Chest and every other type use 500 unchanged, in world
            // units per unit of game delta time.
            get
            {
                if (this is Unit)
                {
                    return RunSpeed * BoostsManager.I.MovementSpeedCoeff;
                }
                else if (this is Chest)
                {
                    return RunSpeed;
                }
                else if (this is Gremlin)
                {
                    return RunSpeed * 0.5f;
                }
                return RunSpeed;
            }

        }
        /// <summary>
        /// Added to every path point position so moving objects sit at depth z = 200; Sleepyhead
        /// and Troll add it to place themselves on the same layer.
        /// </summary>
        public static readonly Vector3 WorkersLayer = new Vector3(0, 0, 200);
        protected static readonly float RunSpeed = 500;
        /// <summary>
        /// Base animator playback speed; GetAnimationSpeed scales it for Unit.
        /// </summary>
        protected static readonly float DefaultAnimatorSpeed = 1.75f;

        /// <summary>
        /// Выдает путь к объекту
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>PathInfo.</returns>
        protected virtual PathInfo GetPathToObject(BaseObject obj)
        {
            // Walks to the point the target object is registered at, not to its transform
            // position.
            return GetPathToPoint(obj.ObjectPathPoint);
        }

        protected virtual PathInfo GetPathToPoint(PathPoint point)
        {
            // The first entry, the point this object is registered at, is dropped and replaced by
            // the object's actual position, so the walk starts from where it stands instead of
            // snapping back to that point.
            PathInfo path = PathGraph.I.CalculatePath(ObjectPathPoint, point);
            path.RemoveAt(0);

            // insert start position (can't be accessed and cached in Awake and then cspawnsPoint is zero by default)
            PathPoint pnt = new PathPoint();
            // An id of -1 marks this inserted start point, and RunToObject never assigns such a
            // point to ObjectPathPoint.
            pnt.PointID = -1;
            var startPointPosition = transform.position;
            // The start point takes the z of the first remaining point, so the first segment has
            // no depth component.
            startPointPosition.z = path[0].PointPosition.z;
            pnt.PointPosition = startPointPosition;
            path.Insert(0, pnt);

            return path;
        }

        protected void StartRunToObject(Action callback, PathInfo path, BaseObject obj = null)
        {
            // Only one walk runs at a time. A stopped walk never reaches its callback.
            if (curRunCoroutine != null)
            {
                StopCoroutine(curRunCoroutine);
            }

            curRunCoroutine = RunToObject(callback, path, obj);
            StartCoroutine(curRunCoroutine);
        }

        /// <summary>
        /// Идет к объекту по пути
        /// </summary>
        /// <param name="callback">The callback.</param>
        /// <param name="path">The path.</param>
        /// <param name="obj">The object.</param>
        /// <returns>IEnumerator.</returns>
        protected IEnumerator RunToObject(Action callback, PathInfo path, BaseObject obj)
        {
            
            Vector3 direction = Vector3.zero;
            Vector3 endPos = Vector3.zero;
            Vector3 nextPos = Vector3.zero;
            bool isNextPnt = true;
            PlayAnimation(ActionType.Act_None);

            path = new PathInfo(path);
            // The loop runs until the object sits exactly here, which happens only when the last
            // point has been consumed and SetPosition snaps to it.
            endPos = path[path.Count - 1].PointPosition + WorkersLayer;

            float curDistance = Vector3.Distance(transform.position, path[1].PointPosition + WorkersLayer);
            float distanceFromFirstPoint = Vector3.Distance(path[0].PointPosition + WorkersLayer, path[1].PointPosition + WorkersLayer);

            // The inserted start point has id -1 and is not recorded as the object's path point.
            if(path[0].PointID != -1)
            {
                this.ObjectPathPoint = path[0];
            }

            // After this removal, path[0] is always the point currently being walked to.
            path.RemoveAt(0);


            isNextPnt = true;
            while (transform.position != endPos)
            {
                // Waits a frame before each step, so the object moves at most once per frame.
                yield return new WaitForEndOfFrame();

                #region Process PAUSE

                // While paused the walk stays in place. The continue and next-point handling below
                // runs only after isRunPaused is cleared.
                while (isRunPaused)
                {
                    yield return new WaitForEndOfFrame();
                }

                #endregion

                #region Process CONTINUE

                if (isRunContinued)
                {
                    isRunContinued = false;
                    PlayAnimation(ActionType.Act_None);
                }

                #endregion

                #region Process NEXT POINT or STOP

                // isNextPnt is set when the previous target has been reached or passed. The next
                // point is then taken from the path or, if none remain, the walk ends.
                if (isNextPnt)
                {
                    isNextPnt = false;

                    // если есть следующая точка пути
                    if (path.Count > 0)
                    {
                        // HACK: ПРИНУДИТЕЛЬНОЕ ПРОХОЖДЕНИЕ ЧЕРЕЗ СЛЕДУЮЩИЙ ПОРТАЛ
                        // если сейчас проецированная точка пути - точка портала
                        // и если следующая проецированная точка не -  
                        if (path.Count > 1 && path[0].IsActivatedPortalPoint && !path[1].IsActivatedPortalPoint)
                        {
                            // When the next point is an activated portal and the point after it is
                            // not, the portal is told to handle this object. The portal entry is
                            // then removed from the path, so the walk heads for the point past it.
                            Portal portal = path[0].PointObjects.FirstOrDefault(x => x.IsPortal) as Portal;
                            if (portal != null)
                            {
                                portal.HandleMoveableObjectEnteredOtherPortal(this);
                                path.RemoveAt(0);
                            }
                        }

                        #region Cableway

                        // Same rule as the portal: a repaired cableway point followed by a
                        // non-cableway point hands the object to the cableway and skips that
                        // entry.
                        if (path.Count > 1 && path[0].IsRepairedCablewayPoint && !path[1].IsRepairedCablewayPoint)
                        {
                            Cableway cableway = path[0].PointObjects.FirstOrDefault(x => x.IsCableway) as Cableway;

                            if (cableway != null)
                            {
                                cableway.HandleMoveableObjectEnteredOtherPortal(this);
                                path.RemoveAt(0);
                            }
                        }


                        #endregion

                        #region Find way through FERN

                        if (path[0].IsObstaclePoint)
                        {
                            // Only an object of type Obst_Fern01 on the point can stop the walk.
                            Obstacle fern = path[0].PointObjects.Find(obstacle => obstacle.ObjectType == ObjectType.Obst_Fern01) as Obstacle;
                            if (fern && !fern.IsOpened)
                            {
                                // A Fireman opens the fern at once and keeps walking. Any other
                                // object plays idle, pauses and waits in CheckObstacleRemoved
                                // until the fern opens, then continues toward the same point.
                                if (this is Fireman)
                                {
                                    // immediately destroy the fern if fireman is passing
                                    fern.FernOpened();
                                }
                                else
                                {
                                    PlayAnimation(ActionType.Act_None, "idle");
                                    isRunPaused = true;
                                    yield return StartCoroutine(CheckObstacleRemoved(fern));
                                }
                            }
                        }
                        
                        #endregion

                        // получаем следующую позицию
                        // calculate direction by comparing next point to this point
                        nextPos = path[0].PointPosition + WorkersLayer;

                        // Measured from the current position, which may have overshot the last
                        // point, so each segment is aimed straight at its point.
                        direction = nextPos - transform.position;

                        if (path[0].PointID != -1)
                        {
                            // ObjectPathPoint switches to the next point as soon as the object
                            // heads for it, not when it arrives.
                            this.ObjectPathPoint = path[0];
                        }

                        

                        direction.Normalize();
                        path.RemoveAt(0);

                        // смена поворота модели
                        float angle = Mathf.Acos(Vector3.Dot(direction, Vector3.up)) * Mathf.Rad2Deg;
                        // The angle between the travel direction and world up lies in 0 to 180
                        // degrees, and it is negated when moving left so the model's Y rotation
                        // covers the full circle. For example, moving right (1,0,0) gives 90,
                        // moving left gives -90 and moving up gives 0.
                        if (direction.x < 0)
                        {
                            angle *= -1;
                        }
                        modelTransfrom.localEulerAngles = new Vector3(0, angle, 0);
                    }
                    // иначе стоп
                    else
                    {
                        // With no points left, the object snaps exactly onto endPos, which also
                        // satisfies the loop condition. If a target object was given, the model
                        // turns to face it.
                        SetPosition(endPos);

                        // если задан конечный объект, смотрим на него
                        if (obj != null)
                        {
                            LookAt(obj.transform.position);
                        }

                        break;
                    }
                }
                #endregion

                // Step length is speed times game delta. For example, a Unit with coefficient 1
                // and a delta of 0.02 moves 10 units in that frame.
                SetPosition(transform.position + direction * curRunSpeed * AppTimer.I.gameDTime);

                // check for position overriding and rectifying (HANDLE dx, and dy SEPPARATELY!)
                if (
                        (direction.x > 0 && transform.position.x > nextPos.x)
                     || (direction.x < 0 && transform.position.x < nextPos.x)
                     || (direction.y > 0 && transform.position.y > nextPos.y)
                     || (direction.y < 0 && transform.position.y < nextPos.y)
                     || (Mathf.Approximately(direction.x, 0f) && Mathf.Approximately(direction.y, 0f))
                    )
                {
                    // A point counts as reached once it is passed on either axis, and the object
                    // is not pulled back onto it. A zero x and y direction, as when the object
                    // already stands on the point, also counts as reached.
                    isNextPnt = true;
                }
            }

            // Runs only when the walk finishes on its own. It runs before ObjectPathPoint is set
            // to the target's point, so it still sees the last point taken from the path.
            if (callback != null)
            {
                callback();
            }

            if (obj != null && obj.ObjectPathPoint.PointID != -1)
            {
                this.ObjectPathPoint = obj.ObjectPathPoint;
            }

            // Any continue request left unconsumed does not carry into the next walk.
            isRunContinued = false;
        }

        private IEnumerator CheckObstacleRemoved(Obstacle targetObstacle)
        {
            // Polls once per frame for as long as the fern stays closed.
            while (!targetObstacle.IsOpened)
            {
                yield return null;
            }
            isRunPaused = false;
            PlayAnimation(ActionType.Act_None);
        }


        /// <summary>
        /// Meshtransform rotation to pos
        /// </summary>
        protected void LookAt(Vector3 pos)
        {
            // The target is moved to the workers' depth before subtracting, so for an object on
            // that layer the angle depends only on the x and y offset.
            Vector3 p = pos;
            p.z = WorkersLayer.z;
            p = p - transform.position;

            p.Normalize();

            // Same signed acos rule as in RunToObject. If the target sits at the object's own
            // position, the direction is zero and the model turns to 90 degrees.
            float angle = Mathf.Acos(Vector3.Dot(p, Vector3.up)) * Mathf.Rad2Deg;
            if (p.x < 0)
            {
                angle *= -1;
            }

            modelTransfrom.localEulerAngles = new Vector3(0, angle, 0);
        }

        /// <summary>
        /// Every step of RunToObject goes through this method, so an override sees each movement.
        /// </summary>
        protected virtual void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }


        /// <summary>
        /// Objects from the previous animation are reset before the new name is chosen and its
        /// objects are enabled. The speed is set before Play, so the clip starts at that speed.
        /// </summary>
        protected virtual void PlayAnimation(ActionType action, string animName = null)
        {
            ResetAnimationRelatedObjects();

            animName = GetAnimationNameAndEnableObjects(action, animName);

            animator.speed = GetAnimationSpeed(animName);

            animator.Play(animName);

            CallSoundAccordingToAnimation(animName);
        }

        protected virtual void CallSoundAccordingToAnimation(string animName)
        {
        }

        /// <summary>
        /// Время анимации
        /// </summary>
        public float GetAnimationSpeed(string animName)
        {
            // The name is hashed with the "Base Layer." prefix so it matches the full-path hash
            // that the AnimatorStateInfo overload passes in.
            return GetAnimationSpeed(Animator.StringToHash("Base Layer." + animName));
        }

        public float GetAnimationSpeed(AnimatorStateInfo anim)
        {
            return GetAnimationSpeed(anim.fullPathHash);
        }

        /// <summary>
        /// For a Unit, Run is scaled by the movement coefficient, idle stays at 1.75, and every
        /// other state is scaled by the work coefficient; for example, a work coefficient of 2
        /// gives 3.5. Other types always get 1.75.
        /// </summary>
        public virtual float GetAnimationSpeed(int animNameHash)
        {
            // for Unit
            if (this is Unit)
            {
                if(animNameHash == Animator.StringToHash("Base Layer.Run"))
                {
                    return DefaultAnimatorSpeed * BoostsManager.I.MovementSpeedCoeff;
                }
                else if(animNameHash == Animator.StringToHash("Base Layer.idle"))
                {
                    // nothing to do at the moment
                }
                else
                {
                    return DefaultAnimatorSpeed * BoostsManager.I.WorkSpeedCoeff;
                }
            }

            return DefaultAnimatorSpeed;
        }

        protected virtual void ResetAnimationRelatedObjects()
        {

        }

        /// <summary>
        /// A non-empty name wins; otherwise the base class plays Run whatever the action is.
        /// </summary>
        protected virtual string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
        {
            if (!string.IsNullOrEmpty(animName))
            {
                return animName;
            }
            return "Run";
        }

        protected virtual void Start()
        {
            isRunPaused = false;
        }

        /// <summary>
        /// SETS UP MESH VISIBLE FALSE ON GO TO HOUSE AND TRUE ON OUT
        /// </summary>
        public void SetVisibleCharacterModel(bool val)
        {
            // Hides or shows the model and its shadow together.
            modelTransfrom.gameObject.SetActive(val);
            modelShadow.SetActive(val);
        }


        /// <summary>
        /// Takes effect on the walk's next frame: true freezes it in place, false lets it move on.
        /// </summary>
        public void SetPause(bool move)
        {
            isRunPaused = move;
        }

        /// <summary>
        /// Asks the running walk to replay the default clip on its next frame, for example after
        /// another animation was played during a pause.
        /// </summary>
        public void ContinueRunAnimation()
        {
            isRunContinued = true;
        }
    }
}
