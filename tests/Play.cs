// Starts the game as a fresh process would, with its profile in a temporary folder
// (XDG_CONFIG_HOME), opens the host's session and carries out the player's commands.
using System;
using System.IO;
using System.Reflection;
using Host;
using Newtonsoft.Json.Linq;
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

		/// <summary>A new player named so, in normal or relaxed mode, as a first run makes it.</summary>
		public void NewPlayer(string name = "Ann", bool relaxed = false)
		{
			Do("type MainMenu/Windows/NewPlayerPanel/NameInput " + name, "click MainMenu/Windows/NewPlayerPanel/OK",
				relaxed ? "click MainMenu/Windows/ModePanel/Relaxed" : "", "click MainMenu/Windows/ModePanel/OK", "click MainMenu/Windows/SettingsPanel/OK");
		}

		/// <summary>
		/// A new player who has seen the intro comic, with the levels up to this one open, in this
		/// level from the map: with its clock running, or at its start panel. A seed set before the
		/// level loads decides its random rolls (a chest outside level 12). An edit changes the level's
		/// file for this load only.
		/// </summary>
		public static Play Level(int level, bool relaxed = false, int seed = 0, bool tutorial = true, bool start = true, Action<JObject> edit = null)
		{
			Play p = new Play();
			p.NewPlayer("Ann", relaxed);
			Player.I.TutorialEnabled = tutorial;
			Player.I.comicsShowed[0] = 1;
			Player.I.MaxAvailableLevel = level;
			p.Do("click MainMenu/BottomPanel/Play", "wait 5", level >= 14 ? "click MetaMap/Windows/DemoPanel/OK" : "");
			if (seed != 0)
				UnityEngine.Random.InitState(seed);
			string file = Path.Combine(Application.streamingAssetsPath, "Levels/level_" + level.ToString("D2") + ".txt"), text = null;
			if (edit != null)
			{
				text = File.ReadAllText(file);
				JObject json = JObject.Parse(text);
				edit(json);
				File.WriteAllText(file, json.ToString());
			}
			try { p.Do("click MetaMap/BottomPanel/Play", "wait 8"); }
			finally
			{
				if (text != null)
					File.WriteAllText(file, text);
			}
			if (start)
				p.Do("click GUI/Windows/StartPanel/OK", "wait 2", "click GUI/Windows/StartMessage/OK");
			return p;
		}

		/// <summary>The screen shows each of the lines, or none of them.</summary>
		public void Has(params string[] lines)
		{
			string look = Look();
			foreach (string line in lines)
				Assert.Contains(line, look);
		}
		public void HasNot(params string[] lines)
		{
			string look = Look();
			foreach (string line in lines)
				Assert.DoesNotContain(line, look);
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
