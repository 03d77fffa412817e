/*
 * Scales and places a GUI texture's pixel inset for the current screen, reading the inset set in
 * the editor as a 1024 by 768 layout. Afterwards it turns on an attached Joystick component if
 * there is one.
 */
using UnityEngine;

[System.Serializable]
public class arrowsScaleAndPosition : MonoBehaviour
{
	public int posX;
	public int posY;
	public int width;
	public int height;
	
	
	// Use this for initialization
	public virtual void Start ()
	{
		// Start stores the editor inset once, so rePositionAndScale scales from these stored
		// values rather than from an inset it has already scaled.
		posX = (int)(gameObject.GetComponent(typeof(GUITexture)) as GUITexture).pixelInset.x;
		posY = (int)(gameObject.GetComponent(typeof(GUITexture)) as GUITexture).pixelInset.y;
		width = (int)(gameObject.GetComponent(typeof(GUITexture)) as GUITexture).pixelInset.width;
		height = (int)(gameObject.GetComponent(typeof(GUITexture)) as GUITexture).pixelInset.height;
		
		rePositionAndScale();
	
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
	
	}
	
	public virtual void rePositionAndScale ()
	{
		Rect inset;
		
		// The joystick keeps a square shape: its height is copied from the newly scaled width, so
		// it scales with screen width only.
		if(gameObject.name == "Single Joystick")
		{
		int newJoystickWidth 					= width * Screen.width / 1024;
		inset = guiTexture.pixelInset;
		inset.width 		= newJoystickWidth;
		guiTexture.pixelInset = inset;
		float newJoystickHeight 					= guiTexture.pixelInset.width;
		inset = guiTexture.pixelInset;
		inset.height 		= newJoystickHeight;
		guiTexture.pixelInset = inset;
		int newJoystickX 						= posX * Screen.width / 1024;
		inset = guiTexture.pixelInset;
		inset.x 			= newJoystickX;
		guiTexture.pixelInset = inset;
		int newJoystickY 						= posY * Screen.height / 768;
		inset = guiTexture.pixelInset;
		inset.y 			= newJoystickY;
		guiTexture.pixelInset = inset;
	
		}
		else
		{
		// Integer math truncates: posX 100 on a 1280-wide screen gives 100 * 1280 / 1024 = 125,
		// and posX 101 gives 126 rather than 126.25.
		int newX 					= posX * Screen.width / 1024;
		inset = guiTexture.pixelInset;
		inset.x 			= newX;
		guiTexture.pixelInset = inset;
		int newY 					= posY * Screen.height / 768;
		inset = guiTexture.pixelInset;
		inset.y 			= newY;
		guiTexture.pixelInset = inset;
		int newWidth 				= width * Screen.width / 1024;
		inset = guiTexture.pixelInset;
		inset.width 		= newWidth;
		guiTexture.pixelInset = inset;
		int newHeight 				= height * Screen.height / 768;
		inset = guiTexture.pixelInset;
		inset.height 		= newHeight;
		guiTexture.pixelInset = inset;
		}
		
		// The Joystick is enabled only after the inset has been resized, so it starts with the
		// scaled rectangle.
		if((gameObject.GetComponent(typeof(Joystick)) as Joystick) != null)
			(gameObject.GetComponent(typeof(Joystick)) as Joystick).enabled = true;
	}
}
