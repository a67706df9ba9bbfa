/*
 * Loads the localized game logo from the streaming assets folder at startup and sets it as the
 * renderer material's main texture.
 */
namespace TimeManagerEngine
{
	using UnityEngine;
	using System.Collections;

	using System;
	using System.IO;

	/// <summary>
	/// Logo loader.
	/// </summary>
	public class LogoLoader : MonoBehaviour
	{
		public MeshRenderer logoRender;


		/// <summary>
		/// Start this instance.
		/// </summary>
		IEnumerator Start()
		{
			string filename = System.IO.Path.Combine(Application.streamingAssetsPath, "Localization/game_logo.png");
			
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (!filename.Contains("://"))
				{
					filename = "file://" + filename;
				}

				WWW www = new WWW(filename);
				yield return www;
				
				logoRender.material.mainTexture = www.texture;
			}
			else
			{
				// The 4x4 size is a placeholder; LoadImage resizes the texture to the decoded
				// image.
				Texture2D texture = new Texture2D(4, 4);
				FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read);
				byte[] imageData = new byte[fs.Length];
				fs.Read(imageData, 0, (int)fs.Length);
				fs.Close();
				texture.LoadImage(imageData);

				logoRender.material.mainTexture = texture;
			}
		}
	}
}
