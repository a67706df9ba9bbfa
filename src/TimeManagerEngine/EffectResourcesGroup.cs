/*
 * Shows one resource effect per resource type with a positive amount, spawned half a second apart
 * at a given spot; the coroutine creates each through EffectManager, sets its icon and amount
 * text, and calls Stop after the last.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectResourcesGroup : EffectBase
    {
        public void Play(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            Play();

            StartCoroutine(EI_LoadingEffect(res, objPos, type));
        }

        IEnumerator EI_LoadingEffect(ResourcesAmount res, Vector3 objPos, EffectType type)
        {
            EffectBase eff = null;
            EffectResource effRes = null;
            Vector3 pos = Vector3.zero;

            for (int i = 0; i < (int)ResourceType.ResourcesCount; i++)
            {
                if (res[i] > 0)
                {
                    eff = EffectManager.I.CreateEffect(type);
                    // The prefab for type must carry an EffectResource component.
                    effRes = eff.gameObject.GetComponent<EffectResource>();
                    effRes.icon.SetIcon((ResourceType)i);
                    effRes.value.text = res[i].ToString();

                    if (type == EffectType.kEffect_FallDownResource)
                    {
                        // The fall-down type shows the amount as a loss, e.g. 5 becomes '-5'.
                        effRes.value.text = "-" + res[i].ToString();
                    }

                    effRes.value.Commit();

                    pos = objPos;
                    pos.z = eff.transform.position.z;
                    eff.transform.position = pos;

                    // The wait follows only spawned children; with every amount zero no yield
                    // occurs and Stop runs before Play returns.
                    yield return new WaitForSeconds(0.5f);
                }
            }

            Stop();
        }
    }
}
