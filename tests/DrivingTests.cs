using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 11 to 18: player and AI driving, wheels and skid marks, older AI car, brake zones,
// anti-roll bar, wheel alignment, look-at camera.
public class DrivingTests
{
	public DrivingTests() => Host.Reset();

	[Fact]
	public void PlayerKeysDriveTheCarOnlyAfterTheCountdown()
	{
		var (player, _) = RaceLevel.Build();
		var motor = player.GetComponent<carMotor>();
		Input.axes["Vertical"] = 1;
		Host.Seconds(2.9f);
		Assert.All(motor.wheels, w => Assert.Equal(0, w.collider.motorTorque));
		Host.Seconds(0.2f);
		Assert.Equal(new[] { 0f, 0f, 600 * 2.5f, 600 * 2.5f }, motor.wheels.Select(w => w.collider.motorTorque));
	}
}
