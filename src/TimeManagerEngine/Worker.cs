/*
 * Specializes Unit for a tool-using worker. It picks a tool model and animation for each action,
 * shows the carried resource as an icon and a bag after gathering, and spawns hit effects when its
 * animation events fire. Tools and the bag are registered in animationRelatedObjects so the base
 * class can hide them together.
 */
using UnityEngine;
using DG.Tweening;

namespace TimeManagerEngine
{
	public class Worker : Unit
	{
	    public GameObject pick;
	    public GameObject hammer;
	    public GameObject axe;
	    public GameObject bag;
	    
	    /// <summary>
	    /// Scratch position shared by the three Spawn methods.
	    /// </summary>
	    Vector3 effectPos = Vector3.zero;
	    public Transform pickEffectTransform;
	    public Transform hummerEffectTransform;
	    public Transform axeEffectTransform;

        public tk2dBaseSprite ico_res;
	
	    /// <summary>
	    /// Every tool starts hidden; GetAnimationNameAndEnableObjects turns one on for each action.
	    /// </summary>
	    protected override void Start()
	    {
	        base.Start();
	
	        this.pick.SetActive(false);
	        this.hammer.SetActive(false);
	        this.axe.SetActive(false);

	        this.ico_res.gameObject.SetActive (false);
	        
		    animationRelatedObjects.Add(pick);
		    animationRelatedObjects.Add(hammer);
		    animationRelatedObjects.Add(axe);
		    animationRelatedObjects.Add(bag);
		
	    }

        /// <summary>
        /// Clears the carried-resource icon and the bag before heading out.
        /// </summary>
        public override void StartRunToWorkObject(BaseObject objTowork)
        {
            this.ico_res.gameObject.SetActive(false);
            this.bag.SetActive(false);

            base.StartRunToWorkObject(objTowork);
        }

        protected override void CallSoundAccordingToAnimation(string animName)
        {
        }

        /// <summary>
        /// Any job that yields resources, or any work on the worker's own house, sends the worker
        /// home right after finishing instead of idling.
        /// </summary>
        protected override void OnWorkComplete()
        {
            var reward = GameLogicManager.I.GetReward(this.currentAction, this.target);
            // The pickup sound plays for resource targets even when the reward is empty.
            if (this.target.IsResource)
            {
                AudioManager.I.PlaySound(AudioClipId.sound_resources_picked);
            }
            
            if (reward.haveResources)
            {
	            // The icon uses the first nonzero resource in enum order up to Res_Gem, and its
	            // sprite name is that enum name in lower case.
	            for (int i = 0; i <= (int)ResourceType.Res_Gem; i++)
	            {
	                if (reward[i] != 0)
	                {
	                    ico_res.SetSprite(((ResourceType)i).ToString().ToLower());
	                    break;
	                }
	            }

                this.ico_res.gameObject.SetActive(true);

                this.needToReturnHomeAfterWork = true;
                this.bag.SetActive(true);
            }
		
            if (this.objectHouse == this.target)
            {
                this.needToReturnHomeAfterWork = true;
            }

            base.OnWorkComplete();
        }

	    /// <summary>
	    /// Picks the tool by substrings of the lowercased target type name: wood types get the axe,
	    /// and stone, swamp, pit and bridge types get the hammer. When no name is chosen, the base
	    /// class decides, which also covers unmatched obstacle types.
	    /// </summary>
	    protected override string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
	    {
            string curAnimName = null;
		
             if (action == ActionType.Act_Obj_Build ||
                action == ActionType.Act_Obj_Upgrade)
             {
                 hammer.SetActive(true);
                 curAnimName = "Hammer_2";
             }
             else if (action == ActionType.Act_Obst_Remove)
             {
                 string targetObjectTypeLower = this.target.ObjectType.ToString().ToLower();
                 if (targetObjectTypeLower.Contains("wood"))
                 {
                     axe.SetActive(true);
                     curAnimName = "Hammer";
                 }
                 else if (targetObjectTypeLower.Contains("stone"))
                 {
                     hammer.SetActive(true);
                     curAnimName = "Hammer_2";
                 }
                 else if (targetObjectTypeLower.Contains("swamp") ||
                          targetObjectTypeLower.Contains("pit") ||
                          targetObjectTypeLower.Contains("bridge01") ||
                          targetObjectTypeLower.Contains("bridge02"))
                 {
                     hammer.SetActive(true);
                     curAnimName = "Hammer_2";
                 }
                 else if (targetObjectTypeLower.Contains("bridge03") || targetObjectTypeLower.Contains("bridge04"))
                 {
                     hammer.SetActive(true);
                     curAnimName = "Hammer_2";
                 }
             }
             else if (action == ActionType.Act_Obj_Work)
             {
                 curAnimName = "take";
             }
            else if (action == ActionType.Act_None && animName != "idle")
            {
                // Moving with no action and no idle animation means the worker is carrying
                // resources, so the bag is shown.
                bag.SetActive(true);

            }
		
	        if (string.IsNullOrEmpty(curAnimName))
	        {
	            curAnimName = base.GetAnimationNameAndEnableObjects(action, animName);
	        }
		
	        return curAnimName;
	    }
	    
	    
	    /// <summary>
	    /// Each effect spawns 20 units toward negative z from its tool's transform.
	    /// </summary>
	    public void Spawn_PickEffect()
	    {
	        effectPos = pickEffectTransform.position;
	        effectPos.z -= 20;
	        EffectManager.I.CreateEffect(EffectType.kEffect_StoneDestruction, effectPos, null, true);
	    }

	    public void Spawn_HummerEffect()
	    {
	        effectPos = hummerEffectTransform.position;
	        effectPos.z -= 20;
	        EffectManager.I.CreateEffect(EffectType.kEffect_WorkSpark, effectPos, null, true);
	    }

	    public void Spawn_AxeEffect()
	    {
	        effectPos = axeEffectTransform.position;
	        effectPos.z -= 20;
			EffectManager.I.CreateEffect(EffectType.kEffect_WoodDestruction, effectPos, null, true);
	    }
	}
}
