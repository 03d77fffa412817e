/*
 * Morphs a deformed mesh back toward a reference mesh over many frames when the Repair button is
 * pressed. setMesh records position and normal differences for each vertex that differs, then
 * starts morphing, which adds one hundredth of each difference per pass and writes the arrays back
 * after each pass. Pressing the button again restarts from the current shape. Both meshes must
 * share vertex count and order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityScript.Lang;
using UnityEngine;

/// <summary>
/// One changed vertex: its index and its full position and normal offsets toward the source mesh.
/// </summary>
[Serializable]
public class cellVar
{
	public int index;

	public Vector3 vert;

	public Vector3 norm;

	public cellVar()
	{
	}
}

[Serializable]
public class carRepair : MonoBehaviour
{
	private Mesh currentMesh;

	public Mesh sourceMesh;

	private int meshLength;

	private int progress;

	private UnityScript.Lang.Array deltaMesh = new UnityScript.Lang.Array();

	public virtual void Start()
	{
		this.currentMesh = ((MeshFilter)this.GetComponent(typeof(MeshFilter))).mesh;
		this.meshLength = this.currentMesh.vertexCount;
		// Only warns; the morph still indexes source vertices by current indices.
		if (this.meshLength != this.sourceMesh.vertexCount)
		{
			UnityEngine.Debug.Log("Are you sure that your mesh filters are ready to morph?");
		}
	}

	public virtual IEnumerator setMesh()
	{
		this.deltaMesh.Clear();
		int lastI = 0;
		for (int i = 0; i < this.meshLength; i++)
		{
			if (this.currentMesh.vertices[i] != this.sourceMesh.vertices[i])
			{
				cellVar cell = new cellVar();
				cell.index = i;
				cell.vert = this.sourceMesh.vertices[i] - this.currentMesh.vertices[i];
				cell.norm = this.sourceMesh.normals[i] - this.currentMesh.normals[i];
				this.deltaMesh.Push(cell);
			}
			// Yields a frame after every 30 or so vertices to spread the comparison.
			if (i > lastI + 30)
			{
				lastI = i;
				yield return typeof(WaitForEndOfFrame);
			}
		}
		// 100 passes of 1/100 each cover the full offset: a 0.5 difference moves 0.005 per pass.
		this.StartCoroutine_Auto(this.morphing(100));
	}

	public virtual IEnumerator morphing(int incProgress)
	{
		this.progress = 0;
		Vector3[] tempVerts = this.currentMesh.vertices;
		Vector3[] tempNormals = this.currentMesh.normals;
		int lastI = 0;
		while (this.progress < incProgress)
		{
			int i = 0;
			while (i < this.deltaMesh.length)
			{
				cellVar cell = (cellVar)this.deltaMesh[i];
				tempVerts[cell.index] = tempVerts[cell.index] + cell.vert / 100f;
				tempNormals[cell.index] = tempNormals[cell.index] + cell.norm / 100f;
				if (i > lastI + 30)
				{
					lastI = i;
					yield return typeof(WaitForEndOfFrame);
				}
				i++;
			}
			// Writing the arrays back is what makes each pass visible.
			this.currentMesh.vertices = tempVerts;
			this.currentMesh.normals = tempNormals;
			this.progress++;
			yield return typeof(WaitForEndOfFrame);
		}
	}

	public virtual void OnGUI()
	{
		if (GUI.Button(new Rect(850f, 310f, 100f, 18f), "Repair"))
		{
			// Stops a repair already under way so two coroutines don't add offsets to the same
			// mesh.
			this.StopAllCoroutines();
			this.StartCoroutine_Auto(this.setMesh());
		}
	}

	public virtual void Main()
	{
	}
}
