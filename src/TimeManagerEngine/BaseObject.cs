/*
 * Holds what every map object shares: type, id, two config ints, sprite and click references, a
 * path point and a reward multiplier. Init stores the type, picks a sprite through GetSpriteName
 * and builds a fake work point at the object's origin. GetClosestFreeWorkPoint returns that fake
 * point unless a subclass overrides it. DeInit detaches the object from its path point and either
 * swaps to a cleared-obstacle look or schedules destruction. The Is properties are thin wrappers
 * over GameConsts checks on the stored type.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TimeManagerEngine
{
    public class BaseObject : MonoBehaviour
    {
        [Header("BaseObject Fields")]
        public 	tk2dSpriteCollectionData	objectsAtlas;
        public 	tk2dBaseSprite				spriteObject;
        public	tk2dUIItem					uiItem;

		private	int			objectID;
		[SerializeField]
		private ObjectType	objectType;
		[HideInInspector]
		public int			additionalInfo_1;
		[HideInInspector]
		public int			additionalInfo_2;
		public Vector3		spawnPoint;
		protected PathPoint	objectPathPoint;

        private int m_RewardMultiplier = 1;
        public int RewardMultiplier
        {
            get { return m_RewardMultiplier; }
            set
            {
                // Values of 0 or less become 1, so the multiplier is never below 1.
                if (value <= 0)
                {
                    value = 1;
                }
                m_RewardMultiplier = value;
            }
        }

		[System.NonSerialized]
        public ActionType currentAction_passive;

		/// <summary>
		/// Created in Init, so it is null before Init runs.
		/// </summary>
		public WorkPoint fakeWorkPoint;

		public int ObjectID
		{
			get{return objectID;}
			set{objectID = value;}
		}

		public ObjectType ObjectType
		{
			get{return objectType;}
			set{objectType = value;}
		}

		public tk2dBaseSprite SpriteObject { get{return spriteObject;} }
		public int AdditionalInfo_1 { get{return additionalInfo_1;} }
		public int AdditionalInfo_2 { get{return additionalInfo_2;} }

		public PathPoint ObjectPathPoint
		{
			get{return objectPathPoint;}
			set
			{
				// OnPathPointChanged fires only on a real change. Registration is checked on every
				// set, so assigning the same point again adds this object if it is missing and
				// never adds it twice.
				if(objectPathPoint != value)
				{
					objectPathPoint = value;
					OnPathPointChanged();
				}

				if(objectPathPoint != null && !ObjectPathPoint.PointObjects.Contains(this))
				{
					objectPathPoint.PointObjects.Add(this);
				}
			}
		}

		protected virtual void OnPathPointChanged()
		{
		}

        #region Init/DeInit
        public virtual void Init(ObjectType objType)
        {
			objectType = objType;

            // Fish are hidden; an object without a sprite keeps its renderer state.
            if (objType == ObjectType.Res_Fish)
            {
				GetComponent<Renderer>().enabled = false;
            }
			else if(spriteObject != null)
			{
	            string spriteName = GetSpriteName(objType, additionalInfo_1, additionalInfo_2);
	            // An empty name leaves the sprite the object already had.
	            if (!string.IsNullOrEmpty(spriteName))
	            {
	                spriteObject.SetSprite(objectsAtlas, spriteName);
	            }

				GetComponent<Renderer>().enabled = true;
			}

			// Each Init call makes a new child object.
			fakeWorkPoint = new WorkPoint();
			fakeWorkPoint.visualPoint = new GameObject("fakeWorkPoint").transform;
			fakeWorkPoint.visualPoint.parent = transform;
			fakeWorkPoint.visualPoint.localPosition = Vector3.zero;
        }
        
        /// <returns>In case if <paramref name="destroy"/> == false - false because it doesn't matter.
		/// In case if <paramref name="destroy"/> == true - true if object really should be destroyed else false; false because object has special logic for destruction</returns>
		public virtual bool DeInit(bool destroy = false, float destroyDelay = 0)
		{
			// A waterlily in state 1 stays registered on its path point.
			if(!GameConsts.IsObst_Waterlily(objectType) || additionalInfo_1 != 1)
			{
				if (objectPathPoint != null)
				{
					objectPathPoint.PointObjects.Remove(this);
				}
			}

            // Bridges, pits and swamps stay in the scene and switch to a derived sprite. A bridge
            // drops its _broken suffix, a pit adds _engulf and a swamp adds _bridge. Each branch
            // turns off the collider and returns false.
            if (GameConsts.IsObst_Bridge(objectType))
            {
				spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_broken", string.Empty));

				gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Pit(objectType))
            {
				spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_engulf");

				gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Swamp(objectType))
            {
				spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_bridge");

				gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Waterlily(objectType))
            {
				// State 1 goes back to 0, the mesh is shown and the kraken child is removed.
				// Otherwise one of plant1 to plant3 plays, because the int Random.Range excludes
				// 4.
				if(additionalInfo_1 == 1)
				{
					additionalInfo_1 = 0;
					GetComponent<MeshRenderer>().enabled = true;
					Destroy(transform.FindChild("kraken").gameObject);
				}
				else
				{
					tk2dSpriteAnimator anim = gameObject.GetComponent<tk2dSpriteAnimator>();
					anim.Play("plant" + Random.Range(1, 4));

					gameObject.GetComponent<Collider>().enabled = false;
				}
            }
			else if(destroy)
			{
				// The collider is optional in this branch, unlike the branches above.
				if(gameObject.GetComponent<Collider>() != null)
				{
					gameObject.GetComponent<Collider>().enabled = false;
				}

				// Destruction is deferred by destroyDelay through Schedule; only this branch
				// returns true.
				Schedule.Action(DestroySelf, destroyDelay);
				return true;
			}

			return false;
        }

		private void DestroySelf()
		{
			// Unregisters itself from Schedule before the object is destroyed.
			Schedule.RemoveAction(DestroySelf);
			Destroy(gameObject);
		}
        #endregion

		protected static string GetSpriteName(ObjectType objType, int additionalInfo1, int additionalInfo2)
        {
            // Returns an atlas sprite name built from the type and the two config ints; an empty
            // result means the sprite is left unchanged.
            if (GameConsts.IsResource(objType))
            {
                return objType.ToString().ToLower();
            }
            else if (GameConsts.IsObst_Bridge(objType))
            {
                // Bridge types other than 02 to 04 use the bridge01 name. Example: Obst_Bridge02
                // with additionalInfo1 1 gives obst_bridge02_right_broken. Every bridge name ends
                // in _broken, which DeInit strips.
                string str = "obst_bridge01";
                if(objType == ObjectType.Obst_Bridge02)
                {
                    str = "obst_bridge02";
                }
                else if(objType == ObjectType.Obst_Bridge03)
                {
                    str = "obst_bridge03";
                }
                else if(objType == ObjectType.Obst_Bridge04)
                {
                    str = "obst_bridge04";
                }

                if(additionalInfo1 == 0)
                {
                    str += "_left";
                }
                else
                {
                    str += "_right";
                }

                str += "_broken";

                return str;
            }
            else if (GameConsts.IsObst_Waterlily(objType))
            {
                return "water_leaf_1";
            }
            else if (GameConsts.IsObst_Pit(objType) || GameConsts.IsObst_Stone(objType) || GameConsts.IsObst_Swamp(objType) || GameConsts.IsObst_Wood(objType))
            {
                return objType.ToString().ToLower();
            }
            else if (GameConsts.IsPortal(objType))
            {
				bool isPortalDisabled = additionalInfo1 == 1;
				string portalColor = null;
				// Example: additionalInfo2 2 with additionalInfo1 1 gives portal_violet_disabled.
				// Any other additionalInfo2 leaves the colour null, which string concatenation
				// treats as empty, giving portal_.
				switch(additionalInfo2)
				{
				case 0:
					portalColor = "blue";
					break;
				case 1:
					portalColor = "green";
					break;
				case 2:
					portalColor = "violet";
					break;
				default:
					break;
				}

				return "portal_" + portalColor + (isPortalDisabled ? "_disabled" : string.Empty);
            }
            else if (GameConsts.IsFarm(objType))
            {
                // Relies on farm types being consecutive from Obj_Farm01 and lining up with
                // FarmType order; the FarmType member name becomes the suffix.
                int farmNum = objType - ObjectType.Obj_Farm01;
                FarmType type = (FarmType)farmNum;
                return "farm_" + type;
            }
			else if(GameConsts.IsWaterColumn(objType))
			{
				// Example: variant 3 in destroyed state gives water_column_3_destroyed.
				string spriteName = "water_column_" + additionalInfo2;
				if(additionalInfo1 == 1)
				{
					spriteName += "_destroyed";
				}
				return spriteName;
			}
			else if(GameConsts.IsDeadTree(objType))
			{
				return "garden_tress_burnen_" + additionalInfo1;
			}
            else if (objType == ObjectType.Obj_BuildingPlace)
            {
                return "building_place01";
            }
            else
            {
                return string.Empty;
            }
		}

		/// <summary>
		/// Default for objects without their own work points; BaseMapObject overrides it.
		/// </summary>
		public virtual WorkPoint GetClosestFreeWorkPoint(Vector3 workerPosition)
		{
			return fakeWorkPoint;
		}

        #region IS_SOME_BUILDING Methods
        public bool IsBuildingPlace { get { return GameConsts.IsBuildingPlace(ObjectType); } }

        public bool IsHouse { get { return GameConsts.IsHouse(ObjectType); } }
        public bool IsFiremanHouse { get { return GameConsts.IsFiremanHouse(ObjectType); } }
        public bool IsWizardHouse { get { return GameConsts.IsWizardHouse(ObjectType); } }
        public bool IsHumoristHouse { get { return GameConsts.IsHumoristHouse(ObjectType); } }

        public bool IsMill { get { return GameConsts.IsMill(ObjectType); } }
        public bool IsSawmill { get { return GameConsts.IsSawmill(ObjectType); } }
        public bool IsQuarry { get { return GameConsts.IsQuarry(ObjectType); } }
        public bool IsMine { get { return GameConsts.IsMine(ObjectType); } }
        public bool IsFarm { get { return GameConsts.IsFarm(ObjectType); } }
        public bool IsObstacle { get { return GameConsts.IsObstacle(ObjectType); } }
        /// <summary>
        /// Combines four checks rather than a single GameConsts call.
        /// </summary>
        public bool IsProductionBuilding { get { return IsMill || IsMine || IsQuarry || IsSawmill; } }
        public bool IsResource { get { return GameConsts.IsResource(ObjectType); } }
        public bool IsDeadTree { get { return GameConsts.IsDeadTree(ObjectType); } }
        public bool IsGardenTree { get { return GameConsts.IsGardenTree(ObjectType); } }
		public bool IsStoneheadge { get { return GameConsts.IsStoneheadge(ObjectType); } }
        public bool IsMagicTree { get { return GameConsts.IsMagicTree(ObjectType); } }
        public bool IsObst_Bees { get { return GameConsts.IsObst_Bees(ObjectType); } }
        public bool IsBeeHives { get { return GameConsts.IsBeeHives(ObjectType); } }
        public bool IsFishNet { get { return GameConsts.IsFishNet(ObjectType); } }
        public bool IsTower { get { return GameConsts.IsTower(ObjectType); } }
        public bool IsCastle { get { return GameConsts.IsCastle(ObjectType); } }
        public bool IsStatue { get { return GameConsts.IsStatue(ObjectType); } }
        public bool IsWharf { get { return GameConsts.IsWharf(ObjectType); } }
        public bool IsWaterlily { get { return GameConsts.IsWaterlily(ObjectType); } }
        public bool IsFern { get { return GameConsts.IsObst_Fern(ObjectType); } }
        public bool IsPortal { get { return GameConsts.IsPortal(ObjectType); } }
        public bool IsCableway { get { return GameConsts.IsCableway(ObjectType); } }
        public bool IsAltar { get { return GameConsts.IsAltar(ObjectType); } }
		public bool IsWaterColumn { get { return GameConsts.IsWaterColumn(ObjectType); } }
        public bool IsHall { get { return GameConsts.IsHall(ObjectType); } }
		public bool IsGremlin { get { return GameConsts.IsGremlin(ObjectType); } }
        public bool IsSleepyhead { get { return GameConsts.IsObst_Sleepyhead(ObjectType); } }
        public bool IsTroll { get { return GameConsts.IsObst_Troll(ObjectType); } }
        #endregion
    }
}
