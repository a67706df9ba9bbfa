/*
 * Shows a loading bar while the scene named by Player.NextScene loads in the background with
 * activation held. The bar first fills by itself to 0.9, then waits for the real load before
 * filling and switching.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{
    public class Loader : MonoBehaviour
    {
        public Renderer progresRender;
        public tk2dUIProgressBar progress;

        private IEnumerator Start()
        {
            System.GC.Collect();
            progresRender.enabled = false;
            AsyncOperation async = Application.LoadLevelAsync(Player.I.NextScene);
            async.allowSceneActivation = false;
			
			float multiplier = 0.1f;
			
			if (Player.I.NextScene.Equals("Game_temp")) {
				BackTextureManager.I.StartCreatingTexture();
				// Each 0.01 step waits multiplier × 0.01 seconds: 0.001 s normally but 0.045 s
				// here, so the 90 steps take about four seconds while the back texture is created.
				multiplier = 4.5f;
			}

            while (progress.Value < 0.9f)
            {
                yield return new WaitForSeconds( multiplier * 0.01f);
                progresRender.enabled = true;
                progress.Value += 0.01f;
            }

            while (!async.isDone)
            {
                // With activation held, Unity stops reporting progress at 0.9, so that value means
                // loading is finished.
                if (async.progress >= 0.9f)
                {
                    progress.Value = 1;
                    yield return new WaitForSeconds(0.2f);
                    async.allowSceneActivation = true;
                }
                yield return null;
            }

        }
    }
}
