using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
	public	Transform	target;
	public	float		damping = 6.0f;
	public	bool		smooth = true;

	public virtual void LateUpdate ()
	{
		if (target)
		{
			if (smooth)
			{
				// Look at and dampen the rotation
				var rotation = Quaternion.LookRotation (target.position - transform.position);
				// Slerp fraction is deltaTime * damping: at 60 fps with damping 6, each frame
				// closes a tenth of the remaining angle.
				transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * damping);
			}
			else
			{
				// Just lookat
				transform.LookAt (target);
			}
		}
	}

	public virtual void Start ()
	{
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
}
