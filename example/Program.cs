// The start: builds the game scene as the Unity scene holds it, logged in as the name given, and plays
// the commands read from standard input, one a line (see README.md).
using System;
using UnityEngine;

public class Game
{
	/// <summary>
	/// Kept so Show and the tests can reach the avatar, its model, the interface, the shuttle label
	/// and the footstep source.
	/// </summary>
	public GameObject player, model, gui, label, foot;

	/// <summary>
	/// Only creates and links objects: Awake and Start wait for the first frame that a command
	/// runs, so gravity 10, userName and ownerName set here are in place before those messages
	/// arrive.
	/// </summary>
	public Game(string userName)
	{
		player = new GameObject("Player");
		player.tag = "Player";
		player.AddComponent<CharacterController>();
		player.AddComponent<MAv_UniversalMove_01>().gravity = 10;
		model = new GameObject("Avatar");
		model.tag = "localAvatar";
		// As a child of the player, the model's Animation is reached by a search of the player's
		// children.
		model.transform.parent = player.transform;
		model.AddComponent<Animation>();
		model.AddComponent<SimpleMove06_Anims>();
		new GameObject("Main Camera").AddComponent<Camera>().tag = "MainCamera";

		new GameObject("Network").AddComponent<NetworkController>().userName = userName;
		gui = new GameObject("GUI");
		gui.AddComponent<DB_GlobalGUI_MS>();
		gui.AddComponent<GUI_Buttons>();
		gui.AddComponent<GUIOnOff>();
		// Three objects, tagged Screen_01, Screen_02 and Screen_05; the tests expect three toolbar
		// entries after the room join.
		foreach (string screen in new[] { "01", "02", "05" }) new GameObject("Screen").tag = "Screen_" + screen;

		GameObject shuttle = new GameObject("Shuttle");
		shuttle.AddComponent<MA_SpellOwner>().ownerName = userName;
		label = new GameObject("Shuttle Label");
		label.AddComponent<TextMesh>();
		label.AddComponent<DynamicOwnerLabel>().parentObject = shuttle.transform;

		foot = new GameObject("Foot");
		foot.AddComponent<AudioSource>();
		foot.AddComponent<InstantSoundTrigger>();
		GameObject ground = new GameObject("Ground");
		ground.tag = "groundPlane";
		ground.AddComponent<BoxCollider>();
	}

	public void Do(string line)
	{
		string[] words = line.Split(' ');
		// Held keys stay down until the next command that runs frames, which first releases them.
		if (Input.held.Count > 0 && words[0] != "show" && words[0] != "touch")
		{
			// This frame gives scripts GetKeyUp for the released keys, since Input.before still
			// holds them from the last frame.
			Input.held.Clear();
			Engine.Frame();
		}
		switch (words[0])
		{
			case "hold":
				// "hold left ctrl+left alt 1" holds "left ctrl" and "left alt" for one frame: the
				// keys run from after "hold " to the last space, and the frame count follows it.
				int last = line.LastIndexOf(' ');
				Input.held.UnionWith(line.Substring(5, last - 5).Split('+'));
				Engine.Run(int.Parse(line.Substring(last + 1)));
				break;
			case "type":
				// Each character is its own keyDown event, and one frame delivers them all, each
				// in its own OnGUI pass.
				foreach (char c in line.Substring(5)) Engine.events.Add(new Event { type = EventType.keyDown, character = c });
				Engine.Frame();
				break;
			case "enter":
				Engine.events.Add(new Event { type = EventType.keyDown, character = '\n' });
				Engine.Frame();
				break;
			case "click":
				Engine.events.Add(new Event { type = EventType.mouseDown, mousePosition = new Vector2(float.Parse(words[1]), float.Parse(words[2])) });
				Engine.Frame();
				break;
			case "wait":
				// At deltaTime 0.02, wait 0.1 runs 5 frames and wait 1 runs 50; rounding keeps a
				// quotient just under a whole number from losing a frame.
				Engine.Run((int)Math.Round(float.Parse(words[1]) / Time.deltaTime));
				break;
			case "touch":
				// Runs no frame: the foot's components get OnTriggerEnter at once, with the first
				// collider of the first object with that tag.
				foot.SendMessage("OnTriggerEnter", GameObject.FindGameObjectWithTag(words[1]).GetComponent<Collider>());
				break;
			case "show":
				Console.WriteLine(Show());
				break;
		}
	}

	public string Show()
	{
		MAv_UniversalMove_01 move = player.GetComponent<MAv_UniversalMove_01>();
		string[] toolbar = gui.GetComponent<DB_GlobalGUI_MS>().screenToolbar ?? new string[0];
		// Newlines in drawn texts are escaped so the screen stays on one line of the report.
		return "screen: " + string.Join(" | ", Engine.screen).Replace("\n", "\\n")
			+ "\navatar: position " + player.transform.position + ", grounded " + move.grounded
			+ ", animation " + model.GetComponent<Animation>().playing + ", gravity " + move.gravity
			+ "\nswitches: display " + StaticSwitches.display + ", chatOnOff " + StaticSwitches.chatOnOff
			+ ", webOnOff " + StaticSwitches.webOnOff + ", swimming " + StaticSwitches.swimming
			+ ", LinkedToRobot " + StaticSwitches.LinkedToRobot
			+ "\nscreenToolbar: " + string.Join(" ", toolbar)
			+ "\nshuttle label: " + label.GetComponent<TextMesh>().text
			+ "\nfootstep played: " + foot.GetComponent<AudioSource>().isPlaying;
	}

	static void Main(string[] args)
	{
		Game game = new Game(args[0]);
		string line;
		while ((line = Console.ReadLine()) != null) game.Do(line.Trim());
		Engine.Quit();
	}
}
