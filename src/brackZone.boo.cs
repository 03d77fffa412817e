using UnityEngine;

[System.Serializable]
public class brackZone : MonoBehaviour
{
	public float maxVelocityInThisPoint;
	public float breakPowernThisPoint;
	
	// Use this for initialization
	public virtual void Start ()
	{
		
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
	
	/// <summary>
	/// Only Player-tagged objects whose carMotor has isAnAI set are handled; every Player-tagged
	/// collider is expected to carry a carMotor.
	/// </summary>
	public virtual void OnTriggerStay (Collider coll)
	{
	
	
		if(coll.collider.gameObject.tag == "Player" && (coll.collider.gameObject.GetComponent(typeof(carMotor)) as carMotor).isAnAI)
		{
			// Above the zone's limit, every wheel gets breakPowernThisPoint each physics step; at
			// or below it, brakes release and power is set to 550.
			if(coll.collider.gameObject.rigidbody.velocity.magnitude > maxVelocityInThisPoint)
			{
				//make all wheels break!
				for(int i=0; i < (coll.collider.gameObject.GetComponent(typeof(carMotor)) as carMotor).wheels.Length; i++)
					(coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).wheels[i].collider.brakeTorque = breakPowernThisPoint;
			}
			else
			{
				for(int j=0; j < (coll.collider.gameObject.GetComponent(typeof(carMotor)) as carMotor).wheels.Length; j++)
					(coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).wheels[j].collider.brakeTorque = 0;
					
				//return the power of the engine to the original one
				(coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).power = 550;
			}
		}
	
	}
	
	/// <summary>
	/// Leaving the zone releases all brakes and sets power to 550, so braking applied here does not
	/// carry past the zone.
	/// </summary>
	public virtual void OnTriggerExit (Collider coll)
	{
		if(coll.collider.gameObject.tag == "Player" && (coll.collider.gameObject.GetComponent(typeof(carMotor)) as carMotor).isAnAI)
		{
			for(int j=0; j < (coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).wheels.Length; j++)
				(coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).wheels[j].collider.brakeTorque = 0;
					
				//return the power of the engine to the original one
				(coll.collider.gameObject.GetComponent(typeof(carMotor))as carMotor).power = 550;
		}
	}
}
