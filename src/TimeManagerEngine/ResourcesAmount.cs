/*
 * ResourcesAmount is a fixed array of counts indexed by ResourceType. Materials (food, wood,
 * stone, gem) and worker kinds (worker, fireman, wizard, humorist) share that one array. Most
 * methods loop over every slot using the shared field i as the counter. Methods mutate the
 * instance in place, and the two Reset methods return this so calls can chain.
 */
using System.Collections.Generic;

namespace TimeManagerEngine {
/// Represents state of resources.
public class ResourcesAmount {
  public ResourcesAmount() {
    Clear();
  }

  /// <summary>
  /// this() runs first and zeroes the new array, then every slot is copied from clone.
  /// </summary>
  public ResourcesAmount(ResourcesAmount clone) : this() {
    for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
      resources[i] = clone[i];
    }
  }

  int i;
  /// <summary>
  /// Sized by ResourceTypesTotal, so every type below that value has one slot; an out-of-range
  /// index throws from the array.
  /// </summary>
  int[] resources = new int[(int)ResourceType.ResourceTypesTotal];

  public bool haveResources {
    // Any non-zero material counts, including a negative one.
    get {return food != 0 || gem != 0 || stone != 0 || wood != 0;}
  }
  public bool haveWorkers {
    get {return worker != 0 || wizard != 0 || fireman != 0 || humorist != 0;}
  }
  public int this[int type] {
    get { return resources[type]; }
    set { resources[type] = value; }
  }
  public int this[ResourceType type] {
    get { return resources[(int)type]; }
    set { resources[(int)type] = value; }
  }

  /// Resets amount of all resources to 0.
	public void Clear()  {
		for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
			resources[i] = 0;
		}
	}

  /// Checks whether amount of each resource is large enough for consuming by the current one
  /// instance.
	public bool IsEnoughResources(ResourcesAmount resourcesToDecrease, bool ignoreWorkers = false)  {
		for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
	    // Stops at the first slot short of the request. With ignoreWorkers, shortfalls in the four
	    // worker kinds are skipped, so 2 workers against 3 requested still passes if the materials
	    // suffice.
	    if (resources[i] < resourcesToDecrease[i]) {
        if (ignoreWorkers && (i ==
            (int)ResourceType.Res_Worker || i == (int)ResourceType.Res_Fireman ||
            i == (int)ResourceType.Res_Wizard || i == (int)ResourceType.Res_Humorist)) continue;
	      return false;
      }
		}
		return true;
	}

  public bool IsEnoughWorkers(ResourcesAmount target) {
    // Compares only the four worker kinds and ignores materials.
    if (worker < target.worker || fireman < target.fireman
      || wizard < target.wizard || humorist < target.humorist) {
      return false;
    }
    return true;
  }

  public void AddResources(ResourcesAmount resourcesToAdd) {
    for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
      resources[i] += resourcesToAdd[i];
    }
  }

  /// Decrease resources, forced flag describes if decrease should be applied even if resources
  /// would be negative.
  public bool DecreaseResources(
      ResourcesAmount resourcesToDecrease, bool forced = false) {
    // The check includes worker kinds. Without forced, a shortfall changes nothing and returns
    // false. With forced, the subtraction always runs and returns true, so 3 wood minus 5 leaves
    // -2.
    bool isPossible = IsEnoughResources(resourcesToDecrease);
    if (isPossible || forced) {
      for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
        resources[i] -= resourcesToDecrease[i];
      }
      return true;
    }
    return false;
  }

  public ResourcesAmount ResetWorkers() {
    // Zeroes only the worker kinds and returns this for chaining; ResetAllButWorkers below does
    // the reverse.
    worker = 0;  wizard = 0;  fireman = 0;  humorist = 0;
    return this;
  }

  public ResourcesAmount ResetAllButWorkers() {
    for (i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
      if (i != (int)ResourceType.Res_Worker && i != (int)ResourceType.Res_Fireman
          && i != (int)ResourceType.Res_Wizard && i != (int)ResourceType.Res_Humorist) {
        resources[i] = 0;
      }
    }
    return this;
  }

  public List<ResourceType> WorkersTypes {
    get {
      // A new list on every call, in the fixed order worker, fireman, wizard, humorist, holding
      // each kind whose count is non-zero (negatives included).
      var ret = new List<ResourceType>();
      if (worker != 0) ret.Add(ResourceType.Res_Worker);
      if (fireman != 0) ret.Add(ResourceType.Res_Fireman);
      if (wizard != 0) ret.Add(ResourceType.Res_Wizard);
      if (humorist != 0) ret.Add(ResourceType.Res_Humorist);
      return ret;
    }
  }

  #region Typed accessors

  public int food {
    get { return resources[(int)ResourceType.Res_Food]; }
    set { resources[(int)ResourceType.Res_Food] = value; }
  }
  public int wood {
    get { return resources[(int)ResourceType.Res_Wood]; }
    set { resources[(int)ResourceType.Res_Wood] = value; }
  }
  public int stone {
    get { return resources[(int)ResourceType.Res_Stone]; }
    set { resources[(int)ResourceType.Res_Stone] = value; }
  }
  public int gem {
    get { return resources[(int)ResourceType.Res_Gem]; }
    set { resources[(int)ResourceType.Res_Gem] = value; }
  }
  public int worker {
    get { return resources[(int)ResourceType.Res_Worker]; }
    set { resources[(int)ResourceType.Res_Worker] = value; }
  }
  public int fireman {
    get { return resources[(int)ResourceType.Res_Fireman]; }
    set { resources[(int)ResourceType.Res_Fireman] = value; }
  }
  public int wizard {
    get { return resources[(int)ResourceType.Res_Wizard]; }
    set { resources[(int)ResourceType.Res_Wizard] = value; }
  }
  public int humorist {
    get { return resources[(int)ResourceType.Res_Humorist]; }
    set { resources[(int)ResourceType.Res_Humorist] = value; }
  }

  #endregion // Typed accessors
}

} // namespace TimeManagerEngine
