/*
 * PlayerProfile is the singleton that owns GameData and moves it to and from a single binary
 * player.dat in the user's application-data folder. Load runs in the constructor. It either
 * deserializes the file through ProfileBinder, which rejects any type outside the profile's own
 * classes, or builds defaults and creates the folder. Save overwrites the whole file. PlayerData
 * holds one player's flags plus an InnerPlayerData for each mode, picked by currentMode.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TimeManagerEngine {
public class PlayerProfile
{
	private static PlayerProfile instance = new PlayerProfile();

	public GameData data;

	public static PlayerProfile Instance
  {
    get
    {
      return instance;
    }
  }
	public static PlayerProfile I
	{
		get{
			return instance;
		}
	}

	private PlayerProfile()
	{
		Load();
	}

	public void Load()
	{
  	string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/solrozo/LostArtifacts";
		if (File.Exists(appDataPath + "/player.dat"))
    {
      BinaryFormatter bf = new BinaryFormatter();
      bf.Binder = new ProfileBinder();
      using (FileStream file = File.Open(appDataPath + "/player.dat", FileMode.Open))
      {
        data = (GameData)bf.Deserialize(file);
      }
    }
    else
    {
    	// First run: volumes at 50, fullscreen on, an empty selection and an empty player table,
    	// with the folder created so Save can later create the file.
    	data = new GameData();
      data.musicVolume = 50;
      data.soundVolume = 50;
    	data.fullscreen = true;
    	data.selectedId = string.Empty;
    	data.isBannerEnabled = true;
      data.ids = new Dictionary<string, PlayerData>();
	    System.IO.Directory.CreateDirectory(appDataPath);
    }
	}

	public void Save()
	{
  	// The same path is built in Load, and the two must stay identical for a saved profile to be
  	// found again.
  	string appDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/solrozo/LostArtifacts";
  	BinaryFormatter bf = new BinaryFormatter();
    FileStream file = File.Create(appDataPath + "/player.dat");
    bf.Serialize(file, data);
    file.Close();
	}

	/// Accepts only the types a saved profile is made of.
	private sealed class ProfileBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// The named type is resolved first, then checked with IsAllowed; an unknown or refused
			// type stops deserialization with SerializationException.
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == null || !IsAllowed(type))
				throw new SerializationException("Unexpected type in profile: " + typeName);
			return type;
		}

		private static bool IsAllowed(Type type)
		{
			// Arrays are judged by their element type, so int[] passes via the primitive check;
			// the comparer case covers the string comparer serialized along with the dictionary.
			if (type.IsArray) return IsAllowed(type.GetElementType());
			if (type.IsPrimitive || type == typeof(string)) return true;
			if (type == typeof(GameData) || type == typeof(PlayerData) || type == typeof(InnerPlayerData)) return true;
			if (type == typeof(Dictionary<string, PlayerData>) || type == typeof(KeyValuePair<string, PlayerData>)) return true;
			return typeof(IEqualityComparer<string>).IsAssignableFrom(type);
		}
	}
}

[System.Serializable]
public class PlayerData
{
	public int currentMode;

  public bool tutorialEnabled;

  public int[] achievements;

  public int[] comicsShowed;

  public InnerPlayerData normalMode = new InnerPlayerData();
  public InnerPlayerData relaxedMode = new InnerPlayerData();

  public bool isGameBought = true;

  public InnerPlayerData getCurrentModeData()
  {
  	// 0 means normal mode; every other value means relaxed.
  	if (currentMode == 0)
  		return normalMode;
  	else
  		return relaxedMode;
  }
}

[System.Serializable]
public class InnerPlayerData
{
	/// <summary>
	/// Levels are 1-based, and levelStars and levelUnlock are indexed by level - 1.
	/// </summary>
	public int currentLevel;
  public int maxAvailableLevel;

  public int[] levelStars;
  public int[] levelUnlock;
}

[System.Serializable]
public class GameData
{
  public int musicVolume;
  public int soundVolume;

  public bool fullscreen;

 	public bool systemCursor;

	public string selectedId;

  public bool isBannerEnabled;

  public Dictionary<string, PlayerData> ids = new Dictionary<string, PlayerData>();
}

} // namespace TimeManagerEngine
