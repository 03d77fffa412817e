/*
 * Checks the screen-size scripts by setting screen size and input, then reading back GUI rects,
 * font sizes, drawn textures and mesh data. The cases cover a GUI laid out for 1024x768, text
 * scaled by height, a steering-wheel texture that follows the joystick, and a repair button that
 * morphs a dented mesh back to its source.
 */
using UnityEngine;
using Xunit;

// GUI rescale, font scale, steering-wheel GUI, car repair.
public class ScreenTests
{
	public ScreenTests() => Host.Reset();

	[Fact]
	public void GuiRescalesFrom1024x768AndKeepsTheJoystickSquare()
	{
		(Screen.width, Screen.height) = (800, 600);
		foreach (var name in new[] { "arrow", "Single Joystick" })
		{
			var gui = new GameObject(name).AddComponent<GUITexture>();
			// 800/1024 and 600/768 are both 0.78125: 40 becomes 31.25, 30 becomes 23.4, 128
			// becomes 100 and 64 becomes 50, and the asserted rect holds them as 31, 23, 100 and
			// 50.
			gui.pixelInset = new Rect(40, 30, 128, 64);
			gui.gameObject.AddComponent<Joystick>().enabled = false;
			gui.gameObject.AddComponent<arrowsScaleAndPosition>();
		}
		Host.Frame();
		Assert.Equal(new Rect(31, 23, 100, 50), GameObject.Find("arrow").GetComponent<GUITexture>().pixelInset);
		// The joystick's height is set to its width, 100, so it stays square.
		Assert.Equal(new Rect(31, 23, 100, 100), GameObject.Find("Single Joystick").GetComponent<GUITexture>().pixelInset);
		// Joysticks that were disabled before rescaling are enabled afterwards.
		Assert.True(GameObject.Find("arrow").GetComponent<Joystick>().enabled && GameObject.Find("Single Joystick").GetComponent<Joystick>().enabled);
	}

	[Fact]
	public void FontScalesWithTheScreenHeight()
	{
		Screen.height = 600;
		var text = new GameObject("text").AddComponent<GUIText>();
		text.gameObject.AddComponent<guiTextScale>().scale = 32;
		Host.Frame();
		// 32 * 600/768 = 25.
		Assert.Equal(25, text.fontSize);
	}

	[Fact]
	public void SteeringWheelTurnsWithTheJoystick()
	{
		var stick = new GameObject("Single Joystick").AddComponent<GUITexture>();
		stick.pixelInset = new Rect(100, 100, 80, 80);
		stick.gameObject.AddComponent<Joystick>();
		var wheel = new GameObject("GUISW").AddComponent<textureRotation>();
		wheel.aTexture = new Texture2D();
		// The touch begins at the centre of the 80x80 joystick, (140, 140), then moves 60 pixels
		// right.
		Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(140, 140) } };
		Host.Frame();
		Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = new Vector2(200, 140) } };
		Host.Frames(2);
		Assert.Equal(new Rect(30, 768 - 170, 300, 300), wheel._rect);
		Assert.Equal(20, wheel.rotation);
		// The wheel is drawn once with a rotated matrix, and GUI.matrix is back at identity
		// afterwards.
		var drawn = Assert.Single(GUI.drawn);
		Assert.Same(wheel.aTexture, drawn.texture);
		Assert.NotEqual(Matrix4x4.identity, drawn.matrix);
		Assert.Equal(Matrix4x4.identity, GUI.matrix);
	}

	[Fact]
	public void RepairButtonMorphsTheMeshBackInAHundredSteps()
	{
		Vector3[] source = { new Vector3(0, 1, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1) };
		Vector3[] dented = { new Vector3(0, 0.5f, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 2) };
		var mesh = new Mesh { vertices = dented, normals = dented };
		var repair = new GameObject("car").AddComponent<carRepair>();
		repair.gameObject.AddComponent<MeshFilter>().mesh = mesh;
		repair.sourceMesh = new Mesh { vertices = source, normals = source };
		Host.Frame();
		(Input.mousePosition, Input.mouseButtonDown) = (new Vector3(900, 768 - 300, 0), true);
		Host.Frame();
		Assert.Equal(dented, mesh.vertices);
		(Input.mousePosition, Input.mouseButtonDown) = (new Vector3(900, 768 - 319, 0), true);
		Host.Frame();
		// Each step moves 1 percent of the way to the source: z goes from 2 to 1.99, and normal y
		// from 0.5 to 0.505.
		Assert.True(mesh.vertices[2] == new Vector3(0, 0, 1.99f) && mesh.normals[0] == new Vector3(0, 0.505f, 0));
		// 99 more frames complete the 100 steps and end exactly on the source.
		Host.Frames(99);
		Assert.Equal(source, mesh.vertices);
		Assert.Equal(source, mesh.normals);
		Assert.Empty(Debug.log);
		// A second press while a repair runs starts over from the mesh as it stands.
		mesh.vertices = mesh.normals = dented;
		foreach (var frames in new[] { 50, 101 })
		{
			(Input.mousePosition, Input.mouseButtonDown) = (new Vector3(900, 768 - 319, 0), true);
			Host.Frames(frames);
		}
		Assert.Equal(source, mesh.vertices);

		var other = new GameObject("other").AddComponent<carRepair>();
		other.gameObject.AddComponent<MeshFilter>().mesh = mesh;
		// A source mesh with 2 vertices does not match the 3-vertex mesh, so the repair is refused
		// with a log line.
		other.sourceMesh = new Mesh { vertices = new Vector3[2] };
		Host.Frame();
		Assert.Equal("Are you sure that your mesh filters are ready to morph?", Assert.Single(Debug.log));
	}
}
