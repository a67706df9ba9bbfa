/*
 * Every 15 seconds asks each registered HighlightingObject whether it wants attention and calls
 * Highlight on those that do. Objects add themselves through RegisterHighlightingObject, and null
 * entries are pruned before each pass.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine
{
	public class ObjectsHighlighter : MonoBehaviour
	{
		/// <summary>
		/// Seconds of scaled Time.deltaTime between passes.
		/// </summary>
		private const float HIGHLIGHT_ALL_OBJECTS_INTERVAL = 15;
		
		[SerializeField]
		private tk2dSpriteCollectionData highlightingAtlas;
		public tk2dSpriteCollectionData HighlightingAtlas{
			get { return highlightingAtlas; }
		}
		
		private List<HighlightingObject> highlightingObjects = new List<HighlightingObject>();
		public void RegisterHighlightingObject(HighlightingObject ho){
			highlightingObjects.Add(ho);
		}
		
		private void HighlightObjects(){
			GetObjectsShouldBeHighlight().Do(x => x.Highlight());
		}
		
		private float timePast;
		void Update () {
			timePast += Time.deltaTime;
			if(timePast > HIGHLIGHT_ALL_OBJECTS_INTERVAL){
				// Resetting to zero drops any overshoot, so passes drift slightly later than exact
				// 15-second steps.
				timePast = 0;
				HighlightObjects();
			}
		}
		
		private List<HighlightingObject> GetObjectsShouldBeHighlight(){
			CleanHighlightingObjects();
			return highlightingObjects.Where(x => x.ShouldBeHighlighted()).ToList();
		}
		
		/// <summary>
		/// Remove null items from highlightingObjects
		/// </summary>
		private void CleanHighlightingObjects(){
			for(int i = 0; i < highlightingObjects.Count; i++){
				if(highlightingObjects[i] == null){
					highlightingObjects.RemoveAt(i);
					// Steps back so the element shifted into slot i by RemoveAt is also checked.
					i--;
				}
			}
		}
	}
}
