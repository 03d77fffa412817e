/// <summary>
/// Stretches the attached GUITexture to cover the screen, then loads scene 1 on any new touch or
/// left mouse press.
/// </summary>
[System.Serializable]
public class menuTexture : UnityEngine.MonoBehaviour
{
    public menuTexture()
    {
    }
    
    public virtual void Start()
    {
        // The size is one pixel larger than the screen in each direction.
        int screen_width = (UnityEngine.Screen.width + 1);
        UnityEngine.Rect rec_w;
        // pixelInset is a Rect struct, so it is copied, changed and assigned back; editing the
        // property directly would not change the texture.
        rec_w = ((UnityEngine.GUITexture)(this.gameObject.GetComponent(typeof(UnityEngine.GUITexture)))).pixelInset;
        rec_w.width = screen_width;
        ((UnityEngine.GUITexture)(this.gameObject.GetComponent(typeof(UnityEngine.GUITexture)))).pixelInset = rec_w;
        int screen_height = (UnityEngine.Screen.height + 1);
        UnityEngine.Rect rec_h;
        // The inset is read again after the width write, so the height update keeps the new width.
        rec_h = ((UnityEngine.GUITexture)(this.gameObject.GetComponent(typeof(UnityEngine.GUITexture)))).pixelInset;
        rec_h.height = screen_height;
        ((UnityEngine.GUITexture)(this.gameObject.GetComponent(typeof(UnityEngine.GUITexture)))).pixelInset = rec_h;
    }
    
    public virtual void Update()
    {
        int i = 0;
        UnityEngine.Touch[] touches = UnityEngine.Input.touches;
        for (; i < touches.Length; i++)
        {
            if ((touches[i].phase == UnityEngine.TouchPhase.Began))
            {
                UnityEngine.Application.LoadLevel(1);
            }
            
        }
        
        if (UnityEngine.Input.GetMouseButtonDown(0))
        {
            UnityEngine.Application.LoadLevel(1);
        }
        
    }
    
    public virtual void Main()
    {
    }
}
