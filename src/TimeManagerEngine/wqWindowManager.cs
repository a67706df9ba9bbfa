/*
 * Queues windows to show and hide and advances them every frame through three lists: pending
 * shows, pending hides and fully shown windows. Callers enqueue requests with ShowWnd, HideWnd,
 * HideAll or ChangeWndTo. Update then starts each window's animation once and waits for the window
 * to report that it is shown or hidden. A shown window moves into showedWndList, a hidden one is
 * deactivated, and the z layers are restacked. Serialized flags choose whether shows and hides run
 * together, shows first or hides first, and whether one or all queued windows animate at a time. A
 * shared shadow object fades in and out by coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TimeManagerEngine
{

	public class wqWindowManager : MonoBehaviour
	{
		public bool isContainersEmpty()
		{
			// True only when exactly one window is pending hide and nothing else is queued or
			// shown, meaning the last visible window is closing.
			return toShowWndList.Count == 0 && toHideWndList.Count == 0 && showedWndList.Count == 0;
		}

		public bool isNeedToHideShadow()
		{
			return toShowWndList.Count == 0 && toHideWndList.Count == 1 && showedWndList.Count == 0;
		}

		public bool isAnimatePlaying()
		{
			return toShowWndList.Count != 0 || toHideWndList.Count != 0;
		}

		static bool NullWindows(wqWindow w)
		{
			return w == null;
		}


		[SerializeField]
		string managerName;
		public string ManagerName
		{
			get { return managerName; }
			set { managerName = value; }
		}

		public GameObject shadow;

		[SerializeField]
		wqWindow[] windows;
		/// <summary>
		/// Lookup by WindowName, filled in Awake. Two windows with the same name make
		/// Dictionary.Add throw.
		/// </summary>
		Dictionary<string, wqWindow> allWindows = new Dictionary<string, wqWindow>();

		/// <summary>
		/// z of the bottom-most shown window. Each further window steps by offWindowLayer, so with
		/// the defaults the layers are 900, 890, 880 and so on.
		/// </summary>
		[SerializeField]
	    float windowLayer = 900;

		[SerializeField]
		float offWindowLayer = -10;

		/// <summary>
		/// z given to the next window passed to ShowWnd. It moves by offWindowLayer for each queued
		/// show and moves back for each finished hide.
		/// </summary>
		float currWindowLayer;

		List<wqWindow> toShowWndList = new List<wqWindow>();
		List<wqWindow> toHideWndList = new List<wqWindow>();
		List<wqWindow> showedWndList = new List<wqWindow>();

		[SerializeField]
		bool isShowThenHide;

		[SerializeField]
		bool isShowHideTogether;

		[SerializeField]
		bool isGroupAnimation;

		[SerializeField]
		bool isNeedReverseAnims;

		wqWindow currentWindow;
		public wqWindow CurrentWindow
		{
			get { return currentWindow; }
		}

		/// <summary>
		/// Each window's position in the serialized array. ChangeWndTo compares these positions to
		/// choose forward or reverse animations.
		/// </summary>
		Dictionary<wqWindow, int> allWindowsIndex = new Dictionary<wqWindow, int>();

		float maxShadowAlpha = 0.4f;
		float minShadowAlpha;
		Color currShadowColor = Color.black;
		tk2dBaseSprite shadowSprite;
		float shadowEffectSpeed = 2f;
		/// <summary>
		/// Set while ShadowHiding runs. It blocks a second fade-out and lets ShowWnd restart the
		/// fade-in while the shadow is still active but fading.
		/// </summary>
		bool isHidinfStarted = false;

		void Awake()
		{
			currWindowLayer = windowLayer;
			for(int i = 0; i < windows.Length; i++)
			{
				// A window with no name falls back to its GameObject name.
				if(string.IsNullOrEmpty(windows[i].WindowName))
				{
					windows[i].WindowName = windows[i].name;
				}
				allWindows.Add(windows[i].WindowName, windows[i]);
				allWindowsIndex.Add(windows[i], i);
			}
		}

		void UpdateShowHideTogether()
		{
			int tempCount = 1;
			if(toShowWndList.Count > 0)
			{
				tempCount = 1;
				// Without group animation only the head of each queue is handled per frame, so
				// windows animate one after another. With it, every queued window advances
				// together.
				if(isGroupAnimation)
				{
					tempCount = toShowWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toShowWndList[i].IsShowed)
					{
						showedWndList.Add(toShowWndList[i]);
						// Entries are nulled instead of removed so the loop indices stay valid.
						// RemoveAll(NullWindows) compacts the list afterwards.
						toShowWndList[i] = null;
						RecalculateLayers();
					}
					else if(!toShowWndList[i].IsAnimatePlaying)
					{
						toShowWndList[i].gameObject.SetActive(true);
						toShowWndList[i].Show();
						currentWindow = toShowWndList[i];
					}
				}
				toShowWndList.RemoveAll(NullWindows);
			}
			if(toHideWndList.Count > 0)
			{
				tempCount = 1;
				if(isGroupAnimation)
				{
					tempCount = toHideWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toHideWndList[i].IsHidden)
					{
						toHideWndList[i].gameObject.SetActive(false);
						toHideWndList[i] = null;
						// Returns the layer slot that ShowWnd reserved. With the defaults, two
						// queued shows move currWindowLayer from 900 to 880, and one finished hide
						// brings it back to 890.
						currWindowLayer -= offWindowLayer;
						RecalculateLayers();
					}
					else if(!toHideWndList[i].IsAnimatePlaying)
					{
						toHideWndList[i].Hide();
					}
				}
				toHideWndList.RemoveAll(NullWindows);
			}
			if(shadow != null && isNeedToHideShadow())
			{
				// Unlike the sequential modes, this mode deactivates the shadow before the fade
				// coroutine starts.
				shadow.SetActive(false);
				StartCoroutine("ShadowHiding");
			}
		}

		void UpdateShowThenHide()
		{
			int tempCount = 1;
			if(toShowWndList.Count > 0)
			{
				tempCount = 1;
				if(isGroupAnimation)
				{
					tempCount = toShowWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toShowWndList[i].IsShowed)
					{
						showedWndList.Add(toShowWndList[i]);
						toShowWndList[i] = null;
						RecalculateLayers();
					}
					else if(!toShowWndList[i].IsAnimatePlaying)
					{
						toShowWndList[i].gameObject.SetActive(true);
						toShowWndList[i].Show();
						currentWindow = toShowWndList[i];
					}
				}
				toShowWndList.RemoveAll(NullWindows);
			}
			else if(toHideWndList.Count > 0)
			{
				tempCount = 1;
				if(isGroupAnimation)
				{
					tempCount = toHideWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toHideWndList[i].IsHidden)
					{
						toHideWndList[i].gameObject.SetActive(false);
						toHideWndList[i] = null;
						currWindowLayer -= offWindowLayer;
						RecalculateLayers();
					}
					else if(!toHideWndList[i].IsAnimatePlaying)
					{
						toHideWndList[i].Hide();
					}
				}
				toHideWndList.RemoveAll(NullWindows);
			}
			if(shadow != null && isNeedToHideShadow())
			{
				StartCoroutine("ShadowHiding");
			}
		}

		void UpdateHideThenShow()
		{
			int tempCount = 1;
			// The opposite order to UpdateShowThenHide: shows wait until every queued hide has
			// finished.
			if(toHideWndList.Count > 0)
			{
				tempCount = 1;
				if(isGroupAnimation)
				{
					tempCount = toHideWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toHideWndList[i].IsHidden)
					{
						toHideWndList[i].gameObject.SetActive(false);
						toHideWndList[i] = null;
						currWindowLayer -= offWindowLayer;
						RecalculateLayers();
					}
					else if(!toHideWndList[i].IsAnimatePlaying)
					{
						toHideWndList[i].Hide();
					}
				}
				toHideWndList.RemoveAll(NullWindows);
			}
			else if(toShowWndList.Count > 0)
			{
				tempCount = 1;
				if(isGroupAnimation)
				{
					tempCount = toShowWndList.Count;
				}
				for(int i = 0; i < tempCount; i++)
				{
					if(toShowWndList[i].IsShowed)
					{
						showedWndList.Add(toShowWndList[i]);
						toShowWndList[i] = null;
						RecalculateLayers();
					}
					else if(!toShowWndList[i].IsAnimatePlaying)
					{
						toShowWndList[i].gameObject.SetActive(true);
						toShowWndList[i].Show();
						currentWindow = toShowWndList[i];
					}
				}
				toShowWndList.RemoveAll(NullWindows);
			}
			if(shadow != null && isNeedToHideShadow())
			{
				StartCoroutine("ShadowHiding");
			}
		}

		void Update()
		{
			// Together mode overrides isShowThenHide.
			if(isShowHideTogether)
			{
				UpdateShowHideTogether();
				return;
			}
			if(isShowThenHide)
			{
				UpdateShowThenHide();
			}
			else
			{
				UpdateHideThenShow();
			}
		}

		void RecalculateLayers()
		{
			// Restacks starting at windowLayer in showedWndList order, so the earliest shown
			// window sits at windowLayer and each later one steps by offWindowLayer.
			float tempLayer = windowLayer;
			for(int i = 0; i < showedWndList.Count; i++)
			{
				showedWndList[i].SetLayer(tempLayer);
				tempLayer += offWindowLayer;
			}
		}

		public void ShowWnd(wqWindow wnd, bool isAnimated = true, bool isReverse = false, bool showShadow = true)
		{
			// Cleared on each request. Update sets it again once this window's show starts.
			currentWindow = null;
			// The layer is set before the duplicate checks, so even an ignored request moves the
			// window to currWindowLayer.
			wnd.SetLayer(currWindowLayer);
			if(toShowWndList.Contains(wnd))
			{
				return;
			}
			// A window that is already shown is ignored unless it is also queued for hide.
			if(showedWndList.Contains(wnd) && !toHideWndList.Contains(wnd))
			{
				return;
			}

			if(wnd.IsAnimatePlaying && isShowHideTogether)
			{
				return;
			}

			wnd.IsAnimated = isAnimated;
			// Reverse animations apply only when the manager enables them.
			wnd.IsReverse = isReverse && isNeedReverseAnims;
			toShowWndList.Add(wnd);
			currWindowLayer += offWindowLayer;
			// The fade-in restarts if the shadow is inactive or still fading out. Coroutines are
			// started by name so that StopCoroutine with the same name can cancel them.
			if(showShadow && shadow != null && (!shadow.activeSelf || isHidinfStarted))
			{
				StartCoroutine("ShadowShowing");
				shadow.transform.position = new Vector3(0, 0, windowLayer + 1);
			}
			else if(!showShadow && shadow != null)
			{
				StartCoroutine("ShadowHiding");
			}
		}

		public void ShowWnd(string wndName, bool isAnimated = true, bool isReverse = false, bool showShadow = true)
		{
			if(allWindows.ContainsKey(wndName))
			{
				ShowWnd(allWindows[wndName], isAnimated, isReverse, showShadow);
			}
			else
			{
				Debug.Log("Cant find window with name " + wndName);
			}
		}

		public void HideWnd(wqWindow wnd, bool isAnimated = true, bool isReverse = false)
		{
			currentWindow = null;
			if(toHideWndList.Contains(wnd))
			{
				return;
			}
			// A window queued to show but not yet shown moves straight to the hide queue, and its
			// animation flags are not updated. A window that is neither queued nor shown is
			// ignored.
			if(!showedWndList.Contains(wnd))
			{
				if(toShowWndList.Contains(wnd))
				{
					toShowWndList.Remove(wnd);
					toHideWndList.Add(wnd);
				}
				return;
			}
			if (wnd.IsAnimatePlaying)
			{
				return;
			}

			wnd.IsAnimated = isAnimated;
			wnd.IsReverse = isReverse && isNeedReverseAnims;
			showedWndList.Remove(wnd);
			toHideWndList.Add(wnd);
		}

		public void HideWnd(string wndName, bool isAnimated = true, bool isReverse = false)
		{
			if(allWindows.ContainsKey(wndName))
			{
				HideWnd(allWindows[wndName], isAnimated, isReverse);
			}
		}

		public void HideAll(bool isAnimated = true)
		{
			// Pending shows are hidden too. Only IsAnimated is overwritten, so each window keeps
			// its previous IsReverse.
			showedWndList.AddRange(toShowWndList);
			toShowWndList.Clear();
			foreach(var wnd in showedWndList)
			{
				wnd.IsAnimated = isAnimated;
				toHideWndList.Add(wnd);
			}
			showedWndList.Clear();
		}

		public void ChangeWndTo(wqWindow wnd, bool isAnimatedHide = true, bool isAnimatedShow = true, bool showShadow = true)
		{
			int currShowedWnd = -1;
			int newWndIndex = -1;
			if(showedWndList.Count > 0)
			{
				// Array index of the topmost shown window, or -1 when none is shown.
				currShowedWnd = allWindowsIndex[showedWndList[showedWndList.Count - 1]];
			}

			newWndIndex = allWindowsIndex[wnd];
			// Array indices start at 0, so with nothing shown every target goes forward, and the
			// backward branch always has a window to hide. For example, with index 2 shown, target
			// 4 hides 2 and shows 4 with forward clips, while target 1 hides 2 and shows 1 with
			// reverse clips.
			if(newWndIndex > currShowedWnd)
			{
				//go forvard
				if(currShowedWnd != -1)
				{
					HideWnd(showedWndList[showedWndList.Count - 1], isAnimatedHide, false);
				}
				ShowWnd(wnd, isAnimatedShow, false, showShadow);
			}
			else
			{
				//go backward
				HideWnd(showedWndList[showedWndList.Count - 1], isAnimatedHide, true);
				ShowWnd(wnd, isAnimatedShow, true, showShadow);
			}
		}

		public void ChangeWndTo(string wndName, bool isAnimatedHide = true, bool isAnimatedShow = true, bool showShadow = true)
		{
			if(allWindows.ContainsKey(wndName))
			{
				ChangeWndTo(allWindows[wndName], isAnimatedHide, isAnimatedShow, showShadow);
			}
		}

		IEnumerator ShadowShowing()
		{
			// Activates the shadow and cancels any fade-out, then raises alpha by
			// shadowEffectSpeed per second. Going from 0 to 0.4 at 2 per second takes about 0.2 s.
			shadow.SetActive(true);
			StopCoroutine("ShadowHiding");
			isHidinfStarted = false;
			shadowSprite = shadow.GetComponent<tk2dBaseSprite>();
			currShadowColor = shadowSprite.color;
			// Mathf.Min makes alpha land exactly on maxShadowAlpha, which is what lets the exact
			// equality test end the loop.
			while(!object.Equals(currShadowColor.a, maxShadowAlpha))
			{
				currShadowColor.a = Mathf.Min(currShadowColor.a + shadowEffectSpeed * Time.deltaTime, maxShadowAlpha);
				shadowSprite.color = currShadowColor;
				yield return 0;
			}
		}

		IEnumerator ShadowHiding()
		{
			// Only one fade-out runs at a time.
			if(isHidinfStarted)
			{
				yield break;
			}
			isHidinfStarted = true;
			StopCoroutine("ShadowShowing");
			shadowSprite = shadow.GetComponent<tk2dBaseSprite>();
			currShadowColor = shadowSprite.color;
			while(!object.Equals(currShadowColor.a, minShadowAlpha))
			{
				// Mathf.Max lands exactly on minShadowAlpha, which is 0 unless it is set
				// elsewhere, and this ends the loop. Only after that is the shadow deactivated and
				// the flag cleared.
				currShadowColor.a = Mathf.Max(currShadowColor.a - shadowEffectSpeed * Time.deltaTime, minShadowAlpha);
				shadowSprite.color = currShadowColor;
				yield return 0;
			}
			shadow.SetActive(false);
			isHidinfStarted = false;
		}

	}
}
