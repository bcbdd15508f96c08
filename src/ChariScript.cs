/*
 * Drives a bicycle-like vehicle on a Rigidbody through WheelColliders that it looks up by child
 * name on every use. Start moves the centre of mass to a marker child and gives four wheel
 * colliders the same suspension. Each physics step, FixedUpdate lets the rear torque fade, applies
 * keyboard throttle and brake, and steers the front wheel within a limit that shrinks with speed.
 * It then pushes the body down and calls Animate, which copies the colliders' steer angle and rpm
 * onto the visible model. Update watches for "r", which puts the vehicle upright again.
 */
using UnityEngine;

using System;
using Boo.Lang.Runtime;
[Serializable]
public class ChariScript : MonoBehaviour
{

	public float accel = 1500F;
	public float brake = 2000F;
	public float gravity = 3000F;
	public float steeringAccel = 20F;
	public float steeringMax = 40F;
	public float steeringMin = 10F;
	public float maxVelocity = 100F;
	private float steeringDR;
	
	public virtual void Start()
	{
		// The child "CenterOfMass" must exist; if Find returns null, this line throws.
		Vector3 localPosition = transform.Find("CenterOfMass").transform.localPosition;
		rigidbody.centerOfMass = localPosition;
		SetSuspension();
		steeringDR = maxVelocity * maxVelocity / steeringMax;
	}
	
	public virtual void Update()
	{
		if(Input.GetKeyDown("r"))
		{
			Reset();
		}
	}
	
	/// <summary>
	/// Rear motor and brake torque are divided by 1.5 on every step, so a value set once fades
	/// away, for example 1500, then 1000, then about 667. Braking is set again on each step while
	/// "s" is held, so it stays at full strength.
	/// </summary>
	public virtual void FixedUpdate()
	{
		((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).motorTorque = ((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).motorTorque / 1.5F;
		((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).brakeTorque = ((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).brakeTorque / 1.5F;
		// Speed along the vehicle's own forward axis, which is negative when it rolls backward.
		float car_speed = transform.InverseTransformDirection(rigidbody.velocity).z;
		if(Input.GetKeyDown("w"))
		{
			// Throttle is only set below maxVelocity; above it, the torque just keeps fading.
			if(!(car_speed >= maxVelocity))
			{
				((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).motorTorque = accel;
			}
		}
		if(Input.GetKey("s"))
		{
			((WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider))).brakeTorque = brake;
		}
		// With steeringMax 40 and maxVelocity 100, the limit is 40 at speed 0, 20 at speed 25 and
		// 0 at speed 50, which the clamp below raises to steeringMin 10. A negative (reverse)
		// speed gives more than 40.
		float steerLimit = steeringMax - car_speed / (maxVelocity / 2) * steeringMax;
		if(steerLimit < steeringMin)
		{
			steerLimit = steeringMin;
		}
		// Horizontal axis in -1..1 scales the limit, so steer lies within plus or minus steerLimit.
		float steer = Input.GetAxis(("Horizontal")) * steerLimit;
		((WheelCollider)transform.Find("FrontWheelCollider").GetComponent(typeof(WheelCollider))).steerAngle = steer;
		// A constant downward push is added on every step, whether or not the wheels touch the
		// ground.
		rigidbody.AddForce(new Vector3(0, - 1, 0) * gravity);
		Animate();
	}
	
	/// <summary>
	/// Turns the front wheel and the handlebar by the steer angle, with the handlebar keeping 270
	/// on x, and leans the body by minus half that angle, so a steer of 20 leans it by -10. Both
	/// wheels spin by the front collider's rpm, applied as degrees on each call. The values pass
	/// through boxed objects and runtime unboxing.
	/// </summary>
	public virtual void Animate()
	{
		Transform chari = transform.Find("Chari").transform.Find("superbicycle");
		object steer = ((WheelCollider)transform.Find("FrontWheelCollider").GetComponent(typeof(WheelCollider))).steerAngle;
		chari.transform.Find("FrontWheel").transform.localEulerAngles = new Vector3(0, RuntimeServices.UnboxSingle(steer), 0);
		chari.transform.Find("handle").transform.localEulerAngles = new Vector3(270, RuntimeServices.UnboxSingle(steer), 0);
		chari.transform.localEulerAngles = new Vector3(0, 180, RuntimeServices.UnboxSingle(RuntimeServices.InvokeBinaryOperator("op_Division", RuntimeServices.InvokeUnaryOperator("op_UnaryNegation", steer), 2)));
		object rpm = ((WheelCollider)transform.Find("FrontWheelCollider").GetComponent(typeof(WheelCollider))).rpm;
		chari.transform.Find("FrontWheel").transform.Rotate(RuntimeServices.UnboxSingle(rpm), 0, 0);
		chari.transform.Find("RearWheel").transform.Rotate(RuntimeServices.UnboxSingle(rpm), 0, 0);
	}
	
	public virtual void TiltControll()
	{
		Vector3 eulerAngles = rigidbody.rotation.eulerAngles;
		eulerAngles.z = 0;
		rigidbody.MoveRotation(Quaternion.Euler(eulerAngles));
	}
	
	/// <summary>
	/// JointSpring is a struct, so each spring is copied out, edited and assigned back; editing the
	/// copy alone would leave the collider unchanged. A targetPosition of 1 rests the suspension at
	/// full extension of suspensionDistance.
	/// </summary>
	public virtual void SetSuspension()
	{
		float suspensionDMod = 0.1F;
		int suspensionSMod = 100;
		int suspensionDamper = 100;
		WheelCollider wheelColliderFront = (WheelCollider)transform.Find("FrontWheelCollider").GetComponent(typeof(WheelCollider));
		WheelCollider wheelColliderRear = (WheelCollider)transform.Find("RearWheelCollider").GetComponent(typeof(WheelCollider));
		WheelCollider wheelColliderRearTrainingWheelR = (WheelCollider)transform.Find("RearTrainingWheelColliderR").GetComponent(typeof(WheelCollider));
		WheelCollider wheelColliderRearTrainingWheelL = (WheelCollider)transform.Find("RearTrainingWheelColliderL").GetComponent(typeof(WheelCollider));
		wheelColliderFront.suspensionDistance = suspensionDMod;
		JointSpring springFront = wheelColliderFront.suspensionSpring;
		springFront.spring = suspensionSMod;
		springFront.damper = suspensionDamper;
		springFront.targetPosition = 1;
		wheelColliderFront.suspensionSpring = springFront;
		wheelColliderRear.suspensionDistance = suspensionDMod;
		JointSpring springRear = wheelColliderRear.suspensionSpring;
		springRear.spring = suspensionSMod;
		springRear.damper = suspensionDamper;
		springRear.targetPosition = 1;
		wheelColliderRear.suspensionSpring = springRear;
		wheelColliderRearTrainingWheelR.suspensionDistance = suspensionDMod;
		JointSpring springTrainingWheelR = wheelColliderRearTrainingWheelR.suspensionSpring;
		springTrainingWheelR.spring = suspensionSMod;
		springTrainingWheelR.damper = suspensionDamper;
		springTrainingWheelR.targetPosition = 1;
		wheelColliderRearTrainingWheelR.suspensionSpring = springTrainingWheelR;
		wheelColliderRearTrainingWheelL.suspensionDistance = suspensionDMod;
		JointSpring springTrainingWheelL = wheelColliderRearTrainingWheelL.suspensionSpring;
		springTrainingWheelL.spring = suspensionSMod;
		springTrainingWheelL.damper = suspensionDamper;
		springTrainingWheelL.targetPosition = 1;
		wheelColliderRearTrainingWheelL.suspensionSpring = springTrainingWheelL;
	}
	
	/// <summary>
	/// Keeps only the yaw, clears linear and angular velocity, and lifts the vehicle by 10 units so
	/// that it drops back onto the ground.
	/// </summary>
	public virtual void Reset()
	{
		Quaternion newRotation = Quaternion.Euler(new Vector3(0, transform.rotation.eulerAngles.y, 0));
		transform.rotation = newRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		float newY = transform.position.y + 10;
		Vector3 newPos = transform.position;
		newPos.y = newY;
		transform.position = newPos;
	}
}
