// The start: does Unity's part for the game. Boots (profiles, the score-server stand-in, the first scene,
// the phone's focus event), runs frames and turns the player's typed commands into touches, keys, tilt and
// UI events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

namespace Host
{
	public class GameHost : IDisposable
	{
		/// <summary>
		/// The local score server is owned by the host: the constructor creates it and only Dispose
		/// closes it.
		/// </summary>
		public readonly ScoreServer server;
		public bool quit;

		/// <summary>
		/// The order matters. Engine.Reset clears earlier state before the data path and offline
		/// flag are set. The data directory exists before ScoreServer is handed it. The config URLs
		/// and account-name hook are set before any scene script can read them. The scene builder
		/// is registered before LoadScene asks for MainMenu. Profiles load before the menu, and one
		/// frame runs at the end.
		/// </summary>
		public GameHost(string dataDir, bool offline, int width = 640, int height = 960)
		{
			Engine.Reset();
			Engine.DataPath = dataDir;
			Engine.Offline = offline;
			Screen.width = width; Screen.height = height;
			Directory.CreateDirectory(dataDir);
			server = new ScoreServer(dataDir, Config.fbAppId);
			server.facebookName = FacebookAndroid.NameOf;
			Config.fbScriptsServerUrl = server.Url;
			Config.fbNonSecureScriptsServerUrl = server.Url;
			FacebookAndroid.accountName = ProfileManager.GetCurrentProfileName;
			Engine.SceneBuilder = Scenes.Build;

			ProfileManager.LoadProfiles();
			Engine.LoadScene("MainMenu");
			Engine.Broadcast("OnApplicationFocus", true);
			Frames(1);
		}

		public void Frames(int n)
		{
			// The loop stops early once quit is set, either by a command or by a quit the engine
			// requested during the previous frame. Quit's own guard keeps shutdown from running
			// twice.
			for (int i = 0; i < n && !quit; i++)
			{
				Engine.Frame();
				if (Engine.quitRequested) Quit();
			}
		}

		/// <summary>A touch at pixel x,y (from the bottom-left, as Unity counts): down this frame, up the next.</summary>
		public void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.touchDown = true;
			Frames(1);
			Input.touchUp = true;
			Frames(1);
		}

		/// <summary>NAME, or NAME#K for the K-th active object of that name (from 1, in the order `show` lists objects).</summary>
		public void Press(string name)
		{
			GameObject go = Named(name);
			if (!go) { Console.WriteLine("no active object named " + name); return; }
			Press(go);
		}

		public void Press(GameObject go)
		{
			// Buttons with a collider go through the real input path: the collider's centre is
			// projected to screen pixels and tapped, which takes two frames. Anything else gets
			// the two click messages directly, and DontRequireReceiver lets objects without those
			// handlers ignore them; one frame then runs.
			if (go.GetComponent<exGUIButton>() && go.collider)
			{
				Vector3 p = Camera.main.WorldToScreenPoint(go.collider.bounds.center);
				Tap(p.x, p.y);
				return;
			}
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			go.SendMessage("ClickAnimationFinished", SendMessageOptions.DontRequireReceiver);
			Frames(1);
		}

		static GameObject Named(string name)
		{
			// Only a suffix after the last '#' that parses as an integer selects the K-th match;
			// otherwise the whole string, '#' included, goes to GameObject.Find. For
			// "ItemButton#2" the first active match lowers k to 1, and the second lowers it to 0
			// and is returned. A K of 0 or less never reaches 0, so null comes back.
			int hash = name.LastIndexOf('#');
			if (hash < 0 || !int.TryParse(name.Substring(hash + 1), out int k)) return GameObject.Find(name);
			string baseName = name.Substring(0, hash);
			foreach (GameObject g in Engine.Live())
				if (g.name == baseName && g.activeInHierarchy && --k == 0) return g;
			return null;
		}

		public void Hold(string key, int frames)
		{
			// Keys are stored lowercased. The key stays held for the given number of frames and is
			// then released; only the held entry is removed here, not the pressed one.
			key = key.ToLowerInvariant();
			Input.held.Add(key);
			Input.pressed.Add(key);
			Frames(frames);
			Input.held.Remove(key);
		}

		/// <summary>
		/// The tilt stays in effect for later frames until the next tilt command replaces it; z is
		/// always 0.
		/// </summary>
		public void Tilt(float x, float y) { Input.acceleration = new Vector3(x, y, 0); }

		public void Slide(string name, float value)
		{
			GameObject go = GameObject.Find(name);
			UISlider slider = go ? go.GetComponent<UISlider>() : null;
			if (!slider) { Console.WriteLine("no slider named " + name); return; }
			// The value is set directly, bypassing input, and then a frame runs.
			slider.sliderValue = value;
			Frames(1);
		}

		public void Select(string name, string item)
		{
			GameObject go = GameObject.Find(name);
			UIPopupList list = go ? go.GetComponent<UIPopupList>() : null;
			if (!list) { Console.WriteLine("no list named " + name); return; }
			list.selection = item;
			Frames(1);
		}

		/// <summary>The new-player dialog: adds the profile and selects it.</summary>
		public void Player(string name)
		{
			ProfileManager.SetCurrentProfile(ProfileManager.AddProfile(name));
		}

		public void Scene(string name)
		{
			Application.LoadLevel(name);
			Frames(2);
		}

		public string Show()
		{
			// The first pass lists the text of each enabled sprite font and label on an active
			// object, in Engine.Live order.
			var sb = new StringBuilder();
			foreach (GameObject g in Engine.Live())
			{
				if (!g.activeInHierarchy) continue;
				exSpriteFont f = g.GetComponent<exSpriteFont>();
				if (f && f.enabled) sb.AppendLine(g.name + ": " + f.text);
				UILabel l = g.GetComponent<UILabel>();
				if (l && l.enabled) sb.AppendLine(g.name + ": " + l.text);
			}
			// Buttons are numbered per name in the same order Named counts, so each printed name
			// can be passed back to press. A suffix is added when the button is a later duplicate
			// or when a second active object of that name exists. Two active ItemButton objects
			// print as ItemButton#1 and ItemButton#2, while a single one prints plain.
			var seen = new Dictionary<string, int>();
			foreach (GameObject g in Engine.Live())
			{
				if (!g.activeInHierarchy) continue;
				seen[g.name] = seen.TryGetValue(g.name, out int k) ? k + 1 : 1;
				if (IsButton(g))
					sb.AppendLine("button " + g.name + (seen[g.name] > 1 || Named(g.name + "#2") ? "#" + seen[g.name] : ""));
			}
			// Round state is reported only while a GameplayManager exists. Positions are screen
			// pixels, and tagged objects outside 0..Screen.width by 0..Screen.height are left out.
			// Invariant culture keeps '.' as the decimal mark.
			if (GameplayManager.instance)
			{
				Jumper j = GameplayManager.instance.jumper;
				Vector3 p = Camera.main.WorldToScreenPoint(j.transform.position);
				sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "jumper: score {0} life {1:0.##} fat {2:0.##} rockets {3}+{4} at {5:0} {6:0}",
					j.GetScore(), j.GetLife(), j.GetFat(), j.GetRocketsCount(), j.GetAdditionalRocketsCount(), p.x, p.y));
				foreach (string tag in new[] { "Platform", "Pickupable", "Standing Enemy", "Flying Enemy" })
					foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag))
					{
						p = Camera.main.WorldToScreenPoint(g.transform.position);
						if (p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
							sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} at {2:0} {3:0}", tag, g.name, p.x, p.y));
					}
			}
			return sb.ToString();
		}

		/// <summary>An exGUIButton or UIButton, or a menu button whose script takes the UI's click.</summary>
		static bool IsButton(GameObject g)
		{
			// Only the MonoBehaviour that GetComponent returns is checked. GetMethod by name finds
			// public methods only, so a non-public OnClick does not make a button.
			if (g.GetComponent<exGUIButton>() || g.GetComponent<UIButton>()) return true;
			MonoBehaviour b = g.GetComponent<MonoBehaviour>();
			return b && (b.GetType().GetMethod("OnClick") != null || b.GetType().GetMethod("ClickAnimationFinished") != null);
		}

		public void Quit()
		{
			// Repeat calls return at once, so the quit broadcast and the PlayerPrefs save happen
			// once per host.
			if (quit) return;
			quit = true;
			Engine.Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}

		/// <summary>Runs one typed command; returns false on an unknown or malformed one.</summary>
		public bool Execute(string line)
		{
			// The line splits at the first whitespace into the command and the rest, and blank
			// lines or lines starting with '#' count as success. press, player and scene take the
			// whole rest, so names may contain spaces. select takes the first word as the list and
			// the remainder as the item, so "select Lang English UK" picks "English UK" in Lang.
			string[] w = line.Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			string rest = w.Length > 1 ? w[1].Trim() : "";
			string[] a = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			try
			{
				switch (w[0])
				{
					case "frames": Frames(int.Parse(a[0])); return true;
					case "tap": Tap(F(a[0]), F(a[1])); return true;
					case "press": Press(rest); return true;
					case "hold": Hold(a[0], int.Parse(a[1])); return true;
					case "tilt": Tilt(F(a[0]), F(a[1])); return true;
					case "slide": Slide(a[0], F(a[1])); return true;
					case "select": Select(a[0], rest.Substring(a[0].Length).Trim()); return true;
					case "player": Player(rest); return true;
					case "scene": Scene(rest); return true;
					case "show": Console.Write(Show()); return true;
					case "quit": Quit(); return true;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("bad command: " + line);
				return false;
			}
			Console.WriteLine("unknown command: " + line);
			return false;
		}

		/// <summary>
		/// Invariant culture makes "0.5" parse the same whatever the machine's locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		public void Dispose() { server.Dispose(); }
	}
}
