using UnityEngine;

[System.Serializable]
public class texturesAtlas
{
	/// <summary>
	/// Four car atlas textures, assigned in the inspector.
	/// </summary>
	public Texture2D[] carTextureAtlas	= 	new Texture2D[4];
}
