/// <summary>
/// Tracks laps and finishing place for one car, and for the player's car also runs the end-of-race
/// screen. It sits on a child of the car, so transform.parent is the object that carries carMotor.
/// The trigger colliders "2ndCollider", "3rdCollider" and "1stCollider" must be crossed in that
/// order to count a lap. When currentLap reaches 4, the car claims the first free slot in
/// positionManager's pos array. For the player's car this also spawns endGui and the "housead"
/// resource, disables the driving controls, turns the car over to AI and handles the menu buttons.
/// For AI-driven cars, touching a non-Player trigger for more than a second makes FixedUpdate
/// reverse the car for about 1.1 s.
/// </summary>
[System.Serializable]
public class crashesCollision : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// While true, FixedUpdate forces reverse gas and steering; the Wait coroutine clears it.
    /// </summary>
    public bool returnBack;
    /// <summary>
    /// Time at which an AI car entered a non-Player trigger. OnTriggerStay measures from it, and
    /// OnTriggerExit resets it to 0.
    /// </summary>
    public float firstTouch;
    public float newSide;
    public int currentLap;
    /// <summary>
    /// Checkpoint progress: 0 expects "2ndCollider", 1 expects "3rdCollider" and 2 expects
    /// "1stCollider". Any hit out of this order is ignored.
    /// </summary>
    public int currentPointOfTrack;
    public bool spawn;
    public UnityEngine.GameObject endGui;
    /// <summary>
    /// Finishing place, 1 to 5; 0 means the car has not yet claimed a slot.
    /// </summary>
    public int pos;
    public UnityEngine.Texture2D playerTexture;
    public UnityEngine.GameObject playerOBJ;
    public bool spawned_ads;
    
    public crashesCollision()
    {
    }
    
    public virtual void Start()
    {
        this.spawned_ads = false;
        // Laps count from 1, and the label reads "LAP  1 / 3". currentLap reaching 4 therefore
        // means three laps are complete.
        this.currentLap = 1;
        ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("lapsGUI").GetComponent(typeof(UnityEngine.GUIText)))).text = (("LAP  " + this.currentLap) + " / 3");
        int i = 0;
        // Every instance scans all Player-tagged cars and keeps the last one whose isAnAI is
        // false. Each car can then tell whether its own parent is the player, so every tagged car
        // needs a carMotor.
        for (UnityEngine.GameObject[] cars = UnityEngine.GameObject.FindGameObjectsWithTag("Player"); i < cars.Length; i++)
        {
            if (!((carMotor)(cars[i].GetComponent(typeof(carMotor)))).isAnAI)
            {
                this.playerOBJ = cars[i];
            }
        }
        
    }
    
    public virtual void Update()
    {
        // Only the component on the player's car handles the finish menu. AI cars finishing change
        // nothing here.
        if (((this.currentLap >= 4) && (this.playerOBJ == this.transform.parent.gameObject)))
        {
            // spawned_ads ensures "housead" is instantiated once, even though this block runs
            // every frame after the finish.
            if ((!this.spawned_ads))
            {
                this.spawned_ads = true;
                UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("housead"));
            }
            
            int i = 0;
            UnityEngine.Touch[] touches = UnityEngine.Input.touches;
            // Each touch that began this frame is tested against all three buttons independently.
            for (; i < touches.Length; i++)
            {
                if ((touches[i].phase == UnityEngine.TouchPhase.Began))
                {
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("mainMenu").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        UnityEngine.Application.LoadLevel(1);
                    }
                    
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("nextTrack").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        // "nextTrack" loads the next scene index, except when the loaded level is
                        // 15, in which case it loads scene 3.
                        if ((UnityEngine.Application.loadedLevel != 15))
                        {
                            UnityEngine.Application.LoadLevel((UnityEngine.Application.loadedLevel + 1));
                        }
                        else
                        {
                            UnityEngine.Application.LoadLevel(3);
                        }
                        
                    }
                    
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("tryAgain").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        ((car_select)(UnityEngine.GameObject.Find("level_car_manager(Clone)").GetComponent(typeof(car_select)))).lastLevel = (UnityEngine.Application.loadedLevel + 1);
                        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
                    }
                    
                }
                
            }
            
        }
        
        // Repeats the three button checks for a left mouse press at the mouse position, so the
        // menu also works with a mouse.
        if ((((this.currentLap >= 4) && (this.playerOBJ == this.transform.parent.gameObject)) && UnityEngine.Input.GetMouseButtonDown(0)))
        {
            if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("mainMenu").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(UnityEngine.Input.mousePosition))
            {
                UnityEngine.Application.LoadLevel(1);
            }
            
            if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("nextTrack").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(UnityEngine.Input.mousePosition))
            {
                if ((UnityEngine.Application.loadedLevel != 15))
                {
                    UnityEngine.Application.LoadLevel((UnityEngine.Application.loadedLevel + 1));
                }
                else
                {
                    UnityEngine.Application.LoadLevel(3);
                }
                
            }
            
            if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("tryAgain").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(UnityEngine.Input.mousePosition))
            {
                ((car_select)(UnityEngine.GameObject.Find("level_car_manager(Clone)").GetComponent(typeof(car_select)))).lastLevel = (UnityEngine.Application.loadedLevel + 1);
                UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
            }
            
        }
        
        // Once the car completes its laps, it takes the first empty slot in the shared pos array;
        // the pos == 0 test stops it after one claim. If two cars have already finished, slots 0
        // and 1 are filled, so this car takes slot 2 and pos becomes 3. If all five slots are
        // filled, pos stays 0 and the search repeats each frame.
        if (((this.pos == 0) && (this.currentLap == 4)))
        {
            for (int i = 0; i < 5; i++)
            {
                if (((((positionInGame)(UnityEngine.GameObject.Find("positionManager").GetComponent(typeof(positionInGame)))).pos[i] == null) && (this.pos == 0)))
                {
                    ((positionInGame)(UnityEngine.GameObject.Find("positionManager").GetComponent(typeof(positionInGame)))).pos[i] = this.transform.parent.gameObject;
                    this.pos = (i + 1);
                }
                
            }
            
        }
        
        // Runs once, guarded by spawn, and after the slot claim earlier in this same Update, so
        // "place" + pos resolves to a name such as "place2".
        if ((((this.currentLap == 4) && (this.spawn == false)) && (this.playerOBJ == this.transform.parent.gameObject)))
        {
            UnityEngine.Object.Instantiate(this.endGui, this.endGui.transform.position, UnityEngine.Quaternion.Euler(0, 0, 0));
            ((UnityEngine.GUITexture)(UnityEngine.GameObject.Find(("place" + this.pos.ToString())).GetComponent(typeof(UnityEngine.GUITexture)))).texture = this.playerTexture;
            ((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("brake").GetComponent(typeof(UnityEngine.GUITexture)))).enabled = false;
            ((Joystick)(UnityEngine.GameObject.Find("brake").GetComponent(typeof(Joystick)))).enabled = false;
            ((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("gas").GetComponent(typeof(UnityEngine.GUITexture)))).enabled = false;
            ((Joystick)(UnityEngine.GameObject.Find("gas").GetComponent(typeof(Joystick)))).enabled = false;
            ((textureRotation)(UnityEngine.GameObject.Find("GUISW").GetComponent(typeof(textureRotation)))).enabled = false;
            ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("lapsGUI").GetComponent(typeof(UnityEngine.GUIText)))).enabled = false;
            ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("mphGUI").GetComponent(typeof(UnityEngine.GUIText)))).enabled = false;
            ((guiTextScale)(UnityEngine.GameObject.Find("lapsGUI").GetComponent(typeof(guiTextScale)))).enabled = false;
            ((guiTextScale)(UnityEngine.GameObject.Find("mphGUI").GetComponent(typeof(guiTextScale)))).enabled = false;
            ((carMotor)(this.transform.parent.gameObject.GetComponent(typeof(carMotor)))).isAnAI = true;
            this.spawn = true;
        }
        
    }
    
    public virtual void FixedUpdate()
    {
        // Reverse gas with steering = x / magnitude of the waypoint offset, plus 10% of the
        // current steering. An offset of (3, 0, 4) gives 0.6 plus 0.1 * side. A new Wait coroutine
        // starts on every fixed step while the flag holds, and the first to finish clears it.
        if ((this.returnBack == true))
        {
            ((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).gas = -1;
            ((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).side = ((((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).RelativeWaypointPosition.x / ((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).RelativeWaypointPosition.magnitude) + (((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).side * 0.1f));
            StartCoroutine(Wait());
        }
        
    }
    
    public virtual void OnTriggerEnter(UnityEngine.Collider coll)
    {
        // A lap is counted only after the two other checkpoints have been passed in order. The
        // label is not updated when the count reaches 4, because the race is over for that car.
        if ((((coll.collider.gameObject).name == "1stCollider") && (this.currentPointOfTrack == 2)))
        {
            this.currentPointOfTrack = 0;
            this.currentLap++;
            if (((this.currentLap != 4) && (this.playerOBJ == this.transform.parent.gameObject)))
            {
                ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("lapsGUI").GetComponent(typeof(UnityEngine.GUIText)))).text = (("LAP  " + this.currentLap) + " / 3");
            }
            
        }
        
        if ((((coll.collider.gameObject).name == "2ndCollider") && (this.currentPointOfTrack == 0)))
        {
            this.currentPointOfTrack++;
        }
        
        if ((((coll.collider.gameObject).name == "3rdCollider") && (this.currentPointOfTrack == 1)))
        {
            this.currentPointOfTrack++;
        }
        
        // For AI cars, any trigger not tagged Player, including the lap checkpoints, restarts the
        // contact timer.
        if ((((carMotor)(this.transform.parent.gameObject.GetComponent(typeof(carMotor)))).isAnAI && ((coll.collider.gameObject.tag) != "Player")))
        {
            this.firstTouch = UnityEngine.Time.time;
        }
        
    }
    
    public virtual void OnTriggerStay(UnityEngine.Collider coll)
    {
        // Marks an AI car as stuck after more than one second inside a trigger that is neither
        // tagged Player nor named "brackZone". If one trigger exits while another stays
        // overlapped, firstTouch is 0 and this check passes at once.
        if (((((carMotor)(this.transform.parent.gameObject.GetComponent(typeof(carMotor)))).isAnAI && (((coll.collider.gameObject).name != "brackZone")) && ((coll.collider.gameObject.tag) != "Player")) && ((UnityEngine.Time.time - this.firstTouch) > 1)))
        {
            this.returnBack = true;
            this.newSide = 0;
        }
        
    }
    
    public virtual void OnTriggerExit(UnityEngine.Collider coll)
    {
        if ((((carMotor)(this.transform.parent.gameObject.GetComponent(typeof(carMotor)))).isAnAI == true))
        {
            this.firstTouch = 0;
            this.newSide = ((carMotor)(this.transform.parent.GetComponent(typeof(carMotor)))).side;
        }
        
    }
    
    public virtual System.Collections.IEnumerator Wait()
    {
        // WaitForSeconds uses scaled time, so reversing lasts 1.1 s of game time.
        yield return new UnityEngine.WaitForSeconds(1.1f);
        this.returnBack = false;
    }
    
    public virtual void Main()
    {
    }
}
