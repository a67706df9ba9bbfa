/*
 * Demo notice window whose Yes button closes it on the meta map.
 */
using UnityEngine;

namespace TimeManagerEngine
{
    public class DemoPanel : wqWindowCustomClip
    {
        public void OnButtonClick_Yes()
        {
            MetaMapManager.Instance.windowManager.HideWnd(this);
        }
    }
}
