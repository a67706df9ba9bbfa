/*
 * Sets the scene background once at start from the player's current level, dividing levels into
 * four worlds by fixed thresholds, and turns on the matching particle pack for worlds two to four
 * when that pack is assigned.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class Background : MonoBehaviour
    {
        public tk2dSpriteCollectionData backAtlas;
        public tk2dBaseSprite backSprite;
        public GameObject m_ParticlesPack01;
        public GameObject m_ParticlesPack02;
        public GameObject m_ParticlesPack03;
        public GameObject m_ParticlesPack04;
        

        // Use this for initialization
        void Start()
        {
            // Branches test ascending upper bounds, each inclusive: level 13 stays in world 1, 14
            // to 25 is world 2, 26 to 37 is world 3, and 38 or above is world 4.
            if (Player.I.CurrentLevel <= 13)
            {
                backSprite.SetSprite(backAtlas, "bg_world_1");
            }
            else if (Player.I.CurrentLevel <= 25)
            {
                backSprite.SetSprite(backAtlas, "bg_world_2");
                if( m_ParticlesPack02 != null )
                    m_ParticlesPack02.SetActive(true);
            }
            else if (Player.I.CurrentLevel <= 37)
            {
                backSprite.SetSprite(backAtlas, "bg_world_3");
                if (m_ParticlesPack03 != null)
                    m_ParticlesPack03.SetActive(true);
            }
            else
            {
                backSprite.SetSprite(backAtlas, "bg_world_4");
                if (m_ParticlesPack04 != null)
                    m_ParticlesPack04.SetActive(true);
            }
        }
    }
}
