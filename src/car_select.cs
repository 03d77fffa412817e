/// <summary>
/// Runs a car showroom that survives scene loads and animates one car in and the previous car out
/// each time the player taps. A tap or click advances carIndex cyclically and raises showCar. While
/// showCar holds, showTheNextCar runs each frame. It spawns the chosen prefab at "spawnNewCar" if
/// no object with that car's name exists, refreshes the icon textures, and eases the car toward
/// "carTarget" while spinning its wheels. It also slides the previous car toward "outsideScreen",
/// and once the new car is within 0.35 units it destroys the old one and stores the new one as
/// lastUsedCar. Everything is located by GameObject name, so the scene and prefab hierarchy names
/// must match the strings built here.
/// </summary>
[System.Serializable]
public class car_select : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Indexed first by carIndex, then by the child position of each icon under "GUI/icons" in
    /// showTexturesIcons.
    /// </summary>
    public textures[] textureCar;
    public texturesAtlas[] textureCarAtlas;
    public bool showCar;
    public int carIndex;
    public int circuitIndex;
    public int currentTextureIndex;
    public string[] carNames;
    public UnityEngine.GameObject[] carPrefabs;
    public UnityEngine.GameObject[] carInGamePrefabs;
    public float wheelsSpeed;
    public UnityEngine.GameObject lastUsedCar;
    /// <summary>
    /// Stays 0 until the first tap, so the very first car is shown without touching lastUsedCar,
    /// which has not been assigned yet.
    /// </summary>
    public int tap;
    public UnityEngine.Texture2D selectCircuitButton;
    private bool selectRace;
    public bool spawned;
    public UnityEngine.Texture2D[] racetextures;
    /// <summary>
    /// Set to loadedLevel + 1 by crashesCollision and positionInGame just before they reload the
    /// current level; this works because this object persists across the load.
    /// </summary>
    public int lastLevel;
    
    public car_select()
    {
        this.textureCar = new textures[6];
        this.textureCarAtlas = new texturesAtlas[6];
    }
    
    public virtual void Awake()
    {
        // Keeps this component and its lastLevel alive across scenes; levalCarManager only
        // instantiates its prefab when no "level_car_manager(Clone)" exists, which keeps a single
        // persistent copy.
        UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
    }
    
    public virtual void Start()
    {
        this.showCar = true;
        this.carIndex = 0;
        this.circuitIndex = 0;
        UnityEngine.Application.targetFrameRate = 60;
    }
    
    public virtual void Update()
    {
        // A first-finger touch that began this frame or a left mouse press counts as one tap.
        if ((((UnityEngine.Input.touches.Length > 0) && (UnityEngine.Input.touches[0].phase == UnityEngine.TouchPhase.Began)) || UnityEngine.Input.GetMouseButtonDown(0)))
        {
            this.tap++;
            // Wraps around the prefab list: with 4 prefabs, index 3 goes back to 0. carNames and
            // textureCar are read with the same index, so they need at least as many entries.
            this.carIndex = ((this.carIndex + 1) % this.carPrefabs.Length);
            this.showCar = true;
        }
        
        if (this.showCar)
        {
            this.showTheNextCar();
        }
        
    }
    
    public virtual void showTheNextCar()
    {
        if ((this.tap > 0))
        {
            // Lerp with t = 1.5 * deltaTime covers that fraction of the remaining gap each frame,
            // about 2.5% at 60 fps, so the old car eases off rather than arriving exactly.
            this.lastUsedCar.transform.position = UnityEngine.Vector3.Lerp(this.lastUsedCar.transform.position, UnityEngine.GameObject.Find("outsideScreen").transform.position, (1.5f * UnityEngine.Time.deltaTime));
        }
        
        UnityEngine.GameObject this_car;
        // The spawned car is renamed to its carNames entry, so it is created once per selection;
        // on later frames Find succeeds and the code only moves it.
        if ((UnityEngine.GameObject.Find(this.carNames[this.carIndex]) == null))
        {
            // Icons change once, at spawn time, not on every animation frame.
            this.showTexturesIcons();
            this_car = ((UnityEngine.GameObject)(UnityEngine.Object.Instantiate(this.carPrefabs[this.carIndex], UnityEngine.GameObject.Find("spawnNewCar").transform.position, UnityEngine.Quaternion.Euler(359.6514f, 194.5773f, 0.03982544f))));
            this_car.name = this.carNames[this.carIndex];
        }
        
        // Distance is measured in 3D, but the Lerp below keeps the car's own y, so only x and z
        // move toward the target.
        float distance = UnityEngine.Vector3.Distance(UnityEngine.GameObject.Find(this.carNames[this.carIndex]).transform.position, UnityEngine.GameObject.Find("carTarget").transform.position);
        if ((distance > 0.35f))
        {
            // Wheel spin scales with the remaining distance. At 60 fps, a distance of 2 gives 250
            // * 2 * 0.0167 ≈ 8.3, clamped to 5 degrees per frame, and a distance of 0.5 gives
            // about 2.1.
            this.wheelsSpeed = ((250 * distance) * UnityEngine.Time.deltaTime);
            this.wheelsSpeed = UnityEngine.Mathf.Clamp(this.wheelsSpeed, 0, 5);
            // Wheel paths follow the pattern name/nameBody/nameWheel_XX, so every car prefab must
            // use this exact child naming.
            UnityEngine.GameObject.Find((((this.carNames[this.carIndex] + "/") + this.carNames[this.carIndex]) + "Body/" + this.carNames[this.carIndex] + "Wheel_LB")).transform.Rotate((UnityEngine.Vector3.left * this.wheelsSpeed));
            UnityEngine.GameObject.Find((((this.carNames[this.carIndex] + "/") + this.carNames[this.carIndex]) + "Body/" + this.carNames[this.carIndex] + "Wheel_LF")).transform.Rotate((UnityEngine.Vector3.left * this.wheelsSpeed));
            UnityEngine.GameObject.Find((((this.carNames[this.carIndex] + "/") + this.carNames[this.carIndex]) + "Body/" + this.carNames[this.carIndex] + "Wheel_RB")).transform.Rotate((UnityEngine.Vector3.left * this.wheelsSpeed));
            UnityEngine.GameObject.Find((((this.carNames[this.carIndex] + "/") + this.carNames[this.carIndex]) + "Body/" + this.carNames[this.carIndex] + "Wheel_RF")).transform.Rotate((UnityEngine.Vector3.left * this.wheelsSpeed));
            UnityEngine.GameObject.Find(this.carNames[this.carIndex]).transform.position = UnityEngine.Vector3.Lerp(UnityEngine.GameObject.Find(this.carNames[this.carIndex]).transform.position, new UnityEngine.Vector3(UnityEngine.GameObject.Find("carTarget").transform.position.x, UnityEngine.GameObject.Find(this.carNames[this.carIndex]).transform.position.y, UnityEngine.GameObject.Find("carTarget").transform.position.z), (2.5f * UnityEngine.Time.deltaTime));
        }
        else
        {
            // Once the car is within 0.35 units, the previous car is removed, the arrived car
            // becomes the one to slide out on the next tap, and the per-frame calls stop until
            // another tap.
            UnityEngine.Object.Destroy(this.lastUsedCar);
            this.lastUsedCar = UnityEngine.GameObject.Find(this.carNames[this.carIndex]);
            this.showCar = false;
        }
    }
    
    public virtual void showTexturesIcons()
    {
        // i pairs each child of "GUI/icons", in transform order, with carTexture[i]; the array
        // needs at least as many entries as there are icons.
        int i = 0;
        UnityEngine.Transform icon;
        for (System.Collections.IEnumerator e = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(UnityEngine.GameObject.Find("GUI/icons").transform); e.MoveNext(); )
        {
            icon = ((UnityEngine.Transform)(e.Current));
            ((UnityEngine.GUITexture)(icon.gameObject.GetComponent(typeof(UnityEngine.GUITexture)))).texture = this.textureCar[this.carIndex].carTexture[i];
            UnityScript.Lang.UnityRuntimeServices.Update(e, icon);
            i++;
        }
    }
    
    public virtual void Main()
    {
    }
}
