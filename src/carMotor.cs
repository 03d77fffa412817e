/*
 * Drives a wheeled rigidbody from player input or by steering toward a looped chain of waypoint
 * objects, then turns the resulting gas and side values into wheel torque, steering, braking and
 * friction on every physics step. Start lowers and shifts the center of mass, counts drive wheels
 * and collects waypoints named W0, W1 and so on. FixedUpdate reads input or waypoint direction
 * only while canStart is set, smooths the steer angle, applies it to the wheel colliders and
 * shifts gears from the averaged drive-wheel rpm. Update zeroes input until canStart, shows speed
 * for the player car, places the visible wheel models and lays skidmarks, setting the slip value
 * that FixedUpdate uses to soften friction.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[Serializable]
public class carMotor : MonoBehaviour
{
	private Transform tr;

	/// <summary>
	/// Each entry is read for its collider, drive and steer flags, visible wheel transform,
	/// accumulated spin angle and last skidmark index.
	/// </summary>
	public Wheels[] wheels;

	/// <summary>
	/// The steer target shrinks with speed: at 50 units/s the limit is 25 - 25*50/100 = 12.5
	/// degrees.
	/// </summary>
	public float maxWheelAngle = 25f;

	private float currentWheelAngle;

	/// <summary>
	/// SmoothDamp's running rate for currentWheelAngle; it must persist between steps.
	/// </summary>
	private float velocity;

	public float power = 600f;

	private float enginePower;

	/// <summary>
	/// Shift thresholds compared against |average drive rpm * current gear ratio|.
	/// </summary>
	public float maxPower = 1000f;

	public float minPower = 600f;

	public float breakPower = 1000f;

	private float currentRPM;

	/// <summary>
	/// Gear ratios indexed by currentGear; motor torque is power * ratio * gas.
	/// </summary>
	public float[] gears;

	private int currentGear;

	private int driveWheels;

	private Skidmarks skid;

	/// <summary>
	/// Written per wheel in Update, so it holds the value from the last wheel; starting at 1 zeroes
	/// sideways stiffness until Update first runs.
	/// </summary>
	private float slip = 1f;

	public bool isAnAI;

	public bool canStart;

	public GameObject WaipointGroupGameObject;

	public System.Collections.Generic.List<GameObject> WaipointList = new System.Collections.Generic.List<GameObject>();

	public int currentWaypoint;

	public Vector3 RelativeWaypointPosition;

	private float lastWaipointCollected;

	public float gas;

	public float side;

	public GameObject prefab;

	public GameObject createdBy;

	public virtual void Start()
	{
		Application.targetFrameRate = 60;
		this.skid = (Skidmarks)UnityEngine.Object.FindObjectOfType(typeof(Skidmarks));
		this.tr = base.transform;
		// Vector3 is a struct, so each axis change is made on a copy and written back: y becomes
		// -0.8 and z becomes 0.2.
		Vector3 centerOfMass = this.rigidbody.centerOfMass;
		centerOfMass.y = -0.8f;
		this.rigidbody.centerOfMass = centerOfMass;
		centerOfMass = this.rigidbody.centerOfMass;
		centerOfMass.z = 0.2f;
		this.rigidbody.centerOfMass = centerOfMass;
		for (int i = 0; i < this.wheels.Length; i++)
		{
			if (this.wheels[i].driveWheel)
			{
				this.driveWheels++;
			}
		}
		this.side = 0f;
		this.gas = 0f;
		// Counts the group's children, then looks up W0 to W(count-1) by name; missing names are
		// skipped, so list order follows the number suffix.
		this.WaipointGroupGameObject = GameObject.Find("WaipointGroup");
		int count = 0;
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.WaipointGroupGameObject.transform);
		while (enumerator.MoveNext())
		{
			count++;
		}
		for (int j = 0; j < count; j++)
		{
			if (GameObject.Find("W" + j) != null)
			{
				this.WaipointList.Add(GameObject.Find("W" + j));
			}
		}
		// Requires an object named W0 to exist.
		base.transform.LookAt(GameObject.Find("W0").transform);
	}

	public virtual void FixedUpdate()
	{
		float magnitude = this.rigidbody.velocity.magnitude;
		if (!this.isAnAI && this.canStart)
		{
			// Brake is checked after gas, so holding both gives -1; holding neither gives 0.
			// Steering is half the joystick's x.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
			{
				if (((Joystick)GameObject.Find("gas").GetComponent(typeof(Joystick))).IsFingerDown())
				{
					this.gas = 1f;
				}
				if (((Joystick)GameObject.Find("brake").GetComponent(typeof(Joystick))).IsFingerDown())
				{
					this.gas = -1f;
				}
				if (!((Joystick)GameObject.Find("brake").GetComponent(typeof(Joystick))).IsFingerDown() && !((Joystick)GameObject.Find("gas").GetComponent(typeof(Joystick))).IsFingerDown())
				{
					this.gas = 0f;
				}
				this.side = ((Joystick)GameObject.Find("Single Joystick").GetComponent(typeof(Joystick))).position.x / 2f;
			}
			else
			{
				this.gas = Input.GetAxis("Vertical");
				this.side = Input.GetAxis("Horizontal");
			}
		}
		else if (this.canStart)
		{
			// The waypoint is flattened to the car's height before conversion to local space, so x
			// is the lateral offset and magnitude the horizontal distance.
			this.RelativeWaypointPosition = base.transform.InverseTransformPoint(new Vector3(this.WaipointList[this.currentWaypoint].transform.position.x, base.transform.position.y, this.WaipointList[this.currentWaypoint].transform.position.z));
			// Within 13 units the next waypoint is targeted, wrapping to 0 after the last.
			if (this.RelativeWaypointPosition.magnitude < 13f)
			{
				this.currentWaypoint++;
				if (this.currentWaypoint >= this.WaipointList.Count)
				{
					this.currentWaypoint = 0;
				}
				this.lastWaipointCollected = Time.time;
			}
			// While the front collider's returnBack flag is set, gas and side keep their previous
			// values.
			if (!((crashesCollision)base.transform.Find("front_collider").GetComponent(typeof(crashesCollision))).returnBack)
			{
				if (this.RelativeWaypointPosition.magnitude != 0f)
				{
					// Equals 4/3 of the sine of the bearing: a waypoint 45 degrees right gives
					// 0.707*4/3 = 0.943, and anything past about 48.6 degrees clamps to 1.
					this.side = this.RelativeWaypointPosition.x / this.RelativeWaypointPosition.magnitude + this.RelativeWaypointPosition.x / this.RelativeWaypointPosition.magnitude / 3f;
				}
				this.side = Mathf.Clamp(this.side, -1f, 1f);
				this.gas = 1f;
			}
		}
		if (this.side != 0f)
		{
			this.currentWheelAngle = Mathf.SmoothDamp(this.currentWheelAngle, (this.maxWheelAngle - this.maxWheelAngle * magnitude / 100f) * this.side, ref this.velocity, 0.2f * Time.timeScale);
		}
		else
		{
			// Centering uses a shorter smooth time than steering, and angles under 3 degrees snap
			// to zero.
			this.currentWheelAngle = Mathf.SmoothDamp(this.currentWheelAngle, 0f, ref this.velocity, 0.1f * Time.timeScale);
			if (Mathf.Abs(this.currentWheelAngle) < 3f)
			{
				this.currentWheelAngle = 0f;
			}
		}
		this.currentRPM = 0f;
		float movingEffect = magnitude / 100f;
		for (int i = 0; i < this.wheels.Length; i++)
		{
			if (this.wheels[i].driveWheel)
			{
				this.wheels[i].collider.motorTorque = this.power * this.gears[this.currentGear] * this.gas;
				this.currentRPM += this.wheels[i].collider.rpm;
			}
			if (this.wheels[i].steerWheel)
			{
				this.wheels[i].collider.steerAngle = this.currentWheelAngle;
			}
			if (!this.isAnAI)
			{
				// A 0/0 sign gives NaN, so with gas or rpm at zero this test fails. Otherwise full
				// brake applies when input opposes the wheel's spin. The AI car never sets
				// brakeTorque here.
				if (this.gas / Mathf.Abs(this.gas) == -this.wheels[i].collider.rpm / Mathf.Abs(this.wheels[i].collider.rpm))
				{
					this.wheels[i].collider.brakeTorque = this.breakPower;
				}
				else if (Mathf.Abs(this.side) < 0.1f && this.gas == 0f)
				{
					// A light holding brake when idle with steering near center.
					this.wheels[i].collider.brakeTorque = 200f;
				}
				else
				{
					this.wheels[i].collider.brakeTorque = 0f;
				}
			}
			// Sideways grip falls with speed and slip: at 20 units/s and slip 0 it is 0.024 -
			// 0.2*0.035 = 0.017.
			float sidewaysStiffness = (0.024f - movingEffect * 0.035f) * (1f - this.slip) * Time.timeScale;
			WheelFrictionCurve sidewaysFriction = this.wheels[i].collider.sidewaysFriction;
			sidewaysFriction.stiffness = sidewaysStiffness;
			this.wheels[i].collider.sidewaysFriction = sidewaysFriction;
			// Forward grip is 0.7 at slip 0 and 0.525 at slip 0.5.
			float forwardStiffness = 0.7f * (1f - this.slip / 2f) * Time.timeScale;
			WheelFrictionCurve forwardFriction = this.wheels[i].collider.forwardFriction;
			forwardFriction.stiffness = forwardStiffness;
			this.wheels[i].collider.forwardFriction = forwardFriction;
		}
		this.currentRPM /= this.driveWheels;
		this.enginePower = Mathf.Abs(this.currentRPM * this.gears[this.currentGear]);
		// At most one gear change per step.
		if (this.enginePower > this.maxPower && this.currentGear < this.gears.Length - 1)
		{
			this.currentGear++;
		}
		if (this.enginePower < this.minPower && this.currentGear > 0)
		{
			this.currentGear--;
		}
	}

	public virtual void Update()
	{
		if (!this.canStart)
		{
			this.gas = 0f;
			this.side = 0f;
		}
		if (!this.isAnAI)
		{
			// Speed shown as velocity magnitude times 5.5, truncated to an integer.
			int speed = (int)(this.rigidbody.velocity.magnitude * 5.5f);
			((GUIText)GameObject.Find("mphGUI").GetComponent(typeof(GUIText))).text = "KM / H   " + speed;
		}
		for (int i = 0; i < this.wheels.Length; i++)
		{
			RaycastHit hitInfo = default(RaycastHit);
			Transform wheelPref = this.wheels[i].wheelPref;
			Vector3 origin = this.wheels[i].collider.transform.TransformPoint(this.wheels[i].collider.center);
			// Casts down from the collider center over suspension plus radius. On a hit the model
			// rests one radius above the ground; otherwise it hangs at full suspension extension.
			if (Physics.Raycast(origin, -this.wheels[i].collider.transform.up, out hitInfo, this.wheels[i].collider.suspensionDistance + this.wheels[i].collider.radius))
			{
				wheelPref.position = hitInfo.point + this.wheels[i].collider.transform.up * this.wheels[i].collider.radius;
			}
			else
			{
				wheelPref.position = origin - this.wheels[i].collider.transform.up * this.wheels[i].collider.suspensionDistance;
			}
			wheelPref.rotation = this.wheels[i].collider.transform.rotation * Quaternion.Euler(this.wheels[i].rotationValue, this.wheels[i].collider.steerAngle, 0f);
			// rpm * 6 converts revolutions per minute into degrees per second.
			this.wheels[i].rotationValue += this.wheels[i].collider.rpm * 6f * Time.deltaTime;
			WheelHit hit = default(WheelHit);
			this.wheels[i].collider.GetGroundHit(out hit);
			// Skids need a Skidmarks object, a grounded wheel and sideways slip over 8 or forward
			// slip over 0.3, both scaled by timeScale.
			if (Mathf.Abs(hit.sidewaysSlip) > 8f * Time.timeScale && this.skid && this.wheels[i].collider.isGrounded || Mathf.Abs(hit.forwardSlip) > 0.3f * Time.timeScale && this.skid && this.wheels[i].collider.isGrounded)
			{
				// Passing the previous mark index joins consecutive marks; -1 starts a new strip.
				this.wheels[i].lastSkidmark = this.skid.AddSkidMark(hitInfo.point, hitInfo.normal, 1f, this.wheels[i].lastSkidmark);
				this.slip = Mathf.Abs(hit.sidewaysSlip) / 70f;
			}
			else
			{
				this.wheels[i].lastSkidmark = -1;
				this.slip = 0f;
			}
		}
	}

	public virtual void Main()
	{
	}
}
