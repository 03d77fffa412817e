// Replacement for Unity's mobile joystick asset: a script beside a GUITexture. A touch that
// begins on the texture is its finger until that touch ends, is cancelled or is gone; while held,
// position is the finger's offset from the texture's centre over half its size, each axis
// clamped to -1..1; released, position is zero.
using UnityEngine;

public class Joystick : MonoBehaviour
{
	public Vector2 position;
	int finger = -1;

	public bool IsFingerDown() => finger != -1;

	public virtual void Update()
	{
		var gui = guiTexture;
		bool held = false;
		foreach (var touch in Input.touches)
		{
			if (finger == -1 && touch.phase == TouchPhase.Began && gui.HitTest(touch.position)) finger = touch.fingerId;
			if (touch.fingerId != finger || touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) continue;
			held = true;
			var rect = gui.GetScreenRect();
			var half = new Vector2(rect.width / 2, rect.height / 2);
			position = new Vector2(Mathf.Clamp((touch.position.x - rect.x - half.x) / half.x, -1, 1), Mathf.Clamp((touch.position.y - rect.y - half.y) / half.y, -1, 1));
		}
		if (!held) (finger, position) = (-1, Vector2.zero);
	}
}
