// Stand-in for Unity's built-in components and assets. No physics and no rendering: what the
// engine would compute (a wheel's rpm and slip, a body's velocity) is plain state that the host
// sets; what the scripts hand the engine (torques, forces, texts, insets, textures) stays readable.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Mesh : Object
	{
		Vector3[] vertexArray = new Vector3[0], normalArray = new Vector3[0];
		// Like the engine, reading gives a copy; assigning replaces the mesh's data.
		public Vector3[] vertices { get => (Vector3[])vertexArray.Clone(); set => vertexArray = (Vector3[])value.Clone(); }
		public Vector3[] normals { get => (Vector3[])normalArray.Clone(); set => normalArray = (Vector3[])value.Clone(); }
		public int vertexCount => vertexArray.Length;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, centerOfMass;
		public bool freezeRotation;
		// Each force the scripts apply, with where it was applied.
		public readonly List<(Vector3 force, Vector3 position)> forces = new List<(Vector3, Vector3)>();
		public void AddForceAtPosition(Vector3 force, Vector3 position) => forces.Add((force, position));
	}

	public class Collider : Component { }

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Vector3 point, normal;
		public float forwardSlip, sidewaysSlip;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
	}

	// Touches the flat ground (y = 0) when it lies within suspensionDistance + radius below the
	// wheel's centre; rpm and the slips are set by the host, as the engine's physics would.
	public class WheelCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, suspensionDistance = 0.3f;
		public float motorTorque, brakeTorque, steerAngle, rpm;
		public float forwardSlip, sidewaysSlip;
		public WheelFrictionCurve forwardFriction, sidewaysFriction;

		public bool isGrounded => GetGroundHit(out _);

		public bool GetGroundHit(out WheelHit hit)
		{
			var c = transform.TransformPoint(center);
			hit = default;
			if (c.y < 0 || c.y > suspensionDistance + radius) return false;
			hit = new WheelHit { point = new Vector3(c.x, 0, c.z), normal = Vector3.up, forwardSlip = forwardSlip, sidewaysSlip = sidewaysSlip };
			return true;
		}
	}

	public static class Physics
	{
		// The flat ground at y = 0 is the only thing a ray can hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			var d = direction.normalized;
			float t = d.y < 0 && origin.y >= 0 ? origin.y / -d.y : float.PositiveInfinity;
			hit = t <= distance ? new RaycastHit { point = origin + d * t, normal = Vector3.up } : default;
			return t <= distance;
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;

		// The screen rectangle is the transform's position times the screen size plus pixelInset.
		public Rect GetScreenRect() =>
			new Rect(transform.position.x * Screen.width + pixelInset.x, transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
		public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}
}
