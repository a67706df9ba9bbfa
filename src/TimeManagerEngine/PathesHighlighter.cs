/*
 * Shows a path preview: pooled dot sprites laid along each path shrink away over highlightTime
 * while obstacles on the path blink toward obstacleBlinkColor. HighlightPathes resets state and
 * then calls HighlightPath per path. Each call appends dots and obstacles to shared lists and
 * restarts the single animateHighlight coroutine. When the coroutine ends it calls Reset, which
 * hides the dots and puts the saved obstacle colors back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

namespace TimeManagerEngine
{
	public class PathesHighlighter : wqLocalSingletonBehaviour<PathesHighlighter> {
		public float highlightTime = 2;
		public float obstacleBlinkTimes = 3;
		public Color obstacleBlinkColor = Color.red;
		
		public GameObject prefab_PathPoint;
		
		private List<tk2dSprite> pathPoints = new List<tk2dSprite>();
		
		private IEnumerator highlightingCoroutine;
		
		private float curHighlightTime;
		
		public void HighlightPathes(List<PathInfo> pathes)
		{
			Reset();
			
			if (pathes == null)
				return;
			
			foreach (PathInfo path in pathes)
			{
				HighlightPath(path);
			}
		}
		
		/// <summary>
		/// Stops the animation first so it cannot overwrite the restored colors. Dots are hidden
		/// and rescaled to one so they can be reused, and each obstacle gets back the color stored
		/// at the same index.
		/// </summary>
		public void Reset()
		{
			if (highlightingCoroutine != null)
			{
				StopCoroutine(highlightingCoroutine);
				highlightingCoroutine = null;
			}
		
			pathPoints.Do(a => {
				a.scale = Vector3.one;
				a.gameObject.SetActive(false);
			});
			
			for (int i = 0; i < curObstacles.Count; ++i)
			{
				// Each entry is either a Renderer, whose material color is used, or a
				// tk2dBaseSprite.
				if (curObstacles[i] is Renderer)
				{
					(curObstacles[i] as Renderer).material.color = curObstacles_startColor[i];
				}
				else
				{
					(curObstacles[i] as tk2dBaseSprite).color = curObstacles_startColor[i];
				}
			}
			
			curObstacles.Clear();
			curObstacles_startColor.Clear();
		}

        /// <summary>
        /// Parallel lists: index i of curObstacles_startColor is the original color of
        /// curObstacles[i], so additions must always come in pairs.
        /// </summary>
        private List<UnityEngine.Object> curObstacles = new List<UnityEngine.Object>();
        private List<Color> curObstacles_startColor = new List<Color>();

		
		public void HighlightPath(PathInfo aPath)
		{
            PathInfo path = new PathInfo(aPath);
            
            WorkPoint endPoint = null;
            
            // The first BaseMapObject on the last path point is the target whose work point ends
            // the trail.
            BaseMapObject endBmo = path[path.Count - 1].PointObjects.FirstOrDefault(a => a is BaseMapObject) as BaseMapObject;
            
            // A one-point path picks the work point nearest that point. A longer path picks the
            // one nearest the second-to-last point and drops the target point. For three points,
            // the third is removed and the work point is appended, so three points remain.
            if (path.Count == 1)
            {
				endPoint = endBmo.GetClosestFreeWorkPoint(path[0].PointPosition);
			}
			else
			{
				endPoint = endBmo.GetClosestFreeWorkPoint(path[path.Count - 2].PointPosition);
				path.RemoveAt(path.Count - 1);
			}
			
			PathPoint p = new PathPoint();
			Vector3 v = endPoint.visualPoint.position;
			// The appended end point takes the first point's depth.
			v.z = path[0].PointPosition.z;
			p.PointPosition = v;
			path.Add(p);			

			for (int i = 0; i < path.Count - 1; ++i)
			{
				Vector3 pointA = path[i].PointPosition;
				Vector3 pointB = path[i + 1].PointPosition;

				if (path[i].IsObstaclePoint)
				{
					// Takes the first object on the point that blocks passage: an obstacle,
					// resource or bees, an inactive portal or an unrestored cableway.
					BaseObject curObs = path[i].PointObjects.FirstOrDefault(a => a.IsObstacle || a.IsResource || a.IsObst_Bees || (a is Portal && (a as Portal).isActivated == false) || (a is Cableway && (a as Cableway).isRestore == false));
	
					if (curObs != null)
					{
                        if (curObs.IsSleepyhead)
                        {
                            curObstacles.Add((curObs as Sleepyhead).renderer_pathBlocker);
                            curObstacles_startColor.Add((curObs as Sleepyhead).renderer_pathBlocker.material.color);
                        }
                        else if (curObs.IsFern)
                        {
                            curObstacles.Add((curObs as Obstacle).renderer_pathBlocker);
                            curObstacles_startColor.Add((curObs as Obstacle).renderer_pathBlocker.material.color);
                        }
                        else
                        {
                            // Color and object are added in the opposite order here, but still as
                            // one pair, so the lists stay aligned.
                            curObstacles_startColor.Add(curObs.spriteObject.color);
                            curObstacles.Add(curObs.spriteObject);
                        }
					}
				}
				
				// One dot per hex of distance, at least one. A segment 2.6 hexes long gets 3 dots
				// at 0, 1/3 and 2/3 of the way. The segment's end is drawn as the next segment's
				// start, so the final end point never gets a dot.
				int count = Mathf.RoundToInt(Vector3.Distance(pointA, pointB) / PathInfo.HEX_SIZE);
                        
                if (count == 0)
                {
                    count = 1;
                }
                            
                Vector3 add = (pointB - pointA) / count;
                            
                for (int j = 0; j < count; ++j)
                {
                    Vector3 pos = pointA + add * j;
					// Reuses any hidden pooled dot and only instantiates, under this transform,
					// when all are in use.
					tk2dSprite newObj = pathPoints.FirstOrDefault(a => !(a.gameObject.activeSelf));

                    if (newObj == null)
                    {
                        newObj = GameObject.Instantiate(prefab_PathPoint).GetComponent<tk2dSprite>();
                        newObj.transform.parent = this.transform;
						pathPoints.Add(newObj);
                    }
                    
                    // Dots turn red once any obstacle has been recorded, including ones from
                    // earlier paths in the same HighlightPathes call. Dots placed before the first
                    // obstacle stay green. The colour is switched by swapping "green" and "red" in
                    // the sprite name.
                    newObj.SetSprite(curObstacles.Count > 0 ? newObj.CurrentSprite.name.Replace("green", "red") : newObj.CurrentSprite.name.Replace("red", "green"));
                    newObj.gameObject.SetActive(true);
                    newObj.transform.position = new Vector3(pos.x, pos.y, this.transform.position.z);
                    
                }

			}
			
			// Only one animation runs at a time; a new path restarts the shrink from full size.
			if (highlightingCoroutine != null)
				StopCoroutine(highlightingCoroutine);
			highlightingCoroutine = animateHighlight();
			
			StartCoroutine(highlightingCoroutine);
		}
		
		private IEnumerator animateHighlight()
        {
            curHighlightTime = 0;

            // Progress runs from 0 to 1, and PingPong over length blinkDelta makes
            // obstacleBlinkTimes full round trips. With 3, blinkDelta is 1/6, so the colour rises
            // over one sixth of the progress and falls back over the next.
            float blinkDelta = 1.0f / obstacleBlinkTimes / 2.0f;
            
            Color sleepyHeadBlinkColor = obstacleBlinkColor;
            // Renderer-based blockers blend toward the blink colour with alpha capped at 0.5;
            // sprites use it unchanged.
            sleepyHeadBlinkColor.a = Mathf.Min(sleepyHeadBlinkColor.a, 0.5f);
            
            while (curHighlightTime < highlightTime)
            {
                // Advances by AppTimer's game delta rather than Time.deltaTime.
                curHighlightTime += AppTimer.I.gameDTime;
                float curProgress = curHighlightTime / highlightTime;
                
                // Dots shrink linearly from full size toward zero as progress reaches 1.
                Vector3 curScale = Vector3.one * (1 - curProgress);
                
                pathPoints.Where(a => a.gameObject.activeSelf).Do(a => { a.scale = curScale; });
                
                float curColorCoeff = Mathf.PingPong(curProgress, blinkDelta) / blinkDelta;
                
				for (int i = 0; i < curObstacles.Count; ++i)
				{
					if (curObstacles[i] is Renderer)
					{
						(curObstacles[i] as Renderer).material.color = Color.Lerp(curObstacles_startColor[i], sleepyHeadBlinkColor, curColorCoeff);
					}
					else
					{
						(curObstacles[i] as tk2dBaseSprite).color = Color.Lerp(curObstacles_startColor[i], obstacleBlinkColor, curColorCoeff);
					}
				}
                
                // Yields once per frame.
                yield return true;
            }

            Reset();
        }

	}
}
