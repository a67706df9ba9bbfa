/*
 * Player is a process-wide singleton facade over PlayerProfile.I.data. Volume, fullscreen and
 * cursor settings sit at the top level of the saved data. Achievements, comics, the tutorial flag
 * and the purchase flag come from the entry keyed by selectedId. Level, star and unlock data also
 * depend on that entry's currentMode. Creating the static instance loads the profile and applies
 * fullscreen. Setters change only memory, and nothing persists until Save runs, directly or
 * through SaveLevelData or AddPlayer. Resources live only on Player, and each change raises
 * event_resourcesAmountChanged and may spawn a flying-resource effect.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace TimeManagerEngine {

public class Player {
	public const int MAX_IDS = 6;
  public const int MIN_LEVEL = 1;
	/// <summary>
	/// Length of the levelStars and levelUnlock arrays built in AddPlayer and upper clamp for both
	/// level properties; level n maps to index n - 1.
	/// </summary>
	public const int MAX_LEVEL = 49;
	public const int MAX_STARS = 3;
  public const int MAX_COMICS = 7;

  public event System.Action<ResourcesAmount> event_resourcesAmountChanged;
  public event System.Action<bool> event_tutorialSkippedChanged;
  public event System.Action<string> event_selectedIdChanged;
  public event System.Action event_sound_volume_changed;
  public event System.Action event_music_volume_changed;
  public event System.Action event_tutorial_enabled_changed;

  /// <summary>
  /// Built when the class is first touched, and the constructor's Load reads the profile from disk
  /// again and applies the saved fullscreen setting.
  /// </summary>
  private static Player instance = new Player();

  /// <summary>
  /// Not part of GameData, so Save never writes resources to the file.
  /// </summary>
  private ResourcesAmount resourcesHave = new ResourcesAmount();

  /// <summary>
  /// Stars earned in the level just played; SaveLevelData keeps it only if it beats the stored
  /// record.
  /// </summary>
  public int currStarsAmount;

  private Player()
  {
    Load();
  }

  public static Player Instance
  {
    get
    {
      return instance;
    }
  }
	public static Player I
  {
    get
    {
      return instance;
    }
  }

  string nextScene = "Game_temp";
  public string NextScene
  {
    get {return nextScene;}
    set {nextScene = value;}
  }

  /// <summary>
  /// With currentLevel 5, index 4 is compared: a stored 2 and currStarsAmount 3 writes 3, while 1
  /// leaves 2. New profiles hold -1, so even 0 stars replaces it. The file is saved in every case.
  /// </summary>
  public void SaveLevelData()
  {
  	if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().levelStars[PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel - 1] < currStarsAmount)
  	{
  		PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().levelStars[PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel - 1] = currStarsAmount;
  	}

  	Save();
  }

  public ResourcesAmount ResourcesHave
  {
    get { return resourcesHave; }
  }

  /// <summary>
  /// Mute means volume 0. Unmuting sets 100, not the earlier level, and goes through MusicVolume so
  /// the change event fires.
  /// </summary>
  public bool IsMuteMusic
  {
    get { return PlayerProfile.I.data.musicVolume == 0; }
    set { MusicVolume = value ? 0 : 100; }
  }

  public bool IsMuteSound
  {
    get { return PlayerProfile.I.data.soundVolume == 0; }
    set { SoundVolume = value ? 0 : 100; }
  }

  public int MusicVolume
  {
    get { return PlayerProfile.I.data.musicVolume; }
    set {
      // Clamped to 0..100, so 150 becomes 100; the event fires on every set, even when the value
      // is unchanged.
      PlayerProfile.I.data.musicVolume = Mathf.Clamp(value, 0, 100);
      if (event_music_volume_changed != null) {
        event_music_volume_changed();
      }
    }
  }

  public int SoundVolume
  {
    get { return PlayerProfile.I.data.soundVolume; }
    set {
      PlayerProfile.I.data.soundVolume = Mathf.Clamp(value, 0, 100);
      if (event_sound_volume_changed != null) {
        event_sound_volume_changed();
      }
    }
  }

  public int CurrentLevel
  {
  	get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel; }
    set
    {
    	// Stores and then clamps to 1..49, but MaxAvailableLevel receives the raw value and clamps
    	// it itself. Setting 60 gives current 49 and max 49. Setting 0 gives current 1 and leaves
    	// max unchanged, because max only rises.
    	PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel = value;
    	if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel < MIN_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel = MIN_LEVEL;
    	if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel > MAX_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().currentLevel = MAX_LEVEL;
    	MaxAvailableLevel = value;
    }
  }

  public int MaxAvailableLevel
  {
    get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel; }
    set
    {
      // Only raises the stored maximum, never lowers it, then clamps the result into 1..49.
      if (value > PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel = value;
	    if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel < MIN_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel = MIN_LEVEL;
	    if (PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel > MAX_LEVEL) PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().maxAvailableLevel = MAX_LEVEL;
    }
  }

  public bool Fullscreen
  {
    get { return PlayerProfile.I.data.fullscreen; }
    set
    {
			// On iPhone and Android the value is neither stored nor applied.
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
      {
        PlayerProfile.I.data.fullscreen = value;
				if (PlayerProfile.I.data.fullscreen)
				{
          // Fullscreen uses the last entry of Screen.resolutions, and windowed mode is always
          // 1024x768.
          Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, true);
				}
				else
				{
					Screen.SetResolution(1024, 768, false);
				}
      }
    }
  }

  public int CurrentMode
  {
    get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentMode; }
		// No range check: getCurrentModeData treats 0 as normal mode and any other value as
		// relaxed.
		set { PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].currentMode = value; }
  }

  public bool SystemCursor
  {
    get { return PlayerProfile.I.data.systemCursor; }
    set
    {
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
      {
        PlayerProfile.I.data.systemCursor = value;
      }
    }
  }

  /// <summary>
  /// These return the profile's own arrays, so element writes by callers change the saved data
  /// directly and persist on the next Save.
  /// </summary>
  public int[] achievements
	{
    get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].achievements; }
  }

  public int[] levelStars
  {
  	get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().levelStars; }
  }

  public int[] levelUnlock
  {
  	get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].getCurrentModeData().levelUnlock; }
  }

  public bool isGameBought
  {
  	get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought; }
  	set { PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].isGameBought = value; }
  }

  public int[] comicsShowed
  {
  	get { return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].comicsShowed; }
  }

  public ICollection<string> Ids
  {
    // A live view of the dictionary's keys; SelectedId's fallback picks the last key in this
    // order.
    get { return PlayerProfile.I.data.ids.Keys; }
  }

  public bool TutorialEnabled
  {
  	get{ return PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled; }
    set
    {
    	PlayerProfile.I.data.ids[PlayerProfile.I.data.selectedId].tutorialEnabled = value;
      if (event_tutorial_enabled_changed != null) {
        event_tutorial_enabled_changed();
      }
    }
  }

  public string SelectedId
  {
    get
    {
      // Repairs a null or unknown selection by choosing the last key when any players exist,
      // writing it back into the data. With no players the stored value is returned unchanged.
      // Other members index ids with the raw selectedId, so they need a valid selection.
      if (PlayerProfile.I.data.selectedId == null || !PlayerProfile.I.data.ids.ContainsKey(PlayerProfile.I.data.selectedId)) {
        if (PlayerProfile.I.data.ids.Count > 0) {
          PlayerProfile.I.data.selectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault();
        }
      }
      return PlayerProfile.I.data.selectedId;
    }
    set
    {
      // Not validated against ids; listeners receive the new value as given.
      PlayerProfile.I.data.selectedId = value;
      if (event_selectedIdChanged != null) {
        event_selectedIdChanged(value);
      }
    }
  }

  public void AddResources(ResourcesAmount resources, BaseMapObject obj = null) {
    // A null object becomes Vector3.zero, which the overload reads as no effect, so an object
    // standing exactly at the origin also shows none.
    AddResources(resources, obj == null ? Vector3.zero : obj.transform.position);
  }

  public void AddResources(ResourcesAmount resources, Vector3 effPos) {
    // Listeners receive the live resourcesHave instance rather than a copy made here.
    resourcesHave.AddResources(resources);
    if (event_resourcesAmountChanged != null) {
      event_resourcesAmountChanged(resourcesHave);
    }
    if (effPos != Vector3.zero) {
      var effect = EffectManager.I.CreateEffect(EffectType.kEffect_ResourceGroup);
      var effectClass = effect.gameObject.GetComponent<EffectResourcesGroup>();
      effectClass.Play(resources, effPos, EffectType.kEffect_FlyUpResurces);
    }
  }

  public bool DecreaseResources(ResourcesAmount resourcesToDecrease, BaseMapObject obj = null) {
    return DecreaseResources(resourcesToDecrease, obj == null ? Vector3.zero : obj.transform.position);
  }

  public bool DecreaseResources(ResourcesAmount resourcesToDecrease, Vector3 effPos) {
    // Passes forced as true, so the subtraction is applied even when amounts drop below zero; the
    // change event and the fall-down effect at effPos follow.
    var shouldApply = resourcesHave.DecreaseResources(resourcesToDecrease, true);
    if (!shouldApply) {
      for (int i = 0; i < (int)ResourceType.ResourceTypesTotal; i++) {
        resourcesHave[i] = Mathf.Max(0, resourcesHave[i]);
      }
    }
    if (event_resourcesAmountChanged != null) {
      event_resourcesAmountChanged(resourcesHave);
    }
    if (effPos != Vector3.zero) {
      var effect = EffectManager.I.CreateEffect(EffectType.kEffect_ResourceGroup);
      var effectClass = effect.gameObject.GetComponent<EffectResourcesGroup>();
      effectClass.Play(resourcesToDecrease, effPos, EffectType.kEffect_FallDownResource);
    }
    return shouldApply;
  }

  public void Load()
  {
  	PlayerProfile.I.Load();
  	// Goes through the Fullscreen setter, so on desktop the screen resolution is applied right
  	// after loading.
  	Fullscreen = PlayerProfile.I.data.fullscreen;
  }

  public void Save()
  {
  	PlayerProfile.I.Save();
  }

  public void AddPlayer(string name)
  {
    int i = 0;

    // A fresh profile for both modes: 49 star slots at -1, levels 1-10 unlocked (1) and the rest
    // locked (0), 23 achievement slots, MAX_COMICS comic flags at 0, tutorial on, and current and
    // max level set to 1.
    var data = new PlayerData ();

    // Normal mode
    data.normalMode.levelStars = new int[MAX_LEVEL];
    data.relaxedMode.levelStars = new int[MAX_LEVEL];
    for (i = 0; i < MAX_LEVEL; i++)
    {
      data.normalMode.levelStars[i] = -1;
      data.relaxedMode.levelStars[i] = -1;
    }

    data.normalMode.levelUnlock = new int[MAX_LEVEL];
    data.relaxedMode.levelUnlock = new int[MAX_LEVEL];
    for (i = 0; i < MAX_LEVEL; i++)
    {
      if (i < 10)
      {
        data.normalMode.levelUnlock[i] = 1;
        data.relaxedMode.levelUnlock[i] = 1;
      }
      else
      {
        data.normalMode.levelUnlock[i] = 0;
        data.relaxedMode.levelUnlock[i] = 0;
      }
    }

    // Achievements
    data.achievements = new int[23];
    for (i = 0; i < 23; i++)
    {
      data.achievements[i] = 0;
    }

    data.comicsShowed = new int[MAX_COMICS];
    for (i = 0; i < MAX_COMICS; i++)
    {
      data.comicsShowed[i] = 0;
    }

    // Overrides PlayerData's default of true for new players.
    data.isGameBought = false;

    data.tutorialEnabled = true;

    data.normalMode.currentLevel = 1;
    data.relaxedMode.currentLevel = 1;
    data.normalMode.maxAvailableLevel = 1;
    data.relaxedMode.maxAvailableLevel = 1;

    // Dictionary.Add throws on a duplicate name, so an existing profile is left untouched and
    // nothing is selected or saved.
    PlayerProfile.I.data.ids.Add(name, data);

    // Enter
    SelectedId = name;
    // Selecting first raises event_selectedIdChanged; the save then writes the new player to disk.
    Save();
  }

  public void DeletePlayer()
  {
    PlayerProfile.I.data.ids.Remove(PlayerProfile.I.data.selectedId);

    // Picks the last remaining key, or null when no players are left; this change is not saved
    // here.
    SelectedId = PlayerProfile.I.data.ids.Keys.LastOrDefault();
  }

  public void SelectPlayer(string name)
  {
    // Any string is accepted, even one that is not in ids.
    SelectedId = name;
  }
}

} // namespace TimeManagerEngine
