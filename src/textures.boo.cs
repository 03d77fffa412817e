using UnityEngine;

[System.Serializable]
public class textures
{
	/// <summary>
	/// Four car textures, assigned in the inspector.
	/// </summary>
	public Texture2D[] carTexture	= 	new Texture2D[4];
}
