/*
 * Each frame, copies the alpha of opacity onto every tk2d sprite and text mesh on this object and
 * its children, keeping each one's own RGB. The components are gathered once in Awake, including
 * inactive children, so components added later are not affected.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
public class tk2dOpacityAdapter : MonoBehaviour {
	
	private List<tk2dBaseSprite> sprites = new List<tk2dBaseSprite>();
	private List<tk2dTextMesh> texts = new List<tk2dTextMesh>();
	
	public Color opacity = Color.white;
	
	void Awake() {
		sprites.AddRange(gameObject.GetComponents<tk2dBaseSprite>());
		sprites.AddRange(gameObject.GetComponentsInChildren<tk2dBaseSprite>(true));
		
		texts.AddRange(gameObject.GetComponents<tk2dTextMesh>());
		texts.AddRange(gameObject.GetComponentsInChildren<tk2dTextMesh>(true));
	}
	
	void OnEnable() {
		UpdateOpacity();
	}
	
	void Update() {
		UpdateOpacity();
	}
	
	void UpdateOpacity() {
		Color color = Color.white;
		foreach(tk2dBaseSprite sprite in sprites) {
			color = sprite.color;
			color.a = opacity.a;
			sprite.color = color;
		}
		
		foreach(tk2dTextMesh text in texts) {
			color = text.color;
			color.a = opacity.a;
			text.color = color;
		}
	}
	
}
}
