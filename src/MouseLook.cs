/*
 * While the cursor is locked, adds mouse movement to yaw and pitch totals, clamps them, and
 * applies both on top of the camera's local rotation saved in Start. Start must run before Update
 * uses originalRotation.
 */
using UnityEngine;

using System;
[Serializable]
public class MouseLook : MonoBehaviour
{

	public Camera cam;
	public float sensiX = 5F;
	public float sensiY = 5F;
	public float minX = - 360;
	public float maxX = 360;
	public float minY = - 60;
	public float maxY = 60;
	private float rotationX = 0F;
	private float rotationY = 0F;
	private Quaternion originalRotation;
	
	public virtual void Start()
	{
		originalRotation = cam.transform.localRotation;
	} // Start
	
	public virtual void Update()
	{
		if(Screen.lockCursor)
		{
			rotationX += Input.GetAxis(("Mouse X")) * sensiX;
			rotationY += Input.GetAxis(("Mouse Y")) * sensiY;
			rotationX = ClampAngle(rotationX, minX, maxX);
			rotationY = ClampAngle(rotationY, minY, maxY);
			Quaternion xQuaternion = Quaternion.AngleAxis(rotationX, Vector3.up);
			Quaternion yQuaternion = Quaternion.AngleAxis(rotationY, Vector3.left);
			// Yaw about up is applied before pitch about left, both relative to the starting
			// rotation.
			cam.transform.localRotation = originalRotation * xQuaternion * yQuaternion;
		}
	} // Update
	
	/// <summary>
	/// Wraps the angle by 360 at most once and then clamps it. With the default yaw range of ±360,
	/// 365 becomes 5, so turning stays continuous.
	/// </summary>
	public virtual float ClampAngle(float angle, float min, float max)
	{
		if(angle < - 360)
		{
			angle += 360;
		}
		if(angle > 360)
		{
			angle -= 360;
		}
		return Mathf.Clamp(angle, min, max);
	} // ClampAngle
}
