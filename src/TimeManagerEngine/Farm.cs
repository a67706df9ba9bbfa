/*
 * Farm that adds up production time each frame and shows a finished crop sprite once the timer
 * reaches the production time for its type. A destroyed farm stays idle until Restore resets the
 * timer. A grow effect starts shortly before completion, and its flag is cleared when the effect
 * finishes.
 */
namespace TimeManagerEngine
{
	public class Farm : BaseBuilding
	{
		#region Variables

		public FarmType farmType;
		
		public bool isDestroyed;

		public float timeSinceLastProduct;
		public float timeBetweenProduct;

		public bool productionCompleted;

		private bool isEffectPlaying;
		private float effTimeOff        = 0.5f;
		#endregion

		#region Implementation of ISerializable

		public override void Init(ObjectType objType)
		{
			// Offset from Obj_Farm01: Obj_Farm01 gives 0, and a type one past it gives 1.
			farmType = (FarmType)(objType - ObjectType.Obj_Farm01);

			isDestroyed = AdditionalInfo_1 == 1;
			productionCompleted = false;
			base.Init(objType);
			
			if (!isDestroyed)
			{
				InitFarm();
			}
			else
			{
				SpriteObject.SetSprite(objectsAtlas, "farm_destroyed");
			}
		}

		public void InitFarm()
		{
			timeBetweenProduct = ObjectsDataManager.Instance.GetProductionTime(ObjectType);
			timeSinceLastProduct = 0;
			productionCompleted = false;
			SpriteObject.SetSprite(objectsAtlas, "farm_norn");			
		}

		#endregion

		protected override void Update()
		{
			base.Update();
			
			if (isDestroyed || productionCompleted)
			{
				return;
			}

			// Progress scales with the boost coefficient, so a coefficient of 2 halves the wait.
			timeSinceLastProduct += AppTimer.I.gameDTime * BoostsManager.I.WorkSpeedCoeff;

			if (timeSinceLastProduct >= timeBetweenProduct)
			{
				productionCompleted = true;
				SpriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, AdditionalInfo_1, AdditionalInfo_2));
			}

			// With timeBetweenProduct 10 the effect starts once the timer passes 9.5; a frame that
			// completes production skips it.
			if (!productionCompleted && !isEffectPlaying && timeSinceLastProduct >= timeBetweenProduct-effTimeOff)
			{
				isEffectPlaying = true;
				
				effectPos = transform.position;
				effectPos.z -= 20;
                                
				effect = EffectManager.I.CreateEffect(EffectType.kEffect_FarmGrow, effectPos);
				effect.OnFinishEffect += HandleOnFinishEffect;
			}
		}

		private void HandleOnFinishEffect()
		{
			isEffectPlaying = false;
		}
		
		public virtual void Restore()
		{
			isDestroyed = false;
			InitFarm();      
		}
	}
}
