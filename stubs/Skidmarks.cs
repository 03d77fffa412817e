// Replacement for Unity's car skid-mark asset: keeps the marks in a bounded ring, each linked to
// the mark before it in its trail (lastIndex, -1 for a trail's first mark). Drawing them is the
// renderer's and is not rebuilt.
using UnityEngine;

public class Skidmarks : MonoBehaviour
{
	public struct Mark
	{
		public Vector3 position, normal;
		public float intensity;
		public int lastIndex;
	}

	public int maxMarks = 256;
	public Mark[] marks;
	int added;

	// Adds a mark after the trail's mark lastIndex (-1 starts a new trail); returns its index,
	// which the caller hands back on its next call.
	public int AddSkidMark(Vector3 pos, Vector3 normal, float intensity, int lastIndex)
	{
		if (marks == null) marks = new Mark[maxMarks];
		int index = added++ % marks.Length;
		marks[index] = new Mark { position = pos, normal = normal, intensity = intensity, lastIndex = lastIndex };
		return index;
	}
}
