/*
 * Each time the panel is enabled, it moves to xOffset world units left of the TimerPanel instance
 * and keeps its own y and z.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class PanelTutorialLevel4 : MonoBehaviour
    {
        public float xOffset = 600;

        void OnEnable()
        {
            Vector3 newPosition = gameObject.transform.position;
            newPosition.x = TimerPanel.I.gameObject.transform.position.x - xOffset;
            gameObject.transform.position = newPosition;
        }
    }
}
