/*
 * Build-wide switches and assets, set on the object in the first scene: trophies, the publisher
 * button, the level cheat, whether the menu shows the localized game name, the copyright line and
 * the game's own cursor.
 */
using UnityEngine;

namespace TimeManagerEngine
{
	public class ProjectSettings : wqGlobalSingletonBehaviour<ProjectSettings>
	{
		public bool isTrophiesEnabled;
		public bool isMPC_build;
		public bool isCheatEnabled;
		public bool showLocalizedGameName;
		public string copyright;
		public Texture2D cursorTexture;
	}
}
