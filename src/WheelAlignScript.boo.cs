/*
 * Keeps a visible wheel model matched to a wheel collider each frame. The model sits one radius
 * above the ground found by a raycast, or at full suspension drop if nothing is hit. It turns with
 * the collider's steering and spin, and the slip prefab is spawned wherever sideways slip is
 * large.
 */
using UnityEngine;

[System.Serializable]
public class WheelAlignScript : MonoBehaviour
{
	public WheelCollider CorrespondingCollider;		
	public GameObject		SlipPrefab;

	public float RotationValue = 0.0F;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		RaycastHit hit;
		
		var wheelPos = CorrespondingCollider.transform.TransformPoint(CorrespondingCollider.center);
		if (Physics.Raycast (wheelPos, -CorrespondingCollider.transform.up, out hit, CorrespondingCollider.suspensionDistance + CorrespondingCollider.radius)) {
			transform.position = hit.point + CorrespondingCollider.transform.up * CorrespondingCollider.radius;
		}
		else {
			transform.position = wheelPos - CorrespondingCollider.transform.up * CorrespondingCollider.suspensionDistance;
		}
		
        transform.rotation = CorrespondingCollider.transform.rotation * Quaternion.Euler(RotationValue, CorrespondingCollider.steerAngle, 0);

		// rpm times 6 gives degrees per second, because one turn per minute is 360 / 60 = 6
		// degrees per second.
		RotationValue += CorrespondingCollider.rpm * 6 * Time.deltaTime;
		
		WheelHit RaycastWheelhit;
		
    	CorrespondingCollider.GetGroundHit(out RaycastWheelhit);
    	
    	if(Mathf.Abs(RaycastWheelhit.sidewaysSlip) > 1.5f)
    	{
    		if(SlipPrefab)
    			Instantiate(SlipPrefab, RaycastWheelhit.point, Quaternion.identity);
    	}
	}
}
