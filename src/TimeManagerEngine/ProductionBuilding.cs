/*
 * Runs a repeating production cycle for a building. Update starts playAnim whenever no product is
 * waiting, no cycle is running and the game time scale is above zero; playAnim then counts game
 * time up to the production time. When it finishes, a sound plays and a flying-item effect starts
 * from the spawn spot. When the effect ends, OnItemFlyFinish creates and registers the product and
 * clears the running flag. No new cycle begins until product is cleared again, and an assigned
 * Humorist both speeds up counting and doubles the product's reward multiplier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// Производственное строение, например, мельница, лесопилка и т.п.
    /// </summary>
    public class ProductionBuilding : BaseBuilding
    {
        // вид производимого ресурса
        public ResourceType product_type;

        /// <summary>
        /// реф. на проишзведённый (и ожидающий сбора) продукт
        /// </summary>
        public BaseObject product;

        /// <summary>
        /// Main shows this only when the available action is not an upgrade and some humorist house
        /// exists or is being built.
        /// </summary>
        public GameObject m_HumoristIcon;
        public GameObject m_ActiveHumoristIcon;

        // статус - идёт ли процесс производства
        protected bool isProductionAnimationPlaying = false;

        private Humorist m_CurrentHumorist;

        /// <summary>
        /// Биоритм: Текущий Humorist
        /// </summary>
        public Humorist CurrentHumorist
        {
            get
            {
                return m_CurrentHumorist;
            }
            // Assigning also shows the active icon exactly when a Humorist is set.
            set
            {
                m_CurrentHumorist = value;
                if (m_ActiveHumoristIcon)
                {
                    m_ActiveHumoristIcon.SetActive(m_CurrentHumorist != null);
                }
            }
        }

        /// <summary>
        /// Биоритм: На сколько раз увеличить производство
        /// </summary>
        public float HumoristBoostScale
        {
            // 2 while a Humorist is assigned, else 1; playAnim applies it only after all workers
            // have arrived.
            get
            {
                return CurrentHumorist == null ? 1 : 2;
            }
        }

        /// <summary>
        /// Set by DeInit. Production finishing and the item landing both check it, so neither
        /// spawns anything for a removed building.
        /// </summary>
        private bool destroyed = false;

        /// <summary>
        /// Производитель преывает свое производство
        /// </summary>
        public event Action productCreated_event;



        public override void Init(ObjectType objType)
        {
            base.Init(objType);
            isProductionAnimationPlaying = false;
        }
        
        public override bool DeInit(bool destroy = false, float destroyDelay = 0)
        {
            destroyed = true;
            
            return base.DeInit(destroy, destroyDelay);
        }

        private void Main()
        {
            if (m_HumoristIcon)
            {
                var action = GameLogicManager.I.GetAvailableAction(this, true);
                m_HumoristIcon.SetActive( action != ActionType.Act_Obj_Upgrade && HumoristExists());
            }
        }

        protected override void Update()
        {
            base.Update();

            // playAnim sets its flag before its first yield, so ShouldProduce is already false on
            // the next frame and only one cycle runs.
            if (ShouldProduce())
            {
                StartCoroutine(playAnim());
            }
        }

        protected virtual bool ShouldProduce()
        {
            return
                product == null &&
                !isProductionAnimationPlaying &&
                AppTimer.Instance.gameTimeScale > 0;
        }

        /// <summary>
        /// проигрышь анимации производства продукта
        /// </summary>
        protected virtual IEnumerator playAnim()
        {
            isProductionAnimationPlaying = true;
            int time = GetProductionTime();
            // A production time of 0 falls back to 12, so the cycle still takes time.
            if (time == 0)
            {
                time = 12;//HACK!!
            }

            if(workAnim != null)
                workAnim.Play();
            
            // Time advances at the game delta until all workers have arrived, then at delta times
            // HumoristBoostScale. For example, a time of 12 with a Humorist and all workers
            // present finishes after 6 units of game time.
            float passedTime = 0;
            while(passedTime < time)
            {

                // увеличение, в случае, если HumoristBoostScale != 1
                if(!IsAllWorkersArrived)
                    passedTime += AppTimer.I.gameDTime;
                else
                    passedTime += AppTimer.I.gameDTime * HumoristBoostScale;


                // Waits one frame per step. The work animation is restarted whenever none of its
                // cycle parts is playing, so it loops for the whole cycle.
                yield return true;
                if (workAnim != null)
                {
                    if (!workAnim.cycleParts.Any(a => a.isPlaying))
                        workAnim.Play();
                }
            }
            OnProductionFinished();
        }

        protected virtual int GetProductionTime()
        {
            return ObjectsDataManager.I.GetProductionTime(ObjectType);
        }

        [ContextMenu("PRODUCE")]
        protected virtual void OnProductionFinished()
        {
            if (workAnim != null)
                workAnim.StopImmediately();

            ObjectType resType = GetResType();

            AudioManager.I.PlaySound(GetAudioClipId());

            Vector3 spawnPos;
            // A non-zero spawnPoint offset fixes the spawn spot; an all-zero offset picks a random
            // work point's visual position instead.
            if (!Mathf.Approximately(spawnPoint.x, 0f) || !Mathf.Approximately(spawnPoint.y, 0f) || !Mathf.Approximately(spawnPoint.z, 0f))
                spawnPos = transform.position + spawnPoint;
            else
                spawnPos = workPoints.RandomElement().visualPoint.position;

            spawnPos.z -= 20;

            // The sound has already played by now. Returning here skips the effect and the event,
            // and the running flag stays set, so no further cycle starts.
            if (destroyed)
            {
                // some chest was destroyed during effect production
                return;
            }

            EffectItemFly itemFlyEffect = EffectManager.I.CreateEffect(EffectType.kEffect_ItemFly, spawnPos, null, false).gameObject.GetComponent<EffectItemFly>();
            // The product is created only when the effect ends, so the running flag stays set
            // while the item flies.
            itemFlyEffect.OnFinishEffect += () => OnItemFlyFinish(resType);
            itemFlyEffect.Play(transform.position, spawnPos, resType);

            // Raised when the item effect starts, before the product object exists.
            if (productCreated_event != null)
            {
                productCreated_event();
            }
        }

        protected virtual ObjectType GetResType()
        {
            // Maps the resource type to the ObjectType with the same name; Enum.Parse throws if
            // there is no such name.
            return (ObjectType)Enum.Parse(typeof(ObjectType), product_type.ToString());
        }

        protected virtual void OnItemFlyFinish(ObjectType type)
        {
            if (destroyed)
            {
                return;
            }

            ObjectType resType = type;
            GameObject itemPref = ObjectsManager.I.GetPrefab(resType);

            
            

            // create product item
            Vector3 productPos;
            // The random work point is picked again here, so the product can land at a different
            // point from where the effect started.
            if (!Mathf.Approximately(spawnPoint.x, 0f) || !Mathf.Approximately(spawnPoint.y, 0f) || !Mathf.Approximately(spawnPoint.z, 0f))
                productPos = transform.position + spawnPoint;
            else
                productPos = workPoints.RandomElement().visualPoint.position;

            productPos.z -= 9.5f;
            GameObject item = UnityEngine.Object.Instantiate(itemPref, productPos, Quaternion.identity) as GameObject;
            item.transform.parent = transform;
            product = item.GetComponent<BaseObject>();
            // The id is the absolute value of the new GameObject's hash code.
            product.ObjectID = Mathf.Abs(item.GetHashCode());
            // The product is registered at the building's own path point, so anything walking to
            // it walks to the building.
            product.ObjectPathPoint = this.ObjectPathPoint;
            product.Init(resType);
            if (m_CurrentHumorist != null)
            {
                product.RewardMultiplier = 2;
            }
            (product as Obstacle).creator = ObjectType;
            ObjectsManager.I.objectsList.Add(product);

            // ---
            isProductionAnimationPlaying = false;
        }

        protected virtual AudioClipId GetAudioClipId()
        {
            // Resource types other than food, wood, stone and gem return the music_main_menu clip
            // id.
            switch (product_type)
            {
                case ResourceType.Res_Food:
                    return AudioClipId.sound_produce_food;

                case ResourceType.Res_Wood:
                    return AudioClipId.sound_produce_wood;
                    
                case ResourceType.Res_Stone:
                    return AudioClipId.sound_produce_stone;
                    
                case ResourceType.Res_Gem:
                    return AudioClipId.sound_produce_crystal;
                    
                default:
                    return AudioClipId.music_main_menu;
                    
            }
        }

        /// <summary>
        /// Scans every House for a Res_Humorist worker type, then every BuildingArea for a humorist
        /// house to build, returning true on the first match. FindObjectsOfType searches the scene
        /// on each call.
        /// </summary>
        private bool HumoristExists()
        {
            var houses = FindObjectsOfType<House>();
            foreach(var house in houses)
                if (house.workerType == ResourceType.Res_Humorist )
            {
                return true;
            }

            var newhouses = FindObjectsOfType<BuildingArea>();
            foreach (var house in newhouses)
                if (house.objToBuild == ObjectType.Obj_HumoristHouse01)
            {
                return true;
            }

            return false;
        }
    }
}
