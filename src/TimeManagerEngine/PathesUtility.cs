/*
 * Highlights the routes that contain an obstacle among those the workers needed for an object's
 * available action would use; a null object, or one whose UI item is disabled, clears highlighting
 * by passing null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine {
public class PathesUtility : wqLocalSingletonBehaviour<PathesUtility> {
  public void HighlightPathesForObject(BaseObject obj) {
    if (obj == null || !obj.uiItem.enabled) {
      PathesHighlighter.I.HighlightPathes(null);
      return;
    }
    var action = GameLogicManager.I.GetAvailableAction(obj);
    var workers = GameLogicManager.I.GetWorkersAmountForAction(obj, action);
    var pathes = ObjectsManager.I.GetPathesToPerformAction(obj, workers.WorkersTypes, true);
    // Only the dictionary's keys are used, and each key's ContainsObstacle flag decides whether it
    // is included.
    var pathesWithObstacle = new List<PathInfo>(
        pathes.Keys.Where((a) => a.ContainsObstacle));
    PathesHighlighter.I.HighlightPathes(pathesWithObstacle);
  }
}

} // namespace TimeManagerEngine.
