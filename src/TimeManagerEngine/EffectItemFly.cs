/*
 * Flies an obstacle image along an upward arc with trailing star particles; Play sets the image
 * from the object type and starts the flight, which snaps to the target, waits 0.15 seconds, and
 * stops the particles and the effect.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class EffectItemFly : EffectBase
    {
        public ParticleSystem starParticles;
        public Obstacle obstacle;

        public void Play(Vector3 from, Vector3 to, ObjectType type)
        {
            base.Play();
            obstacle.Init(type);
            StartCoroutine(Flying(from, to));
        }

        IEnumerator Flying(Vector3 from, Vector3 to)
        {
            from.z = to.z;
            
            Vector3 fly_direction = to - from;
            float distance = fly_direction.magnitude;
            fly_direction.Normalize();

            Vector3 middle_pnt = from + fly_direction * (distance / 2.0f);
            // The control point is halfway along the line but 100 units above the higher end, e.g.
            // from (0,0) to (200,0) it is (100,100).
            middle_pnt.y = Mathf.Max(from.y, to.y) + 100;

            float curr_distance = 0;
            Vector3 currValue = Vector3.zero;
            Vector3 currPos = Vector3.zero;
            starParticles.Play();
            while (curr_distance < distance)
            {
                // Progress moves 350 units per GUI time step along the straight line, and its
                // share of the full distance is the curve parameter.
                currValue = fly_direction * 350.0f * AppTimer.Instance.guiDTime;
                curr_distance += currValue.magnitude;
                currPos = GetCurveValue(from, middle_pnt, to, (curr_distance / distance));
                transform.position = currPos;
                yield return 0;
            }
            transform.position = to;
            yield return new WaitForSeconds(0.15f);

            starParticles.Stop();
            Stop();
        }

        static Vector3 GetCurveValue(Vector3 _p0, Vector3 _p1, Vector3 _p2, float _t)
        {
            Vector3 p = _p0 * (1 - _t) * (1 - _t) + _p1 * 2 * _t * (1 - _t) + _p2 * _t * _t;
            return p;
        }
    }
}
