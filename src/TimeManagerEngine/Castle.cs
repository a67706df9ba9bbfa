/*
 * Castle building whose sprite stays hidden until Restore. Restore shows it, turns on its
 * particles and starts an endless coroutine that pulses the sprite's alpha.
 */
using System.Collections;

namespace TimeManagerEngine
{
    using UnityEngine;

    public class Castle : BaseBuilding
    {
        #region Variables

        public GameObject m_Particles;
        [HideInInspector]
        public bool isRestore;
        #endregion

        #region Implementation of ISerialization

        public override void Init(ObjectType objType)
        {
            base.Init(objType);

            SpriteObject.ForceCreateCollider();
            SpriteObject.GetComponent<Renderer>().enabled = false;
        }

        public void Restore()
        {
            SpriteObject.GetComponent<Renderer>().enabled = true;
            m_Particles.SetActive(true);
            StartCoroutine(CastleAnimation());
            isRestore = true;
        }

        private IEnumerator CastleAnimation()
        {
            Color startColor = SpriteObject.color;
            while (true)
            {
                // Driven by Time.time rather than AppTimer, PingPong takes alpha from 0 to 1 and
                // back every two seconds; at Time.time 1.5, alpha is 0.5.
                SpriteObject.color = new Color(startColor.r, startColor.g, startColor.b, Mathf.PingPong(Time.time, 1));
                yield return null;
            }
        }

        #endregion

    }
}
