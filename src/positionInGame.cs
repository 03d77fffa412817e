/// <summary>
/// Manages the race scene: countdown, start signal, pause menu and the shared finishing-order
/// array. Start resets timeScale, creates the five-slot pos array that crashesCollision fills, and
/// starts the one-second countdown coroutine. Update shows 3, 2, 1 and then GO, lets every
/// Player-tagged car start, and hides the text 0.75 s later. A pause button freezes time and spawns
/// the pause GUI; its mainMenu, restart and resume buttons are checked only while timeScale is 0.
/// </summary>
[System.Serializable]
public class positionInGame : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Finishing order: index 0 is first place. Each car's crashesCollision writes itself into the
    /// first empty slot.
    /// </summary>
    public UnityEngine.GameObject[] pos;
    /// <summary>
    /// Advanced from 0 to 3 by startCountDown; Update turns it into the countdown text.
    /// </summary>
    public int seconds;
    public UnityEngine.GameObject prefabGUI;
    
    public positionInGame()
    {
    }
    
    public virtual void Start()
    {
        // timeScale is global and survives scene loads, and the pause menu sets it to 0, so each
        // race begins unpaused.
        UnityEngine.Time.timeScale = 1;
        this.pos = new UnityEngine.GameObject[5];
        StartCoroutine(startCountDown());
    }
    
    public virtual void Update()
    {
        int i = 0;
        UnityEngine.Touch[] touches = UnityEngine.Input.touches;
        for (; i < touches.Length; i++)
        {
            if ((touches[i].phase == UnityEngine.TouchPhase.Began))
            {
                if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("pause").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                {
                    // "housead" is instantiated on every pause tap, while the pause GUI itself is
                    // guarded against duplicates.
                    UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("housead"));
                    // Unity's implicit bool on GameObject is false for null, so this is true when
                    // no pause GUI exists yet.
                    if ((!UnityEngine.GameObject.Find("guiPause(Clone)")))
                    {
                        UnityEngine.Time.timeScale = 0;
                        UnityEngine.Object.Instantiate(this.prefabGUI, this.prefabGUI.transform.position, UnityEngine.Quaternion.identity);
                    }
                    
                }
                
                // The same touch that paused the game is also tested against the menu buttons in
                // this frame, because timeScale is already 0.
                if ((UnityEngine.Time.timeScale == 0))
                {
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("mainMenu").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        UnityEngine.Time.timeScale = 1;
                        UnityEngine.Application.LoadLevel(1);
                    }
                    
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("restart").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        ((car_select)(UnityEngine.GameObject.Find("level_car_manager(Clone)").GetComponent(typeof(car_select)))).lastLevel = (UnityEngine.Application.loadedLevel + 1);
                        UnityEngine.Time.timeScale = 1;
                        UnityEngine.Application.LoadLevel(UnityEngine.Application.loadedLevel);
                    }
                    
                    if (((UnityEngine.GUITexture)(UnityEngine.GameObject.Find("resume").GetComponent(typeof(UnityEngine.GUITexture)))).HitTest(touches[i].position))
                    {
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("housead(Clone)"));
                        UnityEngine.Time.timeScale = 1;
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("guiPause(Clone)"));
                    }
                    
                }
                
            }
            
        }
        
        // seconds 0, 1 and 2 display "3", "2" and "1".
        if ((this.seconds != 3))
        {
            ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("countDown").GetComponent(typeof(UnityEngine.GUIText)))).text = ((3 - this.seconds)).ToString();
        }
        else
        {
            ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("countDown").GetComponent(typeof(UnityEngine.GUIText)))).text = "GO";
            // Runs every frame once GO is reached: it sets canStart again on each car and starts
            // another waitAndDestroy, and each one hides the text 0.75 s later.
            int j = 0;
            for (UnityEngine.GameObject[] cars = UnityEngine.GameObject.FindGameObjectsWithTag("Player"); j < cars.Length; j++)
            {
                ((carMotor)(cars[j].GetComponent(typeof(carMotor)))).canStart = true;
            }
            
            StartCoroutine(waitAndDestroy());
        }
        
    }
    
    public virtual System.Collections.IEnumerator startCountDown()
    {
        while ((this.seconds < 3))
        {
            // WaitForSeconds uses scaled time, so pausing during the countdown halts it.
            yield return new UnityEngine.WaitForSeconds(1);
            this.seconds++;
        }
    }
    
    public virtual System.Collections.IEnumerator waitAndDestroy()
    {
        yield return new UnityEngine.WaitForSeconds(0.75f);
        ((UnityEngine.GUIText)(UnityEngine.GameObject.Find("countDown").GetComponent(typeof(UnityEngine.GUIText)))).enabled = false;
    }
    
    public virtual void Main()
    {
    }
}
