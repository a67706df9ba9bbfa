using UnityEngine;

namespace TimeManagerEngine {
    // panel showing what we dont have enough to start building
	public class NoResourcesPanel : MonoBehaviour {
		public GameIconView[] icon;
		public tk2dTextMesh[] textValue;
	}
}
