/*
 * Registers window managers by name, from the serialized array in Awake and through AddManager
 * later, and looks them up statically through the singleton Instance. A manager without a name
 * takes its GameObject's name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
//Several windows managers in one translation level

public class wqMultiWindowManager : wqLocalSingletonBehaviour<wqMultiWindowManager>
{
    [SerializeField] private wqWindowManager[] managers;
    private Dictionary<string, wqWindowManager> allManagers = 
        new Dictionary<string, wqWindowManager>();

    protected override void Awake()
    {
        base.Awake();
        foreach (var manager in managers)
        {
            AddManager(manager);
        }
    }

    public void AddManager(wqWindowManager manager)
    {
        if (string.IsNullOrEmpty(manager.ManagerName))
        {
            manager.ManagerName = manager.name;
        }
        // Dictionary.Add throws on a duplicate key, so two managers with the same name cannot both
        // be registered.
        allManagers.Add(manager.ManagerName, manager);
    }

    public static wqWindowManager GetWndManager(string name)
    {
        if (Instance.allManagers.ContainsKey(name))
            return Instance.allManagers[name];
        return null;
    }
}
}
