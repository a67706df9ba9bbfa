/*
 * A wqWindow that animates its show and hide by running a wqCustomClip in a coroutine. Each frame
 * it adds the clip's sampled offsets to the window's default position, scale and rotation and
 * drives the tk2d opacity adapter from the clip's alpha. Show and Hide choose one of four clips
 * from the IsAlternateAnims and IsReverse flags. Only if IsAnimated is set and that clip exists do
 * they cancel any running coroutine and start the new one, which calls the base start and finish
 * hooks around its loop.
 */
using UnityEngine;
using System.Collections;

namespace TimeManagerEngine
{

	public class wqWindowCustomClip : wqWindow
	{
		[SerializeField]
		wqCustomClip animShowClip;
		[SerializeField]
		wqCustomClip animHideClip;

		[SerializeField]
		wqCustomClip animShowReverseClip;
		[SerializeField]
		wqCustomClip animHideReverseClip;

		[SerializeField]
		wqCustomClip altAnimShowClip;

		[SerializeField]
		wqCustomClip altAnimHideClip;

		[SerializeField]
		wqCustomClip altAnimShowReverseClip;
		[SerializeField]
		wqCustomClip altAnimHideReverseClip;

		/// <summary>
		/// Optional. When it is absent, the clip's alpha curve has no effect.
		/// </summary>
		tk2dOpacityAdapter opacityAdapter;
		protected override void Awake()
		{
			base.Awake();

			opacityAdapter = GetComponent<tk2dOpacityAdapter>();
		}

		/// <summary>
		/// Changes only the world-space z. The window manager calls this to stack windows by depth.
		/// </summary>
		public override void SetLayer(float layer)
		{
			Vector3 tempPos = transform.position;
			tempPos.z = layer;
			transform.position = tempPos;
		}

		public override void Show()
		{
			base.Show();
			wqCustomClip tempClip = null;
			if(IsAlternateAnims)
			{
				tempClip = altAnimShowClip;
			}
			else
			{
				tempClip = animShowClip;
			}
			// Reverse takes precedence. With both flags set, the alternate reverse clip replaces
			// the alternate clip chosen above.
			if(IsReverse && IsAlternateAnims)
			{
				tempClip = altAnimShowReverseClip;
			}
			else if(IsReverse)
			{
				tempClip = animShowReverseClip;
			}
			// If the window is not animated or the clip is missing, no coroutine starts, so
			// OnStartShow and OnFinishShow are not called from here.
			if(IsAnimated && tempClip != null)
			{
				// Stops a hide that is still running so that two coroutines never write the
				// transform in the same frame.
				StopAllCoroutines();
				StartCoroutine(ShowWindow(tempClip));
			}
		}

		public override void Hide()
		{
			base.Hide();
			wqCustomClip tempClip = null;
			if(IsAlternateAnims)
			{
				tempClip = altAnimHideClip;
			}
			else
			{
				tempClip = animHideClip;
			}
			if(IsReverse && IsAlternateAnims)
			{
				tempClip = altAnimHideReverseClip;
			}
			else if(IsReverse)
			{
				tempClip = animHideReverseClip;
			}
			if(IsAnimated && tempClip != null)
			{
				StopAllCoroutines();
				StartCoroutine(HideWindow(tempClip));
			}
		}

		IEnumerator ShowWindow(wqCustomClip animClip)
		{
			OnStartShow();
			Vector3 pos = defaultPos;
			Vector3 scale = defaultScale;
			Vector3 rotation = defaultRotation;
			float animTime = 0;
			while(!animClip.IsAnimFinished(animTime))
			{
				// Time advances before sampling, so the first frame already shows the clip at
				// deltaTime. The loop exits on the first frame whose time reaches or passes the
				// clip end.
				animTime += Time.deltaTime;
				pos = defaultPos + animClip.GetPosition(animTime);
				scale = defaultScale + animClip.GetScale(animTime);
				rotation = defaultRotation + animClip.GetEulerAngles(animTime);
				transform.localPosition = pos;
				transform.localScale = scale;
				transform.localEulerAngles = rotation;
				if(opacityAdapter != null)
				{
					opacityAdapter.opacity = new Color(0,0,0, animClip.GetAlphaValue(animTime));
				}
				// Waits one frame.
				yield return 0;
			}
			OnFinishShow();
		}

		IEnumerator HideWindow(wqCustomClip animClip)
		{
			OnStartHide();
			Vector3 pos = defaultPos;
			Vector3 scale = defaultScale;
			Vector3 rotation = defaultRotation;
			float animTime = 0;
			while(!animClip.IsAnimFinished(animTime))
			{
				animTime += Time.deltaTime;
				pos = defaultPos + animClip.GetPosition(animTime);
				scale = defaultScale + animClip.GetScale(animTime);
				rotation = defaultRotation + animClip.GetEulerAngles(animTime);
				transform.localPosition = pos;
				transform.localScale = scale;
				transform.localEulerAngles = rotation;
				if(opacityAdapter != null)
				{
					opacityAdapter.opacity = new Color(0,0,0, animClip.GetAlphaValue(animTime));
				}
				yield return 0;
			}
			OnFinishHide();
		}
	}
}
