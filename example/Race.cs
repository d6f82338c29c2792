// The host's part: builds the race scene as the game's scripts expect it, runs frames and hands the player's
// input on, one event a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class Race
{
	/// <summary>
	/// Maps a bike name to the parent/child names of the ragdoll that crash builds; a bike missing
	/// here makes crash throw.
	/// </summary>
	public static Dictionary<string, string> Ragdolls = new Dictionary<string, string>
	{
		{ "HayabusaBike", "HayabusaRagdoll(Clone)/bike_riding_char_Reference" },
		{ "HayabusaBikeBlue", "HayabusaFemaleRagdoll(Clone)/ridergirl_character_Reference" },
		{ "HarleyVRodDef", "OutlawBikerRagdoll(Clone)/outlawbiker_character_Reference" },
		{ "HarleyVRodRed", "OutlawHelmetRagdoll(Clone)/outlawbiker_character_Reference" },
	};
	public static GameGUI gui;
	public static GameObject bike, pickup, ragdoll;
	public static bool inMenu;

	/// <summary>
	/// Adds the objects the scripts look up by name to the scene; after a level load, Engine.Frame
	/// has already emptied the scene.
	/// </summary>
	public static void Build()
	{
		gui = new GameObject("Controller").AddComponent<GameGUI>();
		gui.PickCoinAudio = new AudioClip { name = "PickCoin" };
		gui.ClickAudio = new AudioClip { name = "Click" };
		GameObject camera = new GameObject("Camera");
		camera.AddComponent<AudioSource>();
		camera.AddComponent<CameraSmoothFollow>();
		bike = new GameObject(GameControl.PlayerBike);
		bike.AddComponent<Rigidbody>();
		new GameObject("BodyCollider").AddComponent<Collider>().transform.parent = bike.transform;
		pickup = new GameObject("Boost");
		pickup.AddComponent<boostCollect>();
		ragdoll = null;
		inMenu = false;
	}

	/// <summary>
	/// Engine.Frame calls this after clearing the scene when Application.LoadLevel ran that frame;
	/// only level 2 rebuilds the race.
	/// </summary>
	public static void LoadLevel(int level)
	{
		if (level == 2)
		{
			Console.WriteLine("level 2: the race again");
			Build();
		}
		else
		{
			Console.WriteLine("level " + level + ": the main menu, no part of this code; the race ends here");
			inMenu = true;
		}
	}

	// Handles one event; false once the game has left the race for the menu.
	public static bool Play(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return !inMenu;
		// A missing argument becomes empty, which the number parses reject with FormatException.
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "frames":
				// Stops once a frame leaves for the menu.
				for (int i = int.Parse(arg); i > 0 && !inMenu; i--) Engine.Frame();
				break;
			// Sets z velocity on the ragdoll after a crash, else on the bike; speed 40 moves it
			// 0.8 per frame at timeScale 1.
			case "speed":
				(ragdoll ?? bike).rigidbody.velocity = new Vector3(0, 0, Number(arg));
				break;
			case "pickup":
				// Reuses an active object whose path ends in the name, else creates one, and gives
				// it a Collider if it lacks one.
				GameObject other = GameObject.Find(arg) ?? new GameObject(arg);
				Engine.Trigger(pickup, (Collider)other.GetComponent("Collider") ?? other.AddComponent<Collider>());
				break;
			case "touch":
				// The event's y is flipped for the touch: touch 1100 550 gives (1100, 170) on the
				// 720-high screen.
				Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(arg), Screen.height - Number(words[2])) } };
				break;
			case "release":
				for (int i = 0; i < Input.touches.Length; i++) Input.touches[i].phase = TouchPhase.Ended;
				break;
			case "key":
				// Keys and clicks last one frame: Engine.Frame clears them at its end.
				Engine.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), arg));
				break;
			case "click":
				Engine.click = new Vector2(Number(arg), Number(words[2]));
				break;
			// The ragdoll hangs under a new parent, so the full Ragdolls path finds it, and it
			// starts at the bike's velocity.
			case "crash":
				GameControl.GetInstance().isCrashed = true;
				string[] names = Ragdolls[GameControl.PlayerBike].Split('/');
				ragdoll = new GameObject(names[1]);
				ragdoll.transform.parent = new GameObject(names[0]).transform;
				ragdoll.AddComponent<Rigidbody>().velocity = bike.rigidbody.velocity;
				break;
			case "createplayer":
				// These coroutines run only to their first yield here; follow them with frames for
				// the rest.
				gui.StartCoroutine(gui.CreatePlayer(arg));
				break;
			case "sendscore":
				gui.StartCoroutine(gui.SendScore(arg));
				break;
			case "getplayer":
				gui.StartCoroutine(gui.GetPlayer());
				break;
			case "checkinternet":
				Console.WriteLine("CheckInternet: " + gui.CheckInternet());
				break;
			case "gui":
				foreach (string draw in Engine.draws) Console.WriteLine("  " + draw);
				Transform camera = GameObject.Find("Camera").transform;
				Console.WriteLine("  camera at " + camera.position + " facing " + camera.forward);
				break;
			default:
				Console.WriteLine("unknown event: " + line);
				break;
		}
		return !inMenu;
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static void Main(string[] args)
	{
		// Picks the bike; it must be a Ragdolls key for crash to work.
		if (args.Length > 0) GameControl.PlayerBike = args[0];
		Engine.levelLoader = LoadLevel;
		Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			Console.WriteLine("> " + line);
			if (!Play(line)) break;
		}
	}
}
