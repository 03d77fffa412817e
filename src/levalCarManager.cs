/// <summary>
/// Instantiates pref at the origin only when "level_car_manager(Clone)" is absent. This relies on
/// pref being named level_car_manager, because Unity adds "(Clone)" to instance names.
/// </summary>
[System.Serializable]
public class levalCarManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject pref;
    
    public levalCarManager()
    {
    }
    
    public virtual void Start()
    {
        if ((UnityEngine.GameObject.Find("level_car_manager(Clone)") == null))
        {
            UnityEngine.Object.Instantiate(this.pref, UnityEngine.Vector3.zero, UnityEngine.Quaternion.identity);
        }
        
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
