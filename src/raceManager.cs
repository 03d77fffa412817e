/// <summary>
/// Holds two public indices, carIndex and cartextureIndex, and has no behaviour of its own.
/// </summary>
[System.Serializable]
public class raceManager : UnityEngine.MonoBehaviour
{
    public int carIndex;
    public int cartextureIndex;
    
    public raceManager()
    {
    }
    
    public virtual void Start()
    {
    }
    
    public virtual void Update()
    {
    }
    
    public virtual void Main()
    {
    }
}
