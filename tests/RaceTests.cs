/*
 * Runs the race flow on the built race level. Trigger messages go to each car's front collider,
 * and taps or clicks go to named GUI controls; the tests then check texts, flags, time scale and
 * loaded levels. Lap enters the checkpoints in the order that counts a lap. Touch taps for one
 * frame. Finished loads a level and has the AI finish three laps before the player.
 */
using UnityEngine;
using Xunit;

// Countdown, pause menu, laps, finish and places, end menu, crash recovery, on
// the example's race level.
public class RaceTests
{
	public RaceTests() => Host.Reset();

	static GameObject Front(GameObject car) => car.transform.Find("front_collider").gameObject;
	static crashesCollision Crashes(GameObject car) => Front(car).GetComponent<crashesCollision>();
	static GUIText Text(string name) => GameObject.Find(name).GetComponent<GUIText>();

	// A trigger message from the named object's collider to the car's front collider, as the
	// engine's physics would send it.
	static void Send(GameObject car, string message, string other) => Front(car).SendMessage(message, GameObject.Find(other).GetComponent<Collider>());

	static void Lap(GameObject car)
	{
		// Order matters: only second, third, then first counts a lap, as the wrong-order check in
		// the lap test shows.
		foreach (var collider in new[] { "2ndCollider", "3rdCollider", "1stCollider" }) Send(car, "OnTriggerEnter", collider);
	}

	static void Touch(string name)
	{
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = RaceLevel.Centre(name) } };
		Host.Frame();
		// The touch is cleared after its frame, so each call is one tap and the following frame
		// sees no press.
		Input.touches = new Touch[0];
	}

	// The race level loaded as level n, with both cars over the line: the AI first, the player second.
	static (GameObject player, GameObject ai) Finished(int level)
	{
		Application.LoadLevel(level);
		Host.Frame();
		var (player, ai) = RaceLevel.Build();
		Host.Frame();
		for (int i = 0; i < 3; i++) Lap(ai);
		// A frame passes between the two cars' laps, so the AI finishes first and the player
		// second.
		Host.Frame();
		for (int i = 0; i < 3; i++) Lap(player);
		Host.Frame();
		return (player, ai);
	}

	[Fact]
	public void CountdownShowsThreeTwoOneGoThenLetsTheCarsStart()
	{
		var (player, ai) = RaceLevel.Build();
		Host.Frame();
		Assert.Equal("3", Text("countDown").text);
		// Each count lasts about a second; 1.05 places the check just past the first change.
		Host.Seconds(1.05f);
		Assert.Equal("2", Text("countDown").text);
		Host.Seconds(1);
		Assert.Equal("1", Text("countDown").text);
		Assert.False(player.GetComponent<carMotor>().canStart);
		Host.Seconds(1);
		Assert.Equal("GO", Text("countDown").text);
		Assert.True(player.GetComponent<carMotor>().canStart && ai.GetComponent<carMotor>().canStart);
		// GO is still shown at 0.6 seconds and hidden by 0.8.
		Host.Seconds(0.6f);
		Assert.True(Text("countDown").enabled);
		Host.Seconds(0.2f);
		Assert.False(Text("countDown").enabled);
	}

	[Fact]
	public void PauseMenuStopsTimeAndResumesRestartsOrLeaves()
	{
		Application.LoadLevel(4);
		Host.Frame();
		RaceLevel.Build();
		Host.Frame();
		// Pausing shows the pause GUI and the housead object and sets the time scale to 0;
		// resuming removes both and restores 1.
		Touch("pause");
		Assert.True(GameObject.Find("housead(Clone)"));
		Assert.Equal(0, Time.timeScale);
		Assert.True(GameObject.Find("guiPause(Clone)"));
		Touch("resume");
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameObject.Find("guiPause(Clone)") || GameObject.Find("housead(Clone)"));

		Touch("pause");
		// Restart reloads level 4 at normal speed, stores lastLevel 5 in the car manager, and
		// removes the position manager.
		Touch("restart");
		Assert.Equal((4, 5, 1f), (Application.loadedLevel, GameObject.Find("level_car_manager(Clone)").GetComponent<car_select>().lastLevel, Time.timeScale));
		Assert.False(GameObject.Find("positionManager"));

		RaceLevel.Build();
		Host.Frame();
		Touch("pause");
		// The main menu button loads level 1.
		Touch("mainMenu");
		Assert.Equal((1, 1f), (Application.loadedLevel, Time.timeScale));
	}

	[Fact]
	public void LapCountsOnlyAfterSecondThirdThenFirstCollider()
	{
		var (player, ai) = RaceLevel.Build();
		Host.Frame();
		Assert.Equal("LAP  1 / 3", Text("lapsGUI").text);
		Lap(ai);
		// The AI's lap raises its own currentLap to 2, but the lap text tracks only the player.
		Assert.Equal((2, "LAP  1 / 3"), (Crashes(ai).currentLap, Text("lapsGUI").text));
		// Colliders out of order leave the player on lap 1.
		Send(player, "OnTriggerEnter", "1stCollider");
		Send(player, "OnTriggerEnter", "3rdCollider");
		Assert.Equal(1, Crashes(player).currentLap);
		Lap(player);
		Assert.Equal("LAP  2 / 3", Text("lapsGUI").text);
	}

	[Fact]
	public void FinishPlacesTheCarsAndShowsThePlayersEndScreen()
	{
		var (player, ai) = Finished(3);
		Host.Frames(3);
		// pos lists the cars in finish order across five slots, and unused slots stay null.
		Assert.Equal(new[] { ai, player, null, null, null }, GameObject.Find("positionManager").GetComponent<positionInGame>().pos);
		Assert.Equal(2, Crashes(player).pos);
		Assert.Same(Crashes(player).playerTexture, GameObject.Find("place2").GetComponent<GUITexture>().texture);
		// Driving controls and the HUD are all switched off, and the player car is handed to the
		// AI.
		foreach (var gui in new[] { "brake", "gas" })
			Assert.False(GameObject.Find(gui).GetComponent<GUITexture>().enabled || GameObject.Find(gui).GetComponent<Joystick>().enabled);
		Assert.False(GameObject.Find("GUISW").GetComponent<textureRotation>().enabled);
		foreach (var text in new[] { "lapsGUI", "mphGUI" })
			Assert.False(Text(text).enabled || GameObject.Find(text).GetComponent<guiTextScale>().enabled);
		Assert.True(player.GetComponent<carMotor>().isAnAI);
		// Once destroyed, the end screen must not be shown again in the next frames.
		Object.Destroy(GameObject.Find("endGui(Clone)"));
		Host.Frames(3);
		Assert.False(GameObject.Find("endGui(Clone)"));
	}

	[Fact]
	public void EndMenuLeavesGoesOnOrTriesAgain()
	{
		// Each row gives the level loaded, the button, touch or mouse, and the level expected
		// after the press. nextTrack goes from 15 to 3 and from 5 to 6, tryAgain reloads 7, and
		// mainMenu goes to 1.
		foreach (var (level, button, touch, loaded) in new[] { (5, "mainMenu", true, 1), (15, "nextTrack", true, 3), (5, "nextTrack", false, 6), (7, "tryAgain", false, 7) })
		{
			Finished(level);
			if (touch) Touch(button);
			else
			{
				(Input.mousePosition, Input.mouseButtonDown) = (RaceLevel.Centre(button), true);
				Host.Frame();
			}
			Assert.Equal(loaded, Application.loadedLevel);
			Assert.False(GameObject.Find("positionManager"));
		}
		Assert.Equal(8, GameObject.Find("level_car_manager(Clone)").GetComponent<car_select>().lastLevel);
	}

	[Fact]
	public void StuckAiCarBacksOffForAMoment()
	{
		var (player, ai) = RaceLevel.Build();
		RaceLevel.Make("wall", null, Vector3.zero, typeof(Collider));
		RaceLevel.Make("brackZone", null, Vector3.zero, typeof(Collider));
		Host.Seconds(3.1f);
		var crashes = Crashes(ai);
		foreach (var other in new[] { "playerCar", "brackZone", "wall" })
		{
			Send(ai, "OnTriggerEnter", other);
			// The car keeps touching for up to 80 frames; only the wall, not the player or a brake
			// zone, makes it back off.
			for (int i = 0; i < 80 && !crashes.returnBack; i++)
			{
				Host.Frame();
				Send(ai, "OnTriggerStay", other);
			}
			Assert.Equal(other == "wall", crashes.returnBack);
		}
		Send(ai, "OnTriggerExit", "wall");
		Host.Frame();
		var motor = ai.GetComponent<carMotor>();
		// While reversing, gas is -1 and side is the waypoint heading plus newSide * 0.1.
		Assert.Equal(-1, motor.gas);
		Assert.Equal(motor.RelativeWaypointPosition.x / motor.RelativeWaypointPosition.magnitude + crashes.newSide * 0.1f, motor.side, 3);
		// The car is still reversing after one second and stops by 1.2, then returns to full gas.
		Host.Seconds(1);
		Assert.True(crashes.returnBack);
		Host.Seconds(0.2f);
		Assert.False(crashes.returnBack);
		Assert.Equal(1, motor.gas);
	}
}
