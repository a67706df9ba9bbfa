/*
 * Zoom control of the 2D Toolkit camera. FullZoomOut gives the return to the full view the given
 * time, then calls onDone. Drawing the zoom is the renderer's part; here the time only passes.
 */
using System;
using System.Collections;
using UnityEngine;

namespace braneLio
{
	public class PinchToZoomCamera2DTK : MonoBehaviour
	{
		public void FullZoomOut(float duration, Action onDone)
		{
			StartCoroutine(ZoomOut(duration, onDone));
		}

		IEnumerator ZoomOut(float duration, Action onDone)
		{
			yield return new WaitForSeconds(duration);
			onDone();
		}
	}
}
