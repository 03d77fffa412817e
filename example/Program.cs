// The start: plays one race of the game's scripts through the engine stand-in (stubs/). It does
// the engine's part and no more: builds the level the scripts look for (RaceLevel.Build, which
// the tests use too), runs frames, moves the cars along the track as the physics would and sends
// the lap colliders' trigger messages to the cars' front colliders.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class RaceLevel
{
	public static readonly Vector3[] waypoints = { new Vector3(0, 0, 0), new Vector3(0, 0, 100), new Vector3(100, 0, 100), new Vector3(100, 0, 0) };
	// The lap collider standing at each waypoint, if any.
	public static readonly string[] lapColliders = { "1stCollider", "2ndCollider", "3rdCollider", null };

	public static GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	// A GUITexture 80 x 40 centred on the screen point (x, y) given as a share of the screen.
	static GameObject Button(string name, Transform parent, float x, float y, params Type[] components)
	{
		var button = Make(name, parent, new Vector3(x, y, 0), components.Prepend(typeof(GUITexture)).ToArray());
		button.GetComponent<GUITexture>().pixelInset = new Rect(-40, -20, 80, 40);
		return button;
	}

	// Where a touch or click lands on the named GUITexture's centre.
	public static Vector2 Centre(string name)
	{
		var rect = GameObject.Find(name).GetComponent<GUITexture>().GetScreenRect();
		return new Vector2(rect.x + rect.width / 2, rect.y + rect.height / 2);
	}

	static GameObject Prefab(string name, params string[] buttons)
	{
		var prefab = Make(name, null, Vector3.zero);
		prefab.activeSelf = false;
		for (int i = 0; i < buttons.Length; i++) Button(buttons[i], prefab.transform, 0.1f + 0.2f * (i % 5), i < 5 && buttons.Length > 5 ? 0.7f : 0.4f);
		return prefab;
	}

	public static GameObject Car(string name, Vector3 position, bool isAnAI, GameObject endGui)
	{
		var car = Make(name, null, position, typeof(Rigidbody), typeof(Collider));
		car.tag = "Player";
		var motor = (carMotor)car.AddComponent(typeof(carMotor));
		motor.isAnAI = isAnAI;
		motor.gears = new[] { 2.5f, 1.8f, 1.3f, 1f };
		motor.wheels = new[] { "FL", "FR", "RL", "RR" }.Select((side, i) => new Wheels
		{
			collider = Make("Wheel" + side, car.transform, new Vector3(i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f), typeof(WheelCollider)).GetComponent<WheelCollider>(),
			wheelPref = Make("Wheel" + side + "Mesh", car.transform, Vector3.zero).transform,
			steerWheel = i < 2,
			driveWheel = i >= 2,
			rearWheel = i >= 2,
		}).ToArray();
		var front = Make("front_collider", car.transform, new Vector3(0, 0, 2), typeof(Collider), typeof(crashesCollision)).GetComponent<crashesCollision>();
		front.endGui = endGui;
		front.playerTexture = new Texture2D { name = name };
		return car;
	}

	// One race level, as the scripts find it; returns the player's car and the AI's, both at the start.
	public static (GameObject player, GameObject ai) Build()
	{
		var group = Make("WaipointGroup", null, Vector3.zero);
		for (int i = 0; i < waypoints.Length; i++)
		{
			Make("W" + i, group.transform, waypoints[i]);
			if (lapColliders[i] != null) Make(lapColliders[i], null, waypoints[i], typeof(Collider));
		}
		Make("countDown", null, new Vector3(0.5f, 0.5f, 0), typeof(GUIText));
		Make("lapsGUI", null, new Vector3(0.1f, 0.9f, 0), typeof(GUIText), typeof(guiTextScale));
		Make("mphGUI", null, new Vector3(0.1f, 0.8f, 0), typeof(GUIText), typeof(guiTextScale));
		Button("pause", null, 0.95f, 0.95f);
		Button("gas", null, 0.9f, 0.1f, typeof(Joystick));
		Button("brake", null, 0.75f, 0.1f, typeof(Joystick));
		Button("Single Joystick", null, 0.1f, 0.1f, typeof(Joystick));
		Make("GUISW", null, Vector3.zero, typeof(textureRotation));
		Make("Skidmarks", null, Vector3.zero, typeof(Skidmarks));
		// The car manager arrives from the menus, its showcase done there.
		if (!GameObject.Find("level_car_manager(Clone)"))
			Make("level_car_manager(Clone)", null, Vector3.zero, typeof(car_select)).GetComponent<car_select>().enabled = false;
		var manager = Make("positionManager", null, Vector3.zero, typeof(positionInGame)).GetComponent<positionInGame>();
		manager.prefabGUI = Prefab("guiPause", "mainMenu", "restart", "resume");
		var endGui = Prefab("endGui", "place1", "place2", "place3", "place4", "place5", "mainMenu", "nextTrack", "tryAgain");
		var ai = Car("aiCar", new Vector3(2, 0.6f, -5), true, endGui);
		return (Car("playerCar", new Vector3(-2, 0.6f, -10), false, endGui), ai);
	}

	// The physics' part for one car and one frame: moves it at speed toward its next waypoint,
	// facing it, spins its wheels to match, and as it reaches the waypoint sends OnTriggerEnter
	// from the lap collider there to its front collider. Returns the waypoint it heads for next.
	public static int Drive(GameObject car, int next, float speed)
	{
		var target = new Vector3(waypoints[next].x, car.transform.position.y, waypoints[next].z);
		var way = target - car.transform.position;
		car.transform.rotation = Quaternion.LookRotation(way);
		car.rigidbody.velocity = way.normalized * speed;
		foreach (var wheel in car.GetComponent<carMotor>().wheels) wheel.collider.rpm = speed / (2 * (float)Math.PI * wheel.collider.radius) * 60;
		if (way.magnitude > speed * Time.deltaTime)
		{
			car.transform.position += way.normalized * speed * Time.deltaTime;
			return next;
		}
		car.transform.position = target;
		if (lapColliders[next] != null)
			car.transform.Find("front_collider").gameObject.SendMessage("OnTriggerEnter", GameObject.Find(lapColliders[next]).GetComponent<Collider>());
		return (next + 1) % waypoints.Length;
	}

	public static void Main()
	{
		var (player, ai) = Build();
		var front = player.transform.Find("front_collider").gameObject.GetComponent<crashesCollision>();
		var aiMotor = ai.GetComponent<carMotor>();
		var said = new Dictionary<string, string>();
		void Say(string what, string text)
		{
			if (said.GetValueOrDefault(what) != text) Console.WriteLine(what + ": " + (said[what] = text));
		}
		int playerNext = 0, aiNext = 0;
		while (!front.spawn && Time.time < 300)
		{
			Host.Frame();
			Say("countdown", GameObject.Find("countDown").GetComponent<GUIText>().text);
			Say("laps", GameObject.Find("lapsGUI").GetComponent<GUIText>().text);
			if (!aiMotor.canStart) continue;
			Input.axes["Vertical"] = 1;
			Say("player", GameObject.Find("mphGUI").GetComponent<GUIText>().text + ", motor torque " + player.GetComponent<carMotor>().wheels[2].collider.motorTorque);
			Say("AI car", "target W" + aiMotor.currentWaypoint + ", steering angle about " + Mathf.Round(aiMotor.wheels[0].collider.steerAngle / 5) * 5);
			playerNext = Drive(player, playerNext, 25);
			aiNext = Drive(ai, aiNext, 30);
		}
		var place = Enumerable.Range(1, 5).First(n => GameObject.Find("place" + n).GetComponent<GUITexture>().texture == front.playerTexture);
		Console.WriteLine("player's place: " + place);
		(Input.mousePosition, Input.mouseButtonDown) = (RaceLevel.Centre("mainMenu"), true);
		Host.Frame();
		Console.WriteLine("clicked mainMenu, level loaded: " + Application.loadedLevel);
	}
}
