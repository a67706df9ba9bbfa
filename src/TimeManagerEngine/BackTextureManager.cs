/*
 * Loads the current level's JSON text from streaming assets and hands its grid cells to HexGrid
 * and its environment objects to EnvironmentManager. It then renders one frame of the back camera
 * into the shared background render texture. StartCreatingTexture launches the coroutine, which
 * first sets the game time scale to zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;
using System.IO;

namespace TimeManagerEngine
{	
	public class BackTextureManager : wqLocalSingletonBehaviour<BackTextureManager> 
	{
        public Camera backTextureCamera;
        public tk2dCamera backTK2dCamera;

		private LDLevel levelData = new LDLevel();
		public void StartCreatingTexture()
		{
			StartCoroutine(Loading());
		}
		
		
		private IEnumerator Loading()
		{
            AppTimer.I.gameTimeScale = 0f;
            string filePath = string.Empty;
            string json = string.Empty;

            // The level number is padded to two digits, so level 7 reads Levels/level_07.txt.
            filePath = Path.Combine(Application.streamingAssetsPath, ("Levels/level_" + Player.I.CurrentLevel.ToString("D2") + ".txt"));
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (filePath.Contains("://") == false)
                {
                    filePath = "file://" + filePath;
                }
                WWW www = new WWW(filePath);
                yield return www;
                json = www.text;
                www.Dispose();
            }
            else
            {
                json = File.ReadAllText(filePath);
            }

			levelData.Clear();

			LoadLevel(json);
			yield return new WaitForSeconds(1f);

            // The camera is switched on for a single manual Render at end of frame, then switched
            // off and detached, so the texture keeps one snapshot instead of being redrawn every
            // frame.
            backTextureCamera.targetTexture = BackgroundRenderTexture.I.backRTexture;
            backTextureCamera.gameObject.SetActive(true);
			yield return new WaitForEndOfFrame();
			backTextureCamera.Render();
            backTextureCamera.gameObject.SetActive(false);
            backTextureCamera.targetTexture = null;
		}
		
		private void LoadLevel(string json) 
		{
			levelData = JsonConvert.DeserializeObject<LDLevel>(json);
			HexGrid.I.LoadData(levelData.grid_cells);
            EnvironmentManager.I.LoadData(levelData.env_objects);
		}
	}
}
