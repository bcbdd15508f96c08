/*
 * Checks the bike script's effects through the example's frames: its start-up settings on the
 * wheel colliders and centre of mass, throttle, brake, speed-dependent steering, the body's
 * animation, reset and tilt correction. Each test rebuilds the scene with Scene.Run. It then sets
 * rigidbody velocity or wheel rpm by hand between frames, since the stub engine moves nothing
 * itself.
 */
using UnityEngine;
using Xunit;

public class BikeTests
{
	static WheelCollider Front => Scene.Part<WheelCollider>("FrontWheelCollider");
	static WheelCollider Rear => Scene.Part<WheelCollider>("RearWheelCollider");
	/// <summary>
	/// Scene.Part finds only direct children of the bike, so the body needs a second Find.
	/// </summary>
	static Transform Body => Scene.Part<Transform>("Chari").Find("superbicycle");

	[Fact]
	public void StartSetsCentreOfMassAndSuspension()
	{
		Scene.Run("");
		Assert.Equal(new Vector3(0, 0.5F, 0), Scene.Bike.rigidbody.centerOfMass);
		foreach(string wheel in new[] { "FrontWheelCollider", "RearWheelCollider", "RearTrainingWheelColliderR", "RearTrainingWheelColliderL" })
		{
			WheelCollider w = Scene.Part<WheelCollider>(wheel);
			Assert.Equal((0.1F, 100F, 100F, 1F), (w.suspensionDistance, w.suspensionSpring.spring, w.suspensionSpring.damper, w.suspensionSpring.targetPosition));
		}
	}

	[Fact]
	public void EachPressOfWSetsTorqueThatFadesUnderMaxVelocity()
	{
		// The opening frame runs Start with nothing held, so w in the second frame is a fresh
		// press.
		Scene.Run("", "w");
		Assert.Equal(1500, Rear.motorTorque);
		Assert.True(Scene.Bike.rigidbody.velocity.y < 0);
		// A w that is still held is no new press, and torque is expected to fall to 1000.
		Scene.Frame("w");
		Assert.Equal(1000, Rear.motorTorque);
		// Rebuilding resets the input, so the next w counts as a press again.
		Scene.Run("");
		Scene.Bike.rigidbody.velocity = new Vector3(0, 0, 100);
		Scene.Frame("w");
		Assert.Equal(0, Rear.motorTorque);
	}

	[Fact]
	public void SHeldBrakesAndReleaseFades()
	{
		Scene.Run("", "s", "s");
		Assert.Equal(2000, Rear.brakeTorque);
		Scene.Frame("");
		// One frame after release, the brake is expected at 2000 divided by 1.5.
		Assert.Equal(2000 / 1.5F, Rear.brakeTorque);
	}

	[Fact]
	public void SteerLimitShrinksWithSpeedDownToSteeringMin()
	{
		Scene.Run("", "d");
		Assert.Equal(40, Front.steerAngle);
		Scene.Bike.rigidbody.velocity = new Vector3(0, 0, 25);
		Scene.Frame("a");
		// At speed 25 the steering limit is expected at 20 degrees, and at speed 60 at 10.
		Assert.Equal(-20, Front.steerAngle);
		Scene.Bike.rigidbody.velocity = new Vector3(0, 0, 60);
		Scene.Frame("d");
		Assert.Equal(10, Front.steerAngle);
	}

	[Fact]
	public void AnimateTurnsWheelAndHandleLeansBodyAndSpinsWheels()
	{
		Scene.Run("");
		Scene.Bike.rigidbody.velocity = new Vector3(0, 0, 25);
		Front.rpm = 30;
		Scene.Frame("d");
		Scene.AssertAngles(new Vector3(30, 20, 0), Body.Find("FrontWheel").localEulerAngles);
		Assert.Equal(Quaternion.Euler(new Vector3(270, 20, 0)), Body.Find("handle").localRotation);
		Scene.AssertAngles(new Vector3(0, 180, -10), Body.localEulerAngles);
		Scene.AssertAngles(new Vector3(30, 0, 0), Body.Find("RearWheel").localEulerAngles);
	}

	[Fact]
	public void ResetStopsLiftsAndKeepsHeading()
	{
		Scene.Run("");
		Scene.Bike.transform.rotation = Quaternion.Euler(new Vector3(0, 90, 30));
		Scene.Bike.rigidbody.velocity = Scene.Bike.rigidbody.angularVelocity = new Vector3(1, 2, 3);
		Scene.Frame("r");
		Assert.Equal((Vector3.zero, Vector3.zero, 11F), (Scene.Bike.rigidbody.velocity, Scene.Bike.rigidbody.angularVelocity, Scene.Bike.transform.position.y));
		Scene.AssertAngles(new Vector3(0, 90, 0), Scene.Bike.transform.rotation.eulerAngles);
	}

	[Fact]
	public void TiltControllClearsRollOnly()
	{
		Scene.Run("");
		Scene.Bike.transform.rotation = Quaternion.Euler(new Vector3(10, 45, 30));
		((ChariScript)Scene.Bike.GetComponent(typeof(ChariScript))).TiltControll();
		Scene.AssertAngles(new Vector3(10, 45, 0), Scene.Bike.transform.rotation.eulerAngles);
	}
}
