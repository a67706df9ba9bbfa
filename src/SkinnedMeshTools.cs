/*
 * Copies every skinned mesh renderer under a source object onto new objects under another
 * hierarchy, rebinding each bone by name to the transform of the same name there. The two-argument
 * overload also deactivates the source afterwards.
 */
using UnityEngine;
using System.Collections.Generic;


public static class SkinnedMeshTools
{
  public static List<GameObject> AddSkinnedMeshTo(GameObject obj, Transform root)
  {
    return AddSkinnedMeshTo(obj, root, true);
  }

  /// <summary>
  /// Returns one new object per SkinnedMeshRenderer found, in GetComponentsInChildren order; a
  /// source with none yields an empty list.
  /// </summary>
  public static List<GameObject> AddSkinnedMeshTo(GameObject obj, Transform root, bool hideFromObj)
  {
    List<GameObject> list = new List<GameObject>();

    //Pull the meshrenderer data from the 3DStudio object
    SkinnedMeshRenderer[] ThisRendList = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
    foreach (SkinnedMeshRenderer ThisRenderer in ThisRendList)
    {
      //process each in order to build each object.
      list.Add(ProcessBonedObject(ThisRenderer, root));
    }

    if (hideFromObj)
    {
      // Now hide the source objects, since we'll have gotten a copy of them all.
      obj.SetActiveRecursively(false);
    }

    return list;
  }

  static GameObject ProcessBonedObject(SkinnedMeshRenderer ThisRenderer, Transform root)
  {
    //Take all of the info and continue making the primary load schtuff
    GameObject newObj = new GameObject(ThisRenderer.gameObject.name);
    newObj.transform.parent = root;

    SkinnedMeshRenderer r = newObj.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
    Transform[] ThisBoneList = new Transform[ThisRenderer.bones.Length];
    for (int i = 0; i < ThisRenderer.bones.Length; i++)
    {
      // A depth-first search from root returns the first transform whose name matches. Duplicate
      // names therefore bind to the earliest match, and a name that is not found leaves a null
      // bone.
      ThisBoneList[i] = FindChildByName(ThisRenderer.bones[i].name, root);
    }
    r.bones = ThisBoneList;
    r.sharedMesh = ThisRenderer.sharedMesh;
    r.materials = ThisRenderer.materials;

    return newObj;
  }

  static Transform FindChildByName(string ThisName, Transform ThisGObj)
  {
    if (ThisGObj.name == ThisName)
      return ThisGObj.transform;

    foreach (Transform child in ThisGObj)
    {
      Transform ReturnObj = FindChildByName(ThisName, child);
      if (ReturnObj != null)
        return ReturnObj;
    }

    return null;
  }
}
