/*
 * Drives a car around a loop of waypoints. Start gathers scene objects named W0, W1 and so on and
 * wires up four wheels. FixedUpdate steers toward the current waypoint and sets torque, friction
 * and gear. Update places the visible wheels, lays skidmarks and sets slip, which the next
 * FixedUpdate uses to soften grip.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Wheels
{
	public WheelCollider collider;
	public Transform wheelPref;
	public bool driveWheel;
	public bool steerWheel;
	public bool rearWheel;
	/// <summary>
	/// -1 means there is no earlier skidmark segment to join; Update stores the index returned by
	/// AddSkidMark here so that successive marks link up.
	/// </summary>
	public int lastSkidmark	=	-1;
	public float rotationValue;
}

[System.Serializable]
public class carAI : MonoBehaviour
{
	private	Transform	tr;
	public	Wheels[]	wheels;	
	public	float	maxWheelAngle	=	25;
	private float	currentWheelAngle;
	private float	velocity;
	public	float	power	=	600.0f;
	private float	enginePower;
	public	float	maxPower	=	1000.0f;
	public	float	minPower	=	600.0f;
	public	float	breakPower	=	1000.0f;
	private float	currentRPM;
	public	float[]	gears;
	private	int	currentGear;
	private int	driveWheels;
	private Skidmarks	skid;
	private float	slip	=	1;
	
			
	public GameObject WaipointGroupGameObject;
	public List<GameObject> WaipointList = new List<GameObject>();
	
	public int currentWaypoint;
	public Vector3 RelativeWaypointPosition;
	
	public float side;
	public float gas;
	
	private float lastWaipointCollected;
	
	public virtual void Start ()
	{
		side = 0;
		gas = 0;
		
		
		WaipointGroupGameObject = GameObject.Find("WaipointGroup");
		
		// Only the child count of WaipointGroup is used. Waypoints are then looked up by global
		// name, W0 to W(Count-1), and missing names are skipped, so the list can be shorter than
		// the count.
		int Count = 0;
		foreach(Transform child in WaipointGroupGameObject.transform)
		{
			Count++;
		}
		
		print(Count);
		
		for(int j = 0; j < Count; j++)
		{
		
			if(GameObject.Find("W" + j) != null)
			WaipointList.Add(GameObject.Find("W" + j));
			
		}
		
		skid = FindObjectOfType(typeof(Skidmarks)) as Skidmarks;
		
		tr = transform;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -0.8f;
		rigidbody.centerOfMass = centerOfMass;
		centerOfMass = rigidbody.centerOfMass;
		centerOfMass.z = 0.2f;
		rigidbody.centerOfMass = centerOfMass;
		
		//wheels setup
		for(int i=0; i<4; i++)
		{
		// This setup loop fills indices 0 to 3 by child path, so the wheels array needs at least
		// four entries. All four wheels drive, the front pair steers and the rear pair is flagged
		// rearWheel.
		wheels[i].lastSkidmark = -1;
		
		if(i==0)
		{
		wheels[i].collider = (transform.Find("WheelsCol/WheelsFL").GetComponent(typeof(WheelCollider)) as WheelCollider);
		wheels[i].wheelPref = (transform.Find("Wheels/WheelFL.2").GetComponent(typeof(Transform)) as Transform);
		
		wheels[i].driveWheel = true;
		wheels[i].steerWheel = true;
		}
		if(i==1)
		{
		wheels[i].collider = (transform.Find("WheelsCol/WheelsFR").GetComponent(typeof(WheelCollider))as WheelCollider);
		wheels[i].wheelPref = (transform.Find("Wheels/WheelFR.2").GetComponent(typeof(Transform)) as Transform);
		
		wheels[i].driveWheel = true;
		wheels[i].steerWheel = true;
		}
		if(i==2)
		{
		wheels[i].collider = (transform.Find("WheelsCol/WheelsRL").GetComponent(typeof(WheelCollider))as WheelCollider);
		wheels[i].wheelPref = (transform.Find("Wheels/WheelRL.2").GetComponent(typeof(Transform)) as Transform);
		
		wheels[i].driveWheel = true;
		
		wheels[i].rearWheel = true;
		}
		if(i==3)
		{
		wheels[i].collider = (transform.Find("WheelsCol/WheelsRR").GetComponent(typeof(WheelCollider))as WheelCollider);
		wheels[i].wheelPref = (transform.Find("Wheels/WheelRR.2").GetComponent(typeof(Transform)) as Transform);
		
		wheels[i].driveWheel = true;
		
		wheels[i].rearWheel = true;
		}
		}
		
		for(int i=0; i<wheels.Length; i++)
			if (wheels[i].driveWheel)
				driveWheels ++;
	}
	
	
	public virtual void FixedUpdate ()
	{
	
		
		// waypoints calculator
		
		RelativeWaypointPosition = transform.InverseTransformPoint(new Vector3(WaipointList[currentWaypoint].transform.position.x, transform.position.y, WaipointList[currentWaypoint].transform.position.z));
		// The waypoint is flattened to the car's own height, so only horizontal distance counts.
		// Within 13 units the next waypoint is chosen, wrapping to 0 after the last one, and the
		// stall timer restarts.
		if(RelativeWaypointPosition.magnitude < 13)
		{
			//loop through the waypoint list
			
			currentWaypoint++;
			if(currentWaypoint >= WaipointList.Count)
				currentWaypoint = 0;
				
			lastWaipointCollected = Time.time;
			
		}
		
		
		//if the car is not going front, make it go!
		if(!(transform.Find("front_collider").GetComponent(typeof(crashesCollision)) as crashesCollision).returnBack)
		{
		// side is the sine of the angle to the waypoint: at local (5, 0, 12) the distance is 13,
		// so side is 5 / 13, about 0.38. When returnBack is set, this block is skipped and side
		// and gas keep their last values.
		if(RelativeWaypointPosition.magnitude != 0)
			side = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;
		side = Mathf.Clamp(side, -1, 1);
		gas = 1;
		}
		
		// The steering target shrinks with speed: maxWheelAngle 25 at speed 40 gives 25 - 10 = 15
		// degrees, times side.
		float speed = rigidbody.velocity.magnitude;
		
		//CarSteer
		if(side != 0)
			currentWheelAngle = Mathf.SmoothDamp(currentWheelAngle, ((maxWheelAngle - (maxWheelAngle * speed / 100)) * side), ref velocity, 0.1f * Time.timeScale);
		else
		{
			// Below 3 degrees the wheels snap to 0 rather than hovering near centre.
			currentWheelAngle = Mathf.SmoothDamp(currentWheelAngle, 0, ref velocity, 0.1f * Time.timeScale);
			
			//to make the car "keep" the real direction
			if(Mathf.Abs(currentWheelAngle) < 3)
				currentWheelAngle = 0;
		}
		
		currentRPM = 0;
		
		float MovingEffect = speed / 100;
		
		//Wheel Setup
		for(int i=0; i < wheels.Length; i++)
		{
		//Power
		if(wheels[i].driveWheel)
		{
			// For example, 600 power, gear ratio 2 and gas 1 give 1200 torque.
			wheels[i].collider.motorTorque = power * gears[currentGear] * gas;
			
			currentRPM += wheels[i].collider.rpm;
		}
		
		//Steer
		if(wheels[i].steerWheel)
			wheels[i].collider.steerAngle = currentWheelAngle;
	
		// update  wheels friction	
		float wheelSidewaysFrictionStiffness = ((0.024f - (MovingEffect * 0.035f)) * (1-slip)) * Time.timeScale;
			
		// The friction curve is a struct copy, so it is edited and assigned back. At speed 20 and
		// slip 0, sideways stiffness is 0.024 - 0.2 * 0.035 = 0.017.
		var wheelSidewaysFrictionLocal = wheels[i].collider.sidewaysFriction;
			wheelSidewaysFrictionLocal.stiffness = wheelSidewaysFrictionStiffness;
			wheels[i].collider.sidewaysFriction = wheelSidewaysFrictionLocal;
			
		// Forward stiffness is 0.7 at slip 0 and 0.35 at slip 1.
		float wheelForwardFrictionStiffness = (0.7f * (1- slip / 2)) * Time.timeScale;
			
		var wheelForwardFrictionLocal = wheels[i].collider.forwardFriction;
			wheelForwardFrictionLocal.stiffness = wheelForwardFrictionStiffness;
			wheels[i].collider.forwardFriction = wheelForwardFrictionLocal;
			
		}
		
		// The average drive-wheel rpm times the current ratio gives enginePower. For example, 800
		// rpm at ratio 1.5 gives 1200, which is above maxPower 1000 and shifts up one gear.
		currentRPM = currentRPM / driveWheels;
		
		// calc curretn engine power for shifting
		enginePower = Mathf.Abs(currentRPM * gears[currentGear]);
		
		// shift gears
		if(enginePower > maxPower && currentGear < gears.Length - 1)
			currentGear++;
		
		if(enginePower < minPower && currentGear > 0)
			currentGear--;
	}
	
	public virtual void Update ()
	{
		// If 7.2 seconds pass without reaching a waypoint, the car is moved onto the current
		// waypoint and the timer restarts.
		if(Time.time - lastWaipointCollected > 7.2f)
		{
			transform.position = WaipointList[currentWaypoint].transform.position;
			
			transform.LookAt(WaipointList[currentWaypoint].transform.position);	
				
			lastWaipointCollected = Time.time;	
		}
		//Wheel Setup
		for(int i=0; i < wheels.Length; i++)
		{
		//RaycastHit
		RaycastHit hit;
		
		var visWheel = wheels[i].wheelPref;
		
		var wheelPos = wheels[i].collider.transform.TransformPoint(wheels[i].collider.center);
		
		if (Physics.Raycast (wheelPos, -wheels[i].collider.transform.up, out hit, wheels[i].collider.suspensionDistance + wheels[i].collider.radius)) {
			visWheel.position = hit.point + wheels[i].collider.transform.up * wheels[i].collider.radius;
		}
		else {
			visWheel.position = wheelPos - wheels[i].collider.transform.up * wheels[i].collider.suspensionDistance;
		}
		
		visWheel.rotation = wheels[i].collider.transform.rotation * Quaternion.Euler(wheels[i].rotationValue, wheels[i].collider.steerAngle, 0);
		
		
		wheels[i].rotationValue += wheels[i].collider.rpm * 6 * Time.deltaTime;
		
		
		WheelHit RaycastWheelhit;
		
    	wheels[i].collider.GetGroundHit(out RaycastWheelhit);
    	
    	// A skidmark is laid only if a Skidmarks object was found in Start and a grounded wheel
    	// slips sideways beyond 8 or forward beyond 0.3, both scaled by timeScale.
    	if(((Mathf.Abs(RaycastWheelhit.sidewaysSlip) > 8 * Time.timeScale) && skid && wheels[i].collider.isGrounded) || (Mathf.Abs(RaycastWheelhit.forwardSlip) > 0.3f * Time.timeScale && skid && wheels[i].collider.isGrounded))
    	{ 
    		wheels[i].lastSkidmark = skid.AddSkidMark(hit.point, hit.normal, 1, wheels[i].lastSkidmark);
    		// slip is shared by all wheels, so after the loop it holds the last wheel's value; a
    		// sideways slip of 35 gives 0.5.
    		slip = Mathf.Abs(RaycastWheelhit.sidewaysSlip) / 70;
    	}
    	else
    	{
    		wheels[i].lastSkidmark = -1;
    		slip = 0;
    	}
		
		}
	}
}
