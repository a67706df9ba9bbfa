/*
 * Creates the background render texture once, at the tk2d camera's target resolution with a 16-bit
 * depth buffer, and shows it through the background material.
 */
using UnityEngine;

namespace TimeManagerEngine
{	
	public class BackgroundRenderTexture 
		: wqGlobalSingletonBehaviour<BackgroundRenderTexture>
	{
		public Material backMaterial;

		[HideInInspector]
        public RenderTexture backRTexture = null;

		void Start()
		{
			if (backRTexture == null)
			{
				int backRTextureWidth = (int)tk2dCamera.Instance.TargetResolution.x;
				int backRTextureHeight = (int)tk2dCamera.Instance.TargetResolution.y;
                backRTexture = new RenderTexture(backRTextureWidth, backRTextureHeight, 16);
                backRTexture.Create();
				backMaterial.mainTexture = backRTexture;
			}
		}
	}
}
