/*
 * Base for timed visual effects: Play raises OnStartEffect before marking the effect as playing,
 * and Stop raises OnFinishEffect before clearing it. Subclasses start their work in Play and call
 * Stop when done, and owners poll IsPlaying to learn when an effect has ended.
 */
using UnityEngine; 

namespace TimeManagerEngine
{
    public class EffectBase : MonoBehaviour
    {
        public delegate void EffectAction();
        public event EffectAction OnStartEffect;
        public event EffectAction OnFinishEffect;

        public bool IsPlaying{ get{ return isPlaying; } }
        public bool IsCanFinishLevel{ get{ return isCanFinishLevel; } }

        bool isPlaying = false;
        bool isCanFinishLevel = true;

        public virtual void Play()
        {
            if (OnStartEffect != null)
                OnStartEffect();

            isPlaying = true;
        }

        public virtual void Stop()
        {
            if (OnFinishEffect != null)
                OnFinishEffect();

            isPlaying = false;
        }
    }
}
