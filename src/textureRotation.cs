/// <summary>
/// Draws aTexture in a screen-scaled box at the lower left and rotates it around a computed pivot
/// by an angle read each frame from the "Single Joystick" horizontal position. All sizes are scaled
/// from a 1024×768 reference using integer division.
/// </summary>
[System.Serializable]
public class textureRotation : UnityEngine.MonoBehaviour
{
    public UnityEngine.Vector2 CenterOfRotation;
    public UnityEngine.Matrix4x4 _matrixBackup;
    public UnityEngine.Texture2D aTexture;
    public UnityEngine.Rect _rect;
    public int rotation;
    
    public textureRotation()
    {
    }
    
    public virtual void Start()
    {
        // On a 2048×1536 screen, y = 1536 − 340 = 1196 and width = height = 600. The x offset is
        // replaced on the next lines.
        this._rect = new UnityEngine.Rect(0, (UnityEngine.Screen.height - ((170 * UnityEngine.Screen.height) / 768)), ((300 * UnityEngine.Screen.width) / 1024), ((300 * UnityEngine.Screen.height) / 768));
        float screenAspect = (UnityScript.Lang.UnityBuiltins.parseFloat(UnityEngine.Screen.width) / UnityScript.Lang.UnityBuiltins.parseFloat(1024));
        // x becomes 30 reference pixels scaled by width, so on a 2048-wide screen it is round(30 *
        // 2) = 60.
        this._rect.x = UnityEngine.Mathf.Round((30 * screenAspect));
        // Continuing that example, the pivot x = (60 + 600) / 2 + 30 = 360 and y = 1196 + 300 − 4
        // = 1492.
        this.CenterOfRotation = new UnityEngine.Vector2((((this._rect.x + this._rect.width) / 2) + (((15 * UnityEngine.Screen.width) / 1024))), (((this._rect.y + (this._rect.height / 2)) - (((2 * UnityEngine.Screen.height) / 768)))));
        UnityEngine.MonoBehaviour.print(this.CenterOfRotation);
    }
    
    public virtual void Update()
    {
        // The angle is joystick x / 2 * 40, truncated to int: x = 1 gives 20 degrees and x = −0.5
        // gives −10.
        this.rotation = ((int)(((((Joystick)(UnityEngine.GameObject.Find("Single Joystick").GetComponent(typeof(Joystick)))).position.x / 2) * 40)));
    }
    
    public virtual void OnGUI()
    {
        // The GUI matrix is saved here and restored after drawing, so the rotation does not affect
        // other OnGUI drawing.
        this._matrixBackup = UnityEngine.GUI.matrix;
        UnityEngine.GUIUtility.RotateAroundPivot(this.rotation, this.CenterOfRotation);
        UnityEngine.GUI.BeginGroup(this._rect);
        // Both sides use the width-based size, so the texture is drawn square; on an 800-wide
        // screen that is 300 * 800 / 1024 = 234.
        UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0, 0, ((300 * UnityEngine.Screen.width) / 1024), ((300 * UnityEngine.Screen.width) / 1024)), this.aTexture);
        UnityEngine.GUI.EndGroup();
        UnityEngine.GUI.matrix = this._matrixBackup;
    }
    
    public virtual void Main()
    {
    }
}
