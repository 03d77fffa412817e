/// <summary>
/// Sets the attached GUIText's font size once at start, relative to a 768-pixel-high screen; scale
/// 20 at height 1536 gives 40 (integer division).
/// </summary>
[System.Serializable]
public class guiTextScale : UnityEngine.MonoBehaviour
{
    public int scale;
    
    public guiTextScale()
    {
    }
    
    public virtual void Start()
    {
        this.rePositionAndScale();
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void rePositionAndScale()
    {
        ((UnityEngine.GUIText)(this.gameObject.GetComponent(typeof(UnityEngine.GUIText)))).fontSize = ((this.scale * UnityEngine.Screen.height) / 768);
    }
    
    public virtual void Main()
    {
    }
}
