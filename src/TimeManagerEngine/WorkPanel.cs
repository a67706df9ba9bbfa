/*
 * Shows a time span as minutes and seconds, rounded up, so 61.2 seconds becomes 62 and reads
 * 01:02.
 */
using UnityEngine;
using System;

namespace TimeManagerEngine
{
    public class WorkPanel : MonoBehaviour
    {
        [SerializeField] 
        tk2dTextMesh timerLabel;

        public void UpdateTimer(TimeSpan t)
        {
			t = TimeSpan.FromSeconds(Math.Ceiling(t.TotalSeconds));
			timerLabel.text = string.Format("{0:D2}:{1:D2}", t.Minutes, t.Seconds);
		}
    }
}
