/*
 * Runs the game against the engine stubs through Game.Do commands and checks the scene, the static
 * switches and the text written to standard output. The engine, the switches and the SmartFox
 * client are static, so the constructor resets them before every test and parallel runs are turned
 * off. Console output goes to a StringWriter, where Count finds the server and log lines. Each
 * scene is built for "ann" and first runs five frames, so every Awake and Start has happened
 * before a test begins.
 */
using System;
using System.IO;
using System.Linq;
using SmartFoxClientAPI;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's commands on a fresh scene logged in as "ann".
public class GameTests
{
	Game game;
	StringWriter output = new StringWriter();

	public GameTests()
	{
		Engine.Reset();
		StaticSwitches.display = true;
		StaticSwitches.chatOnOff = StaticSwitches.webOnOff = StaticSwitches.LinkedToRobot = false;
		SmartFox.Connection = null;
		SFSEvent.onJoinRoom = null;
		Console.SetOut(output);
		game = new Game("ann");
		game.Do("wait 0.1");
	}

	void Play(params string[] lines)
	{
		foreach (string line in lines) game.Do(line);
	}

	/// <summary>
	/// A text with n matches splits into n + 1 pieces: "a x a" split on "a" gives three pieces, so
	/// the count is 2.
	/// </summary>
	int Count(string text) { return output.ToString().Split(text).Length - 1; }

	Vector3 Position() { return game.player.transform.position; }

	MAv_UniversalMove_01 Move() { return game.player.GetComponent<MAv_UniversalMove_01>(); }

	/// <summary>
	/// Searches the object and then its children, so it accepts the model itself or a root whose
	/// child holds the Animation.
	/// </summary>
	bool Plays(GameObject model, string clip) { return model.GetComponentInChildren<Animation>().IsPlaying(clip); }

	/// <summary>
	/// Builds a robot root tagged myRobot with a child model and links it. InitComponents is then
	/// called on the avatar's movement script by hand, since that script's Start already ran in the
	/// constructor's frames.
	/// </summary>
	GameObject Robot(float height)
	{
		GameObject robot = new GameObject("Robot");
		robot.tag = "myRobot";
		robot.AddComponent<CharacterController>();
		robot.transform.position = new Vector3(0, height, 0);
		GameObject model = new GameObject("Robot Model");
		model.transform.parent = robot.transform;
		model.AddComponent<Animation>();
		model.AddComponent<SimpleMove06_Anims>();
		StaticSwitches.LinkedToRobot = true;
		Move().InitComponents();
		return robot;
	}

	[Fact]
	public void ChatShowsAndSendsLinesInOrder()
	{
		Play("enter", "type hello", "enter", "enter", "type world", "enter");
		Assert.Equal(new[] { "ann: hello", "ann: world" }, Engine.screen.Where(t => t.StartsWith("ann: ")));
		// The trailing newline pins the message's end, so a longer message would not be counted.
		Assert.Equal(1, Count("server: public message from ann: hello\n"));
		Assert.Equal(1, Count("server: public message from ann: world\n"));
	}

	[Fact]
	public void EmptyMessageSendsNothingAndEndsTyping()
	{
		Play("enter", "enter", "hold up 5");
		Assert.Equal(0, Count("server:"));
		Assert.DoesNotContain(Engine.screen, t => t.StartsWith("ann:"));
		// Typing has ended, so the five-frame hold moves the avatar the full 10, as in
		// WalkTurnAndMouseMove.
		Assert.Equal(10, Position().z, 3);
	}

	[Fact]
	public void GmCommandIsLoggedNotShownOrSent()
	{
		Play("enter", "type ./gm kick bob", "enter");
		Assert.Contains("la commande extraite est : kick bob\n", output.ToString());
		Assert.Equal(0, Count("server:"));
		Assert.DoesNotContain(Engine.screen, t => t.Contains("gm"));
	}

	[Fact]
	public void ModeButtonSwapsChatForWeb()
	{
		Assert.Contains("Web\nON", Engine.screen);
		// At 800 by 600 this point lies on the mode button, which sits over the Web button.
		Play("click 410 555");
		Assert.Contains("Chat\nON", Engine.screen);
		Assert.DoesNotContain("Press Enter to type \nand again to send", Engine.screen);
		Play("enter", "click 410 555", "type hi");
		Assert.Contains("Web\nON", Engine.screen);
		Assert.Contains("Press Enter to type \nand again to send", Engine.screen);
		Assert.DoesNotContain("hi", Engine.screen);
	}

	[Fact]
	public void TypingFreezesTheAvatarUntilSent()
	{
		Play("enter", "type hi", "hold up 5");
		Assert.True(Move().enterKey);
		Assert.Equal(0, Position().z, 3);
		Play("enter", "hold up 5");
		Assert.Equal(10, Position().z, 3);
	}

	[Fact]
	public void RoomJoinCountsScreensOnceAfterASecond()
	{
		DB_GlobalGUI_MS gui = game.gui.GetComponent<DB_GlobalGUI_MS>();
		Assert.Null(gui.screenToolbar);
		Play("wait 1");
		Assert.Equal(new[] { "1", "2", "3" }, gui.screenToolbar);
		Assert.Equal(1, Count("suis dans onJoinRoom"));
		// A scene change destroys the interface, and the next scene's hears the joins alone.
		UnityEngine.Object.Destroy(game.gui);
		new GameObject("Next GUI").AddComponent<DB_GlobalGUI_MS>();
		Play("wait 0.1");
		// The stub client raises onJoinRoom at once, so the count rises within this call.
		NetworkController.GetClient().JoinRoom(2);
		Assert.Equal(2, Count("suis dans onJoinRoom"));
		Engine.Quit();
		NetworkController.GetClient().JoinRoom(3);
		Assert.Equal(2, Count("suis dans onJoinRoom"));
	}

	[Fact]
	public void CtrlAltTurnsTheInterfaceOffAndOn()
	{
		Play("hold left alt 1");
		Assert.True(StaticSwitches.display);
		// Each "hold … 1" runs one frame, and the next command first releases the keys, so each
		// ctrl+alt press is a fresh key-down.
		Play("hold left ctrl+left alt 1");
		Assert.False(StaticSwitches.display);
		Assert.Empty(Engine.screen);
		Play("hold left ctrl+left alt 1");
		Assert.True(StaticSwitches.display);
		Assert.NotEmpty(Engine.screen);
	}

	[Fact]
	public void FeatureButtonsFlipTheirSwitchAndLabel()
	{
		Play("click 360 555");
		Assert.True(StaticSwitches.chatOnOff);
		Assert.Contains("Chat\nOff", Engine.screen);
		Play("click 360 555");
		Assert.False(StaticSwitches.chatOnOff);
		Assert.Contains("Chat\nOn", Engine.screen);
		// The mode button of DB_GlobalGUI_MS lies over the Web button.
		UnityEngine.Object.Destroy(game.gui.GetComponent<DB_GlobalGUI_MS>());
		Play("click 410 555");
		Assert.True(StaticSwitches.webOnOff);
		Assert.Contains("Web\nOff", Engine.screen);
	}

	[Fact]
	public void WalkTurnAndMouseMove()
	{
		Play("hold up 5");
		Assert.Equal(10, Position().z, 3);
		Assert.True(Plays(game.model, "walk"));
		// Nine frames of "right" turn the avatar, so the next walk runs along x instead of z.
		Play("hold right 9", "hold up 5");
		Assert.Equal(10, Position().x, 3);
		Play("wait 0.1");
		Assert.True(Plays(game.model, "idle"));
		Play("hold mouse 0+mouse 1 5");
		// Both mouse buttons walk the avatar on from x 10.
		Assert.True(Position().x > 18);
		Assert.True(Plays(game.model, "walk"));
	}

	[Fact]
	public void FlyCutsGravityHoversAndLands()
	{
		// Short taps, each released in a frame without a physics tick, never add up to the cut.
		for (int i = 0; i < 30; i++)
		{
			Input.held.Add("space");
			Engine.Frame();
			Input.held.Clear();
			Engine.Frame(false);
			Engine.Frame();
		}
		Play("wait 1");
		Assert.Equal(10, Move().gravity);
		Assert.Equal(0, Position().y);
		// Thirty frames of space, 0.6 seconds, then 25 frames of rest.
		Play("hold space 30", "wait 0.5");
		float height = Position().y;
		Assert.True(height > 1);
		Assert.Equal(0, Move().gravity);
		Assert.False(Move().gravityField);
		Assert.True(Plays(game.model, "flyIdle"));
		Play("hold up 2");
		Assert.True(Plays(game.model, "fly"));
		Assert.Equal(height, Position().y, 3);
		// Holding x for 40 frames brings the flying avatar down; after the release frame and 5
		// more, it stands at y 0 with gravity back at 10.
		Play("hold x 40", "wait 0.1");
		Assert.Equal(0, Position().y);
		Assert.Equal(10, Move().gravity);
		Assert.True(Plays(game.model, "idle"));
	}

	[Fact]
	public void SitOnTheFloorAndGetUp()
	{
		Play("hold x 1");
		Assert.True(Plays(game.model, "lotus"));
		Play("wait 0.2");
		Assert.True(Plays(game.model, "lotus"));
		Play("hold up 1");
		Assert.True(Plays(game.model, "walk"));
	}

	[Fact]
	public void RobotTakesTheKeys()
	{
		GameObject robot = Robot(0);
		Play("hold up 10");
		Assert.Equal(12, robot.transform.position.z, 3);
		Assert.Equal(0, Position().z, 3);
		Assert.True(Plays(robot, "walk"));
		Assert.False(Plays(game.model, "walk"));
	}

	[Fact]
	public void GoneRobotInTheAirLeavesTheAvatarsOwnAnimation()
	{
		UnityEngine.Object.Destroy(Robot(5));
		Play("wait 0.1");
		Assert.True(Plays(game.model, "flyIdle"));
		Play("hold up 2");
		Assert.True(Plays(game.model, "fly"));
	}

	[Fact]
	public void SwimInTheAir()
	{
		GameObject water = new GameObject("Water");
		water.tag = "WaterTrig";
		BoxCollider volume = water.AddComponent<BoxCollider>();
		Play("hold space 30");
		// The switch is set by hand here, with no water trigger entered, so the avatar swims while
		// in the air.
		StaticSwitches.swimming = true;
		Play("hold up 1");
		Assert.True(Plays(game.model, "swim"));
		Assert.Equal(-0.0151f, volume.center.y);
		Play("wait 0.1");
		Assert.True(Plays(game.model, "swimIdle"));
	}

	[Fact]
	public void FootstepOnlyOnGround()
	{
		// The Player object's collider is its CharacterController; only the groundPlane's
		// BoxCollider starts the footstep.
		Play("touch Player");
		Assert.False(game.foot.GetComponent<AudioSource>().isPlaying);
		Play("touch groundPlane");
		Assert.True(game.foot.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void ShuttleLabelNamesItsOwner()
	{
		Assert.Equal("ann's Shuttle", game.label.GetComponent<TextMesh>().text);
		GameObject label = new GameObject("Unowned Label");
		label.AddComponent<TextMesh>();
		// The foot carries no MA_SpellOwner, so the label text stays empty.
		label.AddComponent<DynamicOwnerLabel>().parentObject = game.foot.transform;
		Play("wait 0.1");
		Assert.Equal(string.Empty, label.GetComponent<TextMesh>().text);
	}
}
