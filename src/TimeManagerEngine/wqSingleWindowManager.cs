/*
 * Holds one window manager for static lookup. Because of ExecuteInEditMode, Awake also runs in the
 * editor, and it adds a wqWindowManager to this GameObject when none is assigned, naming it after
 * the GameObject.
 */
using UnityEngine;

namespace TimeManagerEngine
{
[ExecuteInEditMode]
public class wqSingleWindowManager : wqLocalSingletonBehaviour<wqSingleWindowManager>
{
    public wqWindowManager wndManager;

    protected override void Awake()
    {
        base.Awake();
        if (wndManager == null)
        {
            wndManager = gameObject.AddComponent<wqWindowManager>();
            wndManager.ManagerName = wndManager.name;
        }
    }

    public static wqWindowManager GetWndManager()
    {
        return Instance.wndManager;
    }
}
}
