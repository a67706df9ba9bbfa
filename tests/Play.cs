// Starts the game as a fresh process would, with its profile in a temporary folder
// (XDG_CONFIG_HOME), opens the host's session and carries out the player's commands.
using System;
using System.IO;
using System.Reflection;
using Host;
using TimeManagerEngine;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public sealed class Play : IDisposable
	{
		public readonly string ConfigDir;
		public Session Session;

		public Play(string configDir = null)
		{
			ConfigDir = configDir ?? Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(ConfigDir);
			Start();
		}

		/// <summary>A new start of the program: the profile is read again, the static state is as new, MainMenu opens.</summary>
		public void Start()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigDir);
			foreach (Type type in new[] { typeof(PlayerProfile), typeof(Player) })
				type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, Activator.CreateInstance(type, true));
			foreach (FieldInfo f in typeof(GUIPanelsParams).GetFields(BindingFlags.Static | BindingFlags.Public))
				if (!f.IsLiteral)
					f.SetValue(null, null);
			Session = new Session();
		}

		/// <summary>Carries out the commands; returns what they printed.</summary>
		public string Do(params string[] commands)
		{
			string output = "";
			foreach (string command in commands)
				output += Session.Command(command);
			return output;
		}

		public string Look() { return Do("look"); }

		/// <summary>A new player named so, in normal mode, as a first run makes it.</summary>
		public void NewPlayer(string name = "Ann")
		{
			Do("type MainMenu/Windows/NewPlayerPanel/NameInput " + name, "click MainMenu/Windows/NewPlayerPanel/OK",
				"click MainMenu/Windows/ModePanel/OK", "click MainMenu/Windows/SettingsPanel/OK");
		}

		/// <summary>The profile as saved in player.dat, read by the game's own loader.</summary>
		public GameData Saved()
		{
			PlayerProfile profile = (PlayerProfile)Activator.CreateInstance(typeof(PlayerProfile), true);
			return profile.data;
		}

		public void Dispose()
		{
			Assert.Equal(0, Engine.ErrorCount);
			try { Directory.Delete(ConfigDir, true); } catch (IOException) { }
		}
	}
}
