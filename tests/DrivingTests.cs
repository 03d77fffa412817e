/*
 * Exercises the car scripts through a scene built in code. Each test sets input axes, touches,
 * wheel rpm, transforms or targets, advances frames or seconds, then reads back what the scripts
 * wrote into motors, wheel colliders, rigidbody forces and transforms. Input is often set before
 * the race countdown ends, so several tests first advance 3.1 seconds to get past it.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Player and AI driving, wheels and skid marks, older AI car, brake zones,
// anti-roll bar, wheel alignment, look-at camera.
public class DrivingTests
{
	/// <summary>
	/// Host state is static and shared, so every test starts from a reset; the assembly attribute
	/// in MenuTests also runs tests one at a time for the same reason.
	/// </summary>
	public DrivingTests() => Host.Reset();

	/// <summary>
	/// Gives every wheel of the motor the same rpm, so brake and gear checks see one consistent
	/// spin.
	/// </summary>
	static void SetRpm(carMotor motor, float rpm)
	{
		foreach (var wheel in motor.wheels) wheel.collider.rpm = rpm;
	}

	[Fact]
	public void PlayerKeysDriveAndSteerOnlyAfterTheCountdown()
	{
		var (player, _) = RaceLevel.Build();
		var motor = player.GetComponent<carMotor>();
		(Input.axes["Vertical"], Input.axes["Horizontal"]) = (1, 1);
		player.rigidbody.velocity = new Vector3(0, 0, 20);
		// At 2.9 seconds the countdown still holds the car: full axes leave gas and side at zero,
		// and no wheel gets torque.
		Host.Seconds(2.9f);
		Assert.Equal((0f, 0f), (motor.gas, motor.side));
		Assert.All(motor.wheels, w => Assert.Equal(0, w.collider.motorTorque));
		Host.Seconds(2);
		// Only the two rear wheels are driven: 600 power times the first gear ratio of 2.5 gives
		// 1500 each, and the front pair gets 0.
		Assert.Equal(new[] { 0f, 0f, 600 * 2.5f, 600 * 2.5f }, motor.wheels.Select(w => w.collider.motorTorque));
		// Steering shrinks with speed: at 20 the 25-degree maximum loses 20 percent, so 25 - 5 =
		// 20 degrees on the front wheel, while rear wheel 3 stays at 0.
		Assert.Equal(25 - 25 * 20 / 100f, motor.wheels[0].collider.steerAngle, 2);
		Assert.Equal(0, motor.wheels[3].collider.steerAngle);
		Assert.Equal("KM / H   110", GameObject.Find("mphGUI").GetComponent<GUIText>().text);
	}

	[Fact]
	public void PlayerBrakesAgainstTheSpinAndShiftsWithTheRpm()
	{
		var (player, _) = RaceLevel.Build();
		var motor = player.GetComponent<carMotor>();
		// Starts the loop just past the countdown, so each row's input takes effect.
		Host.Seconds(3.1f);
		// Rows are vertical axis, horizontal axis, wheel rpm and expected brake torque. Gas
		// against backward spin brakes at 1000, no input at all gives 200, and steering alone or
		// gas with forward spin gives 0.
		foreach (var (vertical, horizontal, rpm, brake) in new[] { (1f, 0f, -100f, 1000f), (0f, 0f, 100f, 200f), (0f, 1f, 100f, 0f), (1f, 0f, 100f, 0f) })
		{
			(Input.axes["Vertical"], Input.axes["Horizontal"]) = (vertical, horizontal);
			SetRpm(motor, rpm);
			Host.Frame();
			Assert.All(motor.wheels, w => Assert.Equal(brake, w.collider.brakeTorque));
		}
		// At 500 rpm the car shifts up within three frames: a driven wheel gets 600 * 1.8 = 1080.
		// Back at 100 rpm it returns to 2.5, which is 1500.
		SetRpm(motor, 500);
		Host.Frames(3);
		Assert.Equal(600 * 1.8f, motor.wheels[2].collider.motorTorque);
		SetRpm(motor, 100);
		Host.Frames(2);
		Assert.Equal(600 * 2.5f, motor.wheels[2].collider.motorTorque);
	}

	[Fact]
	public void PlayerTouchesTheGasBrakeAndSteeringJoysticksOnPhones()
	{
		var (player, _) = RaceLevel.Build();
		var motor = player.GetComponent<carMotor>();
		// On Android the motor reads the on-screen controls instead of the axes.
		Application.platform = RuntimePlatform.Android;
		Host.Seconds(3.1f);
		var steer = RaceLevel.Centre("Single Joystick");
		// Finger 0 on the gas button gives full gas. Finger 2, held 20 pixels right of the
		// joystick centre, gives a side value of 0.25.
		Input.touches = new[] { new Touch { fingerId = 0, position = RaceLevel.Centre("gas") }, new Touch { fingerId = 2, position = new Vector2(steer.x + 20, steer.y) } };
		Host.Frames(2);
		Assert.Equal((1f, 0.25f), (motor.gas, motor.side));
		// A lone brake touch gives gas -1, and steering falls back to 0.
		Input.touches = new[] { new Touch { fingerId = 1, position = RaceLevel.Centre("brake") } };
		Host.Frames(2);
		Assert.Equal((-1f, 0f), (motor.gas, motor.side));
		Input.touches = new Touch[0];
		Host.Frames(2);
		Assert.Equal(0, motor.gas);
	}

	[Fact]
	public void AiCarSteersForItsWaypointsInTurn()
	{
		var (_, ai) = RaceLevel.Build();
		var motor = ai.GetComponent<carMotor>();
		var start = ai.transform.position;
		// After one frame the AI car faces its first waypoint, whatever its starting heading.
		Host.Frame();
		Assert.True(ai.transform.rotation * new Vector3(0, 0, 1) == (RaceLevel.waypoints[0] - start).normalized);
		// Once the countdown is over it targets waypoint index 1 at full gas.
		Host.Seconds(3.1f);
		Assert.Equal((1, 1f), (motor.currentWaypoint, motor.gas));
		ai.transform.position = new Vector3(0, 0.6f, 50);
		ai.transform.rotation = Quaternion.Euler(0, -30, 0);
		Host.Frame();
		// Placed at z 50 and turned -30 degrees, it should steer 0.5 * 4/3, about 0.667.
		Assert.Equal(0.5f * 4 / 3, motor.side, 3);
		// Standing on waypoint 3 makes the index wrap back to 0.
		ai.transform.position = RaceLevel.waypoints[3];
		motor.currentWaypoint = 3;
		Host.Frame();
		Assert.Equal(0, motor.currentWaypoint);
	}

	[Fact]
	public void WheelsFollowTheGroundAndSkidWhileSlipping()
	{
		var (player, _) = RaceLevel.Build();
		var wheel = player.GetComponent<carMotor>().wheels[0];
		var skid = GameObject.Find("Skidmarks").GetComponent<Skidmarks>();
		Host.Frame();
		// The heading is zeroed after the first frame, so the world positions below line up with
		// the axes.
		player.transform.rotation = Quaternion.identity;
		(wheel.collider.rpm, wheel.collider.sidewaysSlip) = (100, 10);
		Host.Frames(2);
		var centre = wheel.collider.transform.position;
		Assert.True(wheel.wheelPref.position == new Vector3(centre.x, 0.5f, centre.z));
		// 100 rpm is 600 degrees per second, and two frames give 18.75 degrees, which matches a
		// 1/64-second frame.
		Assert.Equal(100 * 6 * 2 / 64f, wheel.rotationValue);
		// Sideways slip of 10 starts skid mark 1, whose first segment lies on the ground at y 0
		// below the wheel.
		Assert.Equal(1, wheel.lastSkidmark);
		Assert.Equal(0, skid.marks[1].lastIndex);
		Assert.True(skid.marks[1].position == new Vector3(centre.x, 0, centre.z));
		// Lifting the car 2 units takes the wheel off the ground: the mesh hangs 0.3 below its
		// collider and the skid trail is cut, shown by -1.
		player.transform.position += new Vector3(0, 2, 0);
		Host.Frame();
		Assert.True(wheel.wheelPref.position == wheel.collider.transform.position - new Vector3(0, 0.3f, 0));
		Assert.Equal(-1, wheel.lastSkidmark);
	}

	[Fact]
	public void OlderAiCarFindsItsWheelsShiftsAndRespawns()
	{
		RaceLevel.Build();
		// An older AI car assembled by hand, with corner-named wheel colliders under WheelsCol and
		// meshes under Wheels. carAI has to find them on its first frame.
		var car = RaceLevel.Make("oldCar", null, new Vector3(0, 0.6f, 50), typeof(Rigidbody));
		var colliders = RaceLevel.Make("WheelsCol", car.transform, Vector3.zero);
		var meshes = RaceLevel.Make("Wheels", car.transform, Vector3.zero);
		foreach (var side in new[] { "FL", "FR", "RL", "RR" })
		{
			RaceLevel.Make("Wheels" + side, colliders.transform, Vector3.zero, typeof(WheelCollider));
			RaceLevel.Make("Wheel" + side + ".2", meshes.transform, Vector3.zero);
		}
		RaceLevel.Make("front_collider", car.transform, Vector3.zero, typeof(crashesCollision));
		var ai = car.AddComponent<carAI>();
		// The wheel entries start empty; carAI fills in each collider, mesh and role flag.
		ai.wheels = new[] { new Wheels(), new Wheels(), new Wheels(), new Wheels() };
		ai.gears = new[] { 2.5f, 1.8f, 1.3f, 1f };
		car.transform.rotation = Quaternion.Euler(0, -30, 0);
		Host.Frame();
		Assert.Same(car.transform.Find("WheelsCol/WheelsRR").GetComponent(typeof(WheelCollider)), ai.wheels[3].collider);
		Assert.Same(car.transform.Find("Wheels/WheelFR.2"), ai.wheels[1].wheelPref);
		// The front pair drives and steers, and the rear pair drives and is marked rear.
		Assert.Equal("DS DS DR DR", string.Join(" ", ai.wheels.Select(w => (w.driveWheel ? "D" : "") + (w.steerWheel ? "S" : "") + (w.rearWheel ? "R" : ""))));
		Assert.Equal(-0.5f, ai.side, 4);
		Assert.Equal(1, ai.gas);
		// At 500 rpm it shifts to 1.8 within three frames, giving 1080 torque.
		foreach (var wheel in ai.wheels) wheel.collider.rpm = 500;
		Host.Frames(3);
		Assert.Equal(600 * 1.8f, ai.wheels[0].collider.motorTorque);
		// After 7.3 more seconds the car has been moved onto waypoint 0, with waypoint 1 as its
		// target.
		Host.Seconds(7.3f);
		Assert.True(car.transform.position == RaceLevel.waypoints[0]);
		Assert.Equal(1, ai.currentWaypoint);
	}

	[Fact]
	public void BrakeZoneSlowsOnlyAiCars()
	{
		var (player, ai) = RaceLevel.Build();
		var zone = RaceLevel.Make("brackZone", null, Vector3.zero, typeof(brackZone));
		(zone.GetComponent<brackZone>().maxVelocityInThisPoint, zone.GetComponent<brackZone>().breakPowernThisPoint) = (20, 3000);
		var motor = ai.GetComponent<carMotor>();
		// Both cars run at 30, above the zone's limit of 20. Only the AI's wheels get the 3000
		// brake, and the player's stay at 0.
		foreach (var car in new[] { player, ai })
		{
			car.rigidbody.velocity = new Vector3(0, 0, 30);
			zone.SendMessage("OnTriggerStay", car.GetComponent<Collider>());
		}
		Assert.All(motor.wheels, w => Assert.Equal(3000, w.collider.brakeTorque));
		Assert.All(player.GetComponent<carMotor>().wheels, w => Assert.Equal(0, w.collider.brakeTorque));
		// At exactly the limit the AI is not braked, and its power drops to 550.
		ai.rigidbody.velocity = new Vector3(0, 0, 20);
		zone.SendMessage("OnTriggerStay", ai.GetComponent<Collider>());
		Assert.Equal(550, motor.power);
		Assert.All(motor.wheels, w => Assert.Equal(0, w.collider.brakeTorque));
		// Power and brakes are reset by hand, so the exit checks show only what OnTriggerExit
		// writes: the AI keeps 550 with its brakes released, and the player keeps 600.
		motor.power = 600;
		foreach (var wheel in motor.wheels) wheel.collider.brakeTorque = 3000;
		zone.SendMessage("OnTriggerExit", ai.GetComponent<Collider>());
		zone.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
		Assert.Equal((550f, 600f), (motor.power, player.GetComponent<carMotor>().power));
		Assert.All(motor.wheels, w => Assert.Equal(0, w.collider.brakeTorque));
	}

	[Fact]
	public void AntiRollBarPushesTheWheelsTowardEqualTravel()
	{
		var car = new GameObject("car");
		var body = car.AddComponent<Rigidbody>();
		var bar = car.AddComponent<Antiroll_Bar>();
		bar.WheelL = RaceLevel.Make("left", car.transform, new Vector3(-1, 0.6f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>();
		// The wheels sit at heights 0.6 and 0.7, so their suspension travel differs.
		bar.WheelR = RaceLevel.Make("right", car.transform, new Vector3(1, 0.7f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>();
		Host.Frame();
		// (1/3 - 2/3) * 5000 = -1666.7. The left wheel is pushed up by 1666.7 and the right down
		// by the same, each force applied at its wheel's position.
		float force = (1 / 3f - 2 / 3f) * 5000;
		Assert.Equal(2, body.forces.Count);
		Assert.Equal(-force, body.forces[0].force.y, 1);
		Assert.Equal(force, body.forces[1].force.y, 1);
		Assert.True(body.forces[0].position == bar.WheelL.transform.position && body.forces[1].position == bar.WheelR.transform.position);
	}

	[Fact]
	public void WheelMeshFollowsItsColliderAndLeavesSlipMarks()
	{
		var collider = RaceLevel.Make("collider", null, new Vector3(0, 0.6f, 0), typeof(WheelCollider)).GetComponent<WheelCollider>();
		var align = new GameObject("mesh").AddComponent<WheelAlignScript>();
		(align.CorrespondingCollider, align.SlipPrefab) = (collider, new GameObject("slip") { activeSelf = false, tag = "slip" });
		(collider.rpm, collider.sidewaysSlip) = (64, 2);
		Host.Frames(2);
		Assert.True(align.transform.position == new Vector3(0, 0.5f, 0));
		// 64 rpm is 384 degrees per second; two 1/64-second frames give 12.
		Assert.Equal(12, align.RotationValue);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("slip").Length);
		// A slip of 1 adds no slip object, so the count stays at 2.
		collider.sidewaysSlip = 1;
		Host.Frame();
		collider.transform.position = new Vector3(0, 3, 0);
		Host.Frame();
		// Raised to 3, the collider is out of ground reach and the mesh hangs 0.3 below it, at
		// 2.7.
		Assert.True(align.transform.position == new Vector3(0, 2.7f, 0));
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("slip").Length);
	}

	[Fact]
	public void CameraTurnsTowardItsTargetSmoothlyOrAtOnce()
	{
		var target = new GameObject("target");
		target.transform.position = new Vector3(10, 0, 0);
		var camera = new GameObject("camera");
		var body = camera.AddComponent<Rigidbody>();
		var look = camera.AddComponent<SmoothLookAt>();
		look.target = target.transform;
		Host.Frame();
		Assert.True(body.freezeRotation);
		// The smooth turn covers 90 * 6 / 64 = 8.4375 of the 90 degrees in one frame, so forward x
		// is the sine of that angle.
		Assert.Equal(Math.Sin(90 * 6 / 64.0 * Math.PI / 180), (camera.transform.rotation * new Vector3(0, 0, 1)).x, 4);
		// With smoothing off, the camera faces the target at once.
		look.smooth = false;
		Host.Frame();
		Assert.True(camera.transform.rotation * new Vector3(0, 0, 1) == new Vector3(1, 0, 0));
	}
}
