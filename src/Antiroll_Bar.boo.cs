/*
 * Each physics step, measures how far each wheel of the pair has dropped toward full extension and
 * pushes the two wheel points in opposite directions in proportion to the difference, so the body
 * leans less. An airborne wheel counts as fully extended and gets no force.
 */
using UnityEngine;

[System.Serializable]
public class Antiroll_Bar : MonoBehaviour
{
	public  	WheelCollider	WheelL;
	public  	WheelCollider	WheelR;
	public  	float   			AntiRoll = 5000;

	// Update is called once per frame
	public virtual void Update ()
	{
		
	}

	public virtual void FixedUpdate ()
	{
		var hit = new WheelHit ();

		float travelL = 1;
		float travelR = 1;

		var groundedL = WheelL.GetGroundHit (out hit);
		
		if (groundedL)
			travelL = (-WheelL.transform.InverseTransformPoint (hit.point).y - WheelL.radius) / WheelL.suspensionDistance;

		var groundedR = WheelR.GetGroundHit (out hit);
		
		if (groundedR)
			travelR = (-WheelR.transform.InverseTransformPoint (hit.point).y - WheelR.radius) / WheelR.suspensionDistance;

		// If travelL is 0.8, travelR is 0.4 and AntiRoll is 5000, the force is 2000: the left
		// wheel point is pushed down and the right one up.
		var antiRollForce = (travelL - travelR) * AntiRoll;

		if (groundedL)
			rigidbody.AddForceAtPosition (WheelL.transform.up * -antiRollForce, WheelL.transform.position);

		if (groundedR)
			rigidbody.AddForceAtPosition (WheelR.transform.up * antiRollForce, WheelR.transform.position);
	}
}
