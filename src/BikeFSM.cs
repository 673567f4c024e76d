/*
 * Moves the player's car and handles its damage, power-ups and game-ending sequences. FixedUpdate
 * reads the Speeding, EmptyGas and BrokeTheLaw flags to push speed toward top speed or cruising
 * speed, or to wind it down to a stop. It then sets the rigidbody velocity from that speed plus
 * accelerometer steering while in a running or turning state. MyStart must run before the first
 * physics step because it caches the transform that FixedUpdate moves, and SetTheselectedCartoRide
 * must run before any hit because it fills the health indicator array that OnCollisionEnter
 * switches off. Zero health, breaking the law or skipping the gas purchase each start a coroutine
 * that brings in the police vehicle and ends the game through GameGUIFSM.
 */
using UnityEngine;
using System.Collections;

public class BikeFSM : MonoBehaviour
{
#region public members
    // Length of invincibillity for this bike
    public float invinsibleTime = 3.0f;
    /// <summary>
    /// When true, OnCollisionEnter returns at once, so obstacles and bullets neither cost health
    /// nor trigger any ending.
    /// </summary>
    public bool godTests = false;
    public AudioClip engineSound;
    public AudioClip SpeedengineSound;
    public AudioClip crashSound;
    public AudioClip invincibleSound;
    public AudioClip PowerUp_Health;
    public Animator loco;
    public Vehicle Police_ref;
    public GameObject HiSpeedParticleEffect;
#endregion

#region private members

    /// <summary>
    /// Backing field for EnergyTime; ActivateInvincible adds invinsibleTime to it on each
    /// activation, so repeated pickups stack, and StopInvinciblity sets it back to 0.
    /// </summary>
    float m_EnergyTime;
    bool isInvincibleActivated;
    public float accelerationrotation = 20.0f;
    public float speed = 10.0f;
    public float maxSpeed = 7500.0f;
    public float acceleration = 10.0F;
    public float centerOnTrack = 50.0f;
    public float overTakeDistance =  40.0F;
    public float trackChangeSpeed =  10.0F;
    /// <summary>
    /// Starts at 2, and MyStart sets it to 2 again.
    /// </summary>
    int m_TrackNum = 2;
    private Vector3 constantForwardVelocity = Vector3.zero;
    private Vector3 constantTrackChangeVelocity = Vector3.zero;
    private Vector3 totalVelocity = Vector3.zero;
    /// <summary>
    /// Cruising speed. MyStart overwrites this default with the inspector value of speed, and the
    /// non-speeding branch of FixedUpdate settles speed back to it.
    /// </summary>
    float startSpeed= 100.0F;
    /// <summary>
    /// Speed the car starts from in MyStart, so it accelerates from near rest up to startSpeed.
    /// </summary>
    int ScratchSpeed = 20;
    bool multiPickTests =  true;
    Vector3 curRot = Vector3.zero;
    Vector3 curPos = Vector3.zero;
    Vector3 vec = Vector3.zero;
    /// <summary>
    /// Shared Euler-angle buffer: the steering tilt, the spin-out while stopping and BoughtTheGas
    /// each read the current rotation into it, change y, and write it back.
    /// </summary>
    Vector3 rottotilt = Vector3.zero;

    /// <summary>
    /// Drives the movement switch in FixedUpdate; only the Running, turn and Jump states move the
    /// car there.
    /// </summary>
    public BikeFSM.BikeState _State = BikeFSM.BikeState.None;
    public bool isCrashed = false;
    private bool _jumping = false;
    private bool speeding = false;
    public GameObject[] CarstoRide;
    public GameObject[] F1CarFrontTyres;
    /// <summary>
    /// Health left on the current car. SetTheselectedCartoRide sets it to HealthCountValue, and
    /// each obstacle hit lowers it by one.
    /// </summary>
    public int HealthCount =  10;
    /// <summary>
    /// Starting health for the chosen car, set per car in SetTheselectedCartoRide; it is also the
    /// length of healthIndicatorFillers.
    /// </summary>
    public int HealthCountValue = 10;
    public Texture[] HealthDamageTextures;
    public Mesh[] HealthDamageCarMesh;

    Transform myTransform;
    /// <summary>
    /// Undamaged texture cached when the car is chosen, so SetHealthyTexture can undo the damage
    /// textures applied in OnCollisionEnter.
    /// </summary>
    private Texture HealthYCarTextureTemp;
    private Mesh HealthYCarMeshTemp;

    public GameObject[] HealthIndicatorsOfCars; //holds the health indicator of cars
    public AudioClip GameEndPoliceSound;

    public VehicleManager vehicleManager;
    public bool BumperActive;
    public bool ThunderEffect;
    public GameObject Bumper;
    public AudioClip CrashHitSound;
    public AudioClip[] RadioSounds;
    public Material Invmaterial;
    public Transform Walls;
    bool RadioStart;
    int RadioCheckCount;
    int RadioCount;
    /// <summary>
    /// One UI object per health point, in the child order of the chosen health indicator.
    /// HealthCountIndicatorsSet lights them from index 0 up, and each hit switches off the one at
    /// the new HealthCount.
    /// </summary>
    GameObject[] healthIndicatorFillers;
    /// <summary>
    /// True for 0.1 s after an unshielded obstacle hit, then cleared by waitStopShake through
    /// Invoke.
    /// </summary>
    public bool ShakeTime;
    float x;
    /// <summary>
    /// Set when a bumper shield is requested during invincibility; DeactivateInvincibility or
    /// StopInvinciblity then applies the shield.
    /// </summary>
    bool AddShield;
    public bool EmptyGas;
    public bool BrokeTheLaw;
    bool CanGo;
    public bool EndByGas;
    /// <summary>
    /// Set when invincibility is requested while the bumper is up; RemoveBumperShield then applies
    /// it.
    /// </summary>
    bool AddInv;
    /// <summary>
    /// Only z is ever written, so the walls follow the car along the track while x and y stay at 0.
    /// </summary>
    Vector3 Wallspos = Vector3.zero;

    /// <summary>
    /// Body material cached when the car is chosen, so MakeCarGhost(false) can swap back from the
    /// invincibility material.
    /// </summary>
    Material TempMaterial;
    Material TempMaterialTyres;
    #endregion
    #region public properties
    public float EnergyTime
    {
        get { return m_EnergyTime; }
        set { m_EnergyTime = value; }
    }

    public bool IsInvincibleActivated
    {
        get {return isInvincibleActivated;}
        set { isInvincibleActivated = value;}
    }

    public BikeFSM.BikeState State
    {
        get { return _State; }
        set { _State = value; }
    }

    public int TrackNum
    {
        get { return m_TrackNum; }
        set { m_TrackNum = value; }
    }

    public bool Jumping
    {
        get { return _jumping; }
        set {_jumping=value; }
    }
    public bool Speeding
    {
        get { return speeding; }
        set {speeding = value; }
    }
    #endregion

    #region methods

    /// <summary>
    /// Snaps to the running state, caches the transform used by FixedUpdate, and keeps the
    /// inspector speed as the cruising target before dropping speed to ScratchSpeed. With speed 100
    /// in the inspector, startSpeed becomes 100 and speed becomes 20.
    /// </summary>
    public void MyStart()
    {

        PlayRunningAnim();
        myTransform = transform;
        TrackNum = 2;
        startSpeed = speed;
        speed = ScratchSpeed;
    }
    /// <summary>
    /// Only Running, RightTurn, LeftTurn and Jump change movement in FixedUpdate; None, PeelThrow
    /// and Death fall through with no velocity update.
    /// </summary>
    public enum BikeState
    {
        None,
        Running,
        RightTurn,
        LeftTurn,
        Jump,
        PeelThrow,
        Death,
    }

    public  void PlayRadioSounds()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Length
        // - 1 can be picked; an empty RadioSounds array would throw here.
        AudioSource.PlayClipAtPoint(RadioSounds[Random.Range(0, RadioSounds.Length)], transform.position);
    }

    void RadioChecker() {
        // Number of physics steps until the next radio clip, from 300 to 699. At a 0.02 s fixed
        // step, 300 steps is about 6 seconds.
        RadioCheckCount = Random.Range(300, 700);
    }

    // update the constant forward velocity while driving
    private void FixedUpdate()
    {
        // Once the game has ended, nothing here runs, including the wall follow at the end.
        if (!GameGUIFSM.GameEnd) {
            // GameRestart and the ending coroutines set isCrashed, which freezes all steering and
            // speed changes until BoughtTheGas clears it.
            if (isCrashed) {
                return;
            }
            #region Chercker For Radio
            if (!RadioStart) {
                RadioChecker();
                RadioStart = true;
            }
            // Counts physics steps since the last clip; when the count passes the drawn limit, a
            // clip plays, the counter resets and a new limit is drawn.
            RadioCount++;
            if (RadioCount > RadioCheckCount) {
                PlayRadioSounds();
                RadioCount = 0;
                RadioChecker();
                gameObject.audio.volume = Random.Range(0.3f, 1f);
            }

            #endregion

            curRot = myTransform.rotation.eulerAngles;
            curPos = myTransform.position;

            float fov = Camera.main.fieldOfView;
            // Boost branch: each step closes 2% of the gap to maxSpeed, so from 100 toward 7500
            // speed becomes 100 + 0.02 * 7400 = 248, and the camera widens toward 60 degrees.
            if (Speeding && !EmptyGas && !BrokeTheLaw) {

                speed = Mathf.Lerp(speed,maxSpeed,0.02f);

                fov = Mathf.Lerp(fov, 60.0f, 2 * Time.deltaTime);

                Camera.main.fieldOfView = fov;
                


                // The boost clip is restarted only when another clip is set or nothing plays, and
                // the particle effect is enabled only on such a step, so it is not toggled every
                // frame.
                if (State != BikeState.Jump) {
                    if (audio.clip != SpeedengineSound || !audio.isPlaying) {
                        audio.clip = SpeedengineSound;
                        audio.Play();
                        audio.volume = 1.0f;

                        if (!HiSpeedParticleEffect.activeSelf) {
                            HiSpeedParticleEffect.SetActive(true);
                            HiSpeedParticleEffect.particleSystem.playbackSpeed = 2.0f;
                        }

        
                    }
                }
            }
            else if (Speeding && EmptyGas || BrokeTheLaw) {
                

                if (HiSpeedParticleEffect.activeSelf)
                {
                        HiSpeedParticleEffect.SetActive(false);
                    }
                
                // Wind-down: above 101 speed drops by 5 to 9 per step with the engine paused;
                // between 22 and 101 it keeps dropping while y rises 1 degree per step; at 21 or
                // below GameRestart stops the car.
                if (speed > 101) {

                    speed -= Random.Range(5, 10);
                    audio.Pause();
                }
                else if (speed > 21) {
                    speed -= Random.Range(5, 10);
                    rottotilt.y = rottotilt.y + 1;
                    myTransform.rotation = Quaternion.Euler(rottotilt);
                } else {
                    GameRestart();
                }

            }
            else {

                if (HiSpeedParticleEffect.activeSelf)
                {
                    HiSpeedParticleEffect.SetActive(false);
                }


                // Below cruising speed the target is startSpeed + 200 so the approach does not
                // stall near startSpeed. With startSpeed 100 and speed 20: 20 + 0.01 * 280 = 22.8.
                // Once it passes startSpeed, the next branch clamps it.
                if (speed < startSpeed && !EmptyGas && !BrokeTheLaw)
                {
                   
                        speed = Mathf.Lerp(speed, startSpeed + 200, 0.01f);
                        if (audio.clip != engineSound || !audio.isPlaying) {
                            audio.clip = engineSound;
                            audio.Play();
                        audio.volume = 0.8f;
                        }
                } else if (!EmptyGas && !BrokeTheLaw) {
                    speed = startSpeed;
                    if (fov > 50)
                    {
                        fov -= 2 * Time.deltaTime;
                        Camera.main.fieldOfView = fov;
                    }
                    
                    if (audio.clip != engineSound || !audio.isPlaying) {
                        audio.clip = engineSound;
                        audio.Play();
                        audio.volume = 0.8f;
                    }
                } else {
                    audio.Pause();
                    if (speed > 101) {

                        speed -= Random.Range(5, 10);
                    }
                    else if (speed > 21)
                    {
                        speed -= Random.Range(5, 10);
                        rottotilt.y = rottotilt.y + 1;
                        myTransform.rotation = Quaternion.Euler(rottotilt);
                    }
                    else {
                        GameRestart();
                    }
                }
            }

            myTransform.rotation = Quaternion.Euler(curRot);
            myTransform.position = curPos;

            switch (State)
            {
                // do nothing
                case BikeFSM.BikeState.None:
                    break;

                case BikeFSM.BikeState.Running:
                case BikeFSM.BikeState.RightTurn:
                case BikeFSM.BikeState.LeftTurn:
                    // Speed is in units per second before the deltaTime scaling below. Inside
                    // FixedUpdate deltaTime is the fixed step, so speed 100 at 0.02 s gives a
                    // forward velocity of 2.
                    constantForwardVelocity = Vector3.forward * speed;

                   
                    // Past 6 units from the centre, steering is ignored and x moves 0.1 back
                    // toward the centre each step: |x| / (x * 10) is ±0.1. From x = 6.5 it goes to
                    // 6.4. x cannot be 0 here, so there is no division by zero.
                    if (Mathf.Abs(myTransform.position.x) > 6.0f) // if it is out of the track
                    {
                        constantTrackChangeVelocity = Vector3.zero;

                        vec = myTransform.position;
                        vec.x = vec.x - (Mathf.Abs(myTransform.position.x) / (myTransform.position.x * 10));

                        myTransform.position = vec;
                    }
                    else
                    {
                        // Lateral velocity comes from the device's sideways tilt, so a level
                        // device drives straight.
                        constantTrackChangeVelocity = Vector3.right * (Input.acceleration.x * trackChangeSpeed);
                    }
                   

                    rottotilt = myTransform.rotation.eulerAngles;
                    // Yaw follows the same tilt; with accelerationrotation 20, full tilt (x = 1)
                    // turns the car 6 degrees.
                    rottotilt.y = Input.acceleration.x * (accelerationrotation * 0.3f);
                    myTransform.rotation = Quaternion.Euler(rottotilt);

                    

                    totalVelocity = constantForwardVelocity + constantTrackChangeVelocity;
                    totalVelocity *= Time.deltaTime;
                    rigidbody.velocity = totalVelocity;

                    // Cleared after use so a stale steering value never carries into a step that
                    // skips the assignment above.
                    constantTrackChangeVelocity = Vector3.zero;
                    break;

                case BikeFSM.BikeState.Jump:
                    // Extra downward force on each physics step of the jump, which shortens the
                    // arc started by the 95-unit impulse in PlayJumpAnim.
                    rigidbody.AddForce(-Vector3.up * 50, ForceMode.Force);
                    break;

                default:
                    break;
            }

            Wallspos.z = myTransform.position.z;
            Walls.position = Wallspos;
        }
    }

    /// <summary>
    /// Lights fillers 0 to count - 1; count must not exceed the length of healthIndicatorFillers,
    /// and every slot in that range must hold an object.
    /// </summary>
    void HealthCountIndicatorsSet(int count)
    {
        for (int i = 0; i < count; i++)
        {
           healthIndicatorFillers[i].SetActive(true);
        }
    }

    /// <summary>
    /// Restores the full-health visuals: it relights HealthCountValue fillers and puts back the
    /// texture cached at car selection, and for car 4 the undamaged mesh as well, since that car
    /// also swaps meshes when damaged.
    /// </summary>
    public void SetHealthyTexture()
    {
        AudioSource.PlayClipAtPoint(PowerUp_Health, transform.position);
        HealthCountIndicatorsSet(HealthCountValue);
        if (GameGUIFSM.ActiveCarNum == 4)
        {
            CarstoRide[GameGUIFSM.ActiveCarNum].GetComponent <MeshFilter> ().mesh = HealthYCarMeshTemp;
        }
        CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture = HealthYCarTextureTemp;
    }
    /// <summary>
    /// Sets up the car picked in GameGUIFSM.ActiveCarNum: collider, acceleration, top speed, health
    /// and its UI indicator, and bumper placement. ActiveCarNum must be 0 to 4; any other value
    /// skips the switch and leaves healthIndicatorFillers unset, so the health calls at the end
    /// would fail.
    /// </summary>
    public void SetTheselectedCartoRide()
    {
        CarstoRide[GameGUIFSM.ActiveCarNum].SetActive(true);
        BoxCollider m_collider = (BoxCollider)collider;
        HealthYCarTextureTemp = CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture;

        switch(GameGUIFSM.ActiveCarNum)
        {
            case 0:
                //collider 
                m_collider.center = new Vector3(0.1f,1.1f,0);
                m_collider.size = new Vector3(2.0f,2.0f,4.1f);
            //param
                acceleration = 2.5f;
                maxSpeed = 6500.0f;
                HealthCountValue = 6;
           
                HealthIndicatorsOfCars[0].SetActive(true);
                GameGUIFSM.Instance.HealthIndicator = HealthIndicatorsOfCars[0];
                Debug.Log(HealthIndicatorsOfCars[0].transform.childCount);

                healthIndicatorFillers = new GameObject[HealthCountValue];
                // Indicator children go into fillers at their own child index, and the child named
                // "Love" becomes the blink symbol instead. Filler children must sit at indices
                // below HealthCountValue, and a "Love" child placed before them leaves a null
                // slot.
                for (int i = 0; i < HealthIndicatorsOfCars[0].transform.childCount; i ++) {
                    

                    if (HealthIndicatorsOfCars[0].transform.GetChild(i).gameObject.name != "Love") {
                        Debug.Log("working");
                        healthIndicatorFillers[i] = HealthIndicatorsOfCars[0].transform.GetChild(i).gameObject;
                    } else {
                        GameGUIFSM.Instance.HealthLoveSymbol = HealthIndicatorsOfCars[0].transform.GetChild(i).gameObject;
                    }

                }
               
                Bumper.transform.localPosition = new Vector3(0, 0.75f,1.75f);
                Bumper.transform.localScale = new Vector3(0.8f,1f,1f);
                // The bumper is parented to the chosen car so it moves with that car's model.
                Bumper.transform.parent = CarstoRide[GameGUIFSM.ActiveCarNum].transform;

            break;
            case 1:
                m_collider.center = new Vector3(0.1f,1.1f,0);
                m_collider.size = new Vector3(2.4f,2.0f,4.5f);
                acceleration = 3.5f;
                maxSpeed = 7000.0f;

                HealthCountValue = 8;
                HealthIndicatorsOfCars[1].SetActive(true);
                
                GameGUIFSM.Instance.HealthIndicator = HealthIndicatorsOfCars[1];
                

                healthIndicatorFillers = new GameObject[HealthCountValue];
                for (int i = 0; i < HealthIndicatorsOfCars[1].transform.childCount; i++) {
                    

                    if (HealthIndicatorsOfCars[1].transform.GetChild(i).gameObject.name != "Love")
                    {
                        healthIndicatorFillers[i] = HealthIndicatorsOfCars[1].transform.GetChild(i).gameObject;
                    }
                    else {
                        GameGUIFSM.Instance.HealthLoveSymbol = HealthIndicatorsOfCars[1].transform.GetChild(i).gameObject;
                    }

                }
               

                Bumper.transform.localPosition = new Vector3(0, 0.65f,1.85f);
                Bumper.transform.localScale = new Vector3(0.9f,1f,1f);
                Bumper.transform.parent = CarstoRide[GameGUIFSM.ActiveCarNum].transform;
            break;
            case 2:
                m_collider.center = new Vector3(0.1f,1.1f,0);
                m_collider.size = new Vector3(2.4f,2.0f,4.5f);

                acceleration = 4.0f;
                maxSpeed = 7500.0f;

                HealthCountValue = 10;
                HealthIndicatorsOfCars[2].SetActive(true);
                GameGUIFSM.Instance.HealthIndicator = HealthIndicatorsOfCars[2];
                healthIndicatorFillers = new GameObject[HealthCountValue];
                for (int i = 0; i < HealthIndicatorsOfCars[2].transform.childCount; i++) {


                    if (HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject.name != "Love")
                    {
                        healthIndicatorFillers[i] = HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject;
                    }
                    else {
                        GameGUIFSM.Instance.HealthLoveSymbol = HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject;
                    }

                }
                
                Bumper.transform.localPosition = new Vector3(0, 0.65f,1.85f);
                Bumper.transform.localScale = new Vector3(0.9f,1f,1f);
                Bumper.transform.parent = CarstoRide[GameGUIFSM.ActiveCarNum].transform;
            break;

            case 3:
               // Cars 3 and 4 set no collider centre, so the centre keeps its existing value. Car
               // 3 also shares car 2's health indicator, with 10 points.
               m_collider.size = new Vector3(2.5f,2.0f,5.6f);
               acceleration = 5.0f;
               maxSpeed = 8000.0f;
               HealthCountValue = 10;
               HealthIndicatorsOfCars[2].SetActive(true);
               GameGUIFSM.Instance.HealthIndicator = HealthIndicatorsOfCars[2];
               healthIndicatorFillers = new GameObject[HealthCountValue];
               for (int i = 0; i < HealthIndicatorsOfCars[2].transform.childCount; i++) {


                   if (HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject.name != "Love")
                   {
                       healthIndicatorFillers[i] = HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject;
                   }
                   else {
                       GameGUIFSM.Instance.HealthLoveSymbol = HealthIndicatorsOfCars[2].transform.GetChild(i).gameObject;
                   }

               }
               Bumper.transform.localPosition = new Vector3(0, 0.63f,2.6f);
               Bumper.transform.localScale = Vector3.one;
               Bumper.transform.parent = CarstoRide[GameGUIFSM.ActiveCarNum].transform;
            break;
            case 4:
               m_collider.size = new Vector3(2.6f,2.0f,7.2f);
               acceleration = 6.0f;
               maxSpeed = 8500;
               HealthCountValue = 12;
				// Undamaged mesh cached for SetHealthyTexture, since this car's damage stages
				// replace the mesh.
				HealthYCarMeshTemp = CarstoRide[GameGUIFSM.ActiveCarNum].GetComponent<MeshFilter> ().mesh;
               HealthIndicatorsOfCars[3].SetActive(true);
               GameGUIFSM.Instance.HealthIndicator = HealthIndicatorsOfCars[3];
               healthIndicatorFillers = new GameObject[HealthCountValue];
               for (int i = 0; i < HealthIndicatorsOfCars[3].transform.childCount; i++) {


                   if (HealthIndicatorsOfCars[3].transform.GetChild(i).gameObject.name != "Love")
                   {
                       healthIndicatorFillers[i] = HealthIndicatorsOfCars[3].transform.GetChild(i).gameObject;
                   }
                   else {
                       GameGUIFSM.Instance.HealthLoveSymbol = HealthIndicatorsOfCars[3].transform.GetChild(i).gameObject;
                   }

               }
                // Material of child 0, cached so MakeCarGhost(false) can restore this car's child
                // renderers after invincibility.
                TempMaterialTyres = CarstoRide[GameGUIFSM.ActiveCarNum].transform.GetChild(0).renderer.material;
               Bumper.transform.localPosition = new Vector3(0, 0.63f,3.0f);
               Bumper.transform.localScale = Vector3.one;
               Bumper.transform.parent = CarstoRide[GameGUIFSM.ActiveCarNum].transform;
            break;
        }

        // The car's live material is registered with the shader mover and cached as the material
        // to restore after ghosting. HealthCount then starts full and all fillers are lit.
        ShaderMover.shadMovInstance.AddMattoMover(CarstoRide[GameGUIFSM.ActiveCarNum].renderer.material);
        TempMaterial = CarstoRide[GameGUIFSM.ActiveCarNum].renderer.material;
        HealthCount = HealthCountValue;
        HealthCountIndicatorsSet(HealthCountValue);

    }

    /// <summary>
    ///  turn right from jump or from running
    /// </summary>
    public void PlayRightMoveAnim()
    {
        // Every state change method here acts only when the loco animator is assigned, and does
        // nothing when the state is already the target.
        if (loco)
        {
            if (State != BikeFSM.BikeState.RightTurn)
            {
                State = BikeFSM.BikeState.RightTurn;
            }
        }
    }

    public void PlayLeftMoveAnim()
    {

        if (loco)
        {
            if (State != BikeFSM.BikeState.LeftTurn)
            {
                State = BikeFSM.BikeState.LeftTurn;
            }
        }
    }

    public void PlayJumpAnim()
    {
        if (loco)
        {
            if (State != BikeState.Jump)
            {
                // Sideways velocity is cleared so the jump goes straight up. After 1.4 s the
                // coroutine returns the car to running.
                Vector3 vel = rigidbody.velocity;
                vel.x = 0;
                rigidbody.velocity = vel;
                rigidbody.AddForce(Vector3.up * 95.0f, ForceMode.Impulse);
                State = BikeFSM.BikeState.Jump;
                StartCoroutine(ResetBikeAfterSeconds(1.4f));
            }
        }
    }

    public void PlayRunningAnim()
    {
        if (loco)
        {
            if (State != BikeState.Running)
            {
                // Snaps the car to ground height so a jump that ended mid-air does not leave it
                // floating.
                Vector3 v = transform.position;
                v.y = 0;
                transform.position = v;
                State = BikeFSM.BikeState.Running;
            }
        }
    }


    public void PlayDeathAnim()
    {
        if (loco)
        {
            if (State != BikeFSM.BikeState.Death)
            {
                State = BikeFSM.BikeState.Death;
            }
        }
    }

    /// <summary>
    /// Ends a jump: clears Jumping and returns to Running, which also resets y to 0.
    /// </summary>
    IEnumerator ResetBikeAfterSeconds(float time)
    {
        yield return new WaitForSeconds(time);
        Jumping = false;
        PlayRunningAnim();
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the wait follows the current Time.timeScale before it
    /// is set back to 1.
    /// </summary>
    IEnumerator ResetTimeScaleAfterSeconds(float time)
    {
        yield return new WaitForSeconds(time);
        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Pitches the car 20 degrees nose-up for one second and then levels it, keeping the other two
    /// angles from the moment the coroutine started.
    /// </summary>
    IEnumerator JumpEffects() {
        Vector3 curRot = myTransform.rotation.eulerAngles;
        curRot.x = -20.0f;
        myTransform.rotation = Quaternion.Euler(curRot);
        yield return new WaitForSeconds(1.0f);
        curRot.x = 0.0f;
        myTransform.rotation = Quaternion.Euler(curRot);
    }

    public void BikeJumpbyRamp() {
        
        // Ramps are ignored while already airborne or before the car has entered a driving state.
        if (State != BikeFSM.BikeState.Jump && State != BikeFSM.BikeState.None)
        {
            Jumping = true;
            PlayJumpAnim();
        }
        
    }

    void waitStopShake() {
        ShakeTime = false;
    }

    /// <summary>
    /// On a health ending, it cancels invincibility, attaches the health effect to the car, and
    /// frees the rigidbody constraints and drag so the car can tumble.
    /// </summary>
    void GameendsByHealthDamgeEffect()
    {
        StopInvinciblity();
        if (GameGUIFSM.Instance.VehicleExploreEffect)
        {
            GameGUIFSM.Instance.Vehicle_Health_effect.SetActive(true);
            GameGUIFSM.Instance.Vehicle_Health_effect.transform.parent = this.transform;
            GameGUIFSM.Instance.Vehicle_Health_effect.transform.position = this.transform.position;

        }
        rigidbody.constraints = RigidbodyConstraints.None;
        rigidbody.drag = 0;
        
    }


    void LoveBlink() {
        GameGUIFSM.Instance.CallLoveBlink();
    }

    void StopLoveBlink() {
        GameGUIFSM.Instance.StopLoveBlink();
    }

    /// <summary>
    /// While invincible, the shield is queued through AddShield rather than combined, and
    /// invincibility applies it when it ends.
    /// </summary>
    public void AddBumperShield() {
        if (gameObject.layer == LayerMask.NameToLayer("InvincibleLayer")) {
            AddShield = true;
            return;
        }
        AddShieldFunc();

    }

    void AddShieldFunc() {
        BumperActive = true;
        Bumper.SetActive(true);
        // The shield lasts 15 seconds; RemoveBumperShield then applies any invincibility queued
        // while it was up.
        Invoke("RemoveBumperShield", 15.0f);
    }

    void RemoveBumperShield() {
        BumperActive = false;
        Bumper.SetActive(false);
        if (AddInv) {
            AddInv = false;
            ActivateInvincible();
        }
    }
    #region OnCollisionEnter - Handle bike hit effect or game continue effect
    void OnCollisionEnter(Collision col)
    {
        if (godTests) {
            return;
        }
        // Both obstacle layers must carry a Vehicle component, since it is fetched without a null
        // check below.
        if (col.gameObject.layer == LayerMask.NameToLayer("ObstacleLayer") || col.gameObject.layer == LayerMask.NameToLayer("Crossed")) {
            if (!ShakeTime && !BumperActive) {
                ShakeTime = true;
                Invoke("waitStopShake", 0.1f);
            }


            if (col.gameObject.GetComponent<Vehicle>().Blocker) {
                AudioSource.PlayClipAtPoint(CrashHitSound, myTransform.position);
                if (BumperActive) {
                    col.gameObject.GetComponent<Vehicle>().BlockerHitEffectWhenBumperActive();
                }
                else {
                    col.gameObject.GetComponent<Vehicle>().BlockerHitEffect();
                }
            }
            else if(!BrokeTheLaw && !BumperActive){
                AudioSource.PlayClipAtPoint(crashSound, myTransform.position);
            }


            // With the bumper up the hit costs no health: the other vehicle is freed, its collider
            // is disabled so it cannot hit again, and it is thrown away from the side the car is
            // on (x from 10 up when the car is right of centre).
            if (BumperActive) {
                col.gameObject.rigidbody.drag = 0;
                col.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
                col.collider.enabled = false;
                int x =10;
                if (transform.position.x > 0)
                {
                    x = Random.Range(10, 15);
                }
                else {
                    x = Random.Range(-10, -15);
                }
                col.gameObject.rigidbody.AddForce(new Vector3(x, 15, 10), ForceMode.Impulse);
                col.gameObject.rigidbody.AddTorque(new Vector3(x, 30, 10), ForceMode.Impulse);
                // Vehicles named with the "_LastVehicle" prefix must contain '$'; the part after
                // it becomes the new name, and the manager places a fresh batch of traffic.
                if (col.gameObject.name.StartsWith("_LastVehicle") && vehicleManager) {
                    Debug.Log("Placing");
                    string[] sp = col.gameObject.name.Split('$');
                    
                    col.gameObject.name = sp[1];
                    vehicleManager.PlaceNCarsRandomlyOnTrack(vehicleManager.trafficDensity);
                }
                col.gameObject.GetComponent<Vehicle>().RestVehicleByBumperHit();
                return; 
            }

            // An unshielded hit drops speed to 100, which the cruise branch then builds back up,
            // unless an ending is already winding the car down.
            if (!EmptyGas && !BrokeTheLaw) {
                speed = 100.0f;
            }

            HealthCount--;
            LoveBlink();
            Invoke("StopLoveBlink", 2.0f);
            if (HealthCount < 0) {
                HealthCount = 0;
                return;
            }
            // A hit after health reached 0 returns just above, so the ending that started at 0 runs
            // once, and this index stays at or above 0. It only stays in range while HealthCount
            // is below the length of healthIndicatorFillers, which holds HealthCountValue entries.
            healthIndicatorFillers[HealthCount].SetActive(false);
            // Damage stages per car, checked after the hit lowers HealthCount. Car 0 starts at 6,
            // so its second hit (6 to 5 to 4) swaps in the damage texture and its sixth reaches 0
            // and starts the health ending.
            switch (GameGUIFSM.ActiveCarNum) {
                    case 0:
                        if (HealthCount == 4)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture = HealthDamageTextures[GameGUIFSM.ActiveCarNum];
                        }
                        else if (HealthCount == 0)
                        {
                            StartCoroutine(GameendsByHealth());
                            GameendsByHealthDamgeEffect();
                            GameGUIFSM.Instance.callHealthFillerBlink();
                           
                        }
                        break;
                    case 1:
                        if (HealthCount == 6)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture = HealthDamageTextures[GameGUIFSM.ActiveCarNum];
                        }
                        else if (HealthCount == 0)
                        {
                            StartCoroutine(GameendsByHealth());
                            GameendsByHealthDamgeEffect();
                            GameGUIFSM.Instance.callHealthFillerBlink();
                        }
                        break;
                    case 2:
                    case 3:
                        if (HealthCount == 7)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture = HealthDamageTextures[GameGUIFSM.ActiveCarNum];
                        }
                        else if (HealthCount == 0)
                        {
                            StartCoroutine(GameendsByHealth());
                            GameendsByHealthDamgeEffect();
                            GameGUIFSM.Instance.callHealthFillerBlink();
                        }
                        break;
                    case 4:
                        // Car 4 starts at 12 health: it swaps texture and mesh at 8 and meshes
                        // again at 5 and 3, so HealthDamageCarMesh needs at least three entries.
                        if (HealthCount == 8)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].GetComponent<MeshFilter>().mesh = HealthDamageCarMesh[0];
                            CarstoRide[GameGUIFSM.ActiveCarNum].transform.renderer.material.mainTexture = HealthDamageTextures[GameGUIFSM.ActiveCarNum];
                        }
                        else if (HealthCount == 5)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].GetComponent<MeshFilter>().mesh = HealthDamageCarMesh[1];
                        }
                        else if (HealthCount == 3)
                        {
                            CarstoRide[GameGUIFSM.ActiveCarNum].GetComponent<MeshFilter>().mesh = HealthDamageCarMesh[2];
                        }
                        else if (HealthCount == 0)
                        {
                            StartCoroutine(GameendsByHealth());
                            GameendsByHealthDamgeEffect();
                            GameGUIFSM.Instance.callHealthFillerBlink();
                        }
                        break;
            }

        }
        else if (BrokeTheLaw && col.gameObject.layer == LayerMask.NameToLayer("Bullet")) {
            
            col.gameObject.GetComponent<Bullet>().BulletReset();
            StopInvinciblity();
            if (GameGUIFSM.Instance.blastSound) {
                AudioSource.PlayClipAtPoint(GameGUIFSM.Instance.blastSound, transform.position);
            }
            if (GameGUIFSM.Instance.VehicleExploreEffect)
            {
                CarstoRide[GameGUIFSM.ActiveCarNum].gameObject.renderer.material.mainTexture = GameGUIFSM.Instance.VehicleExploreTexture;
                ShaderMover.shadMovInstance.AddMattoMover(CarstoRide[GameGUIFSM.ActiveCarNum].gameObject.renderer.material);
                GameGUIFSM.Instance.VehicleExploreEffect.SetActive(true);
                GameGUIFSM.Instance.Vehicle_Go_ExploreEffect.SetActive(true);
                GameGUIFSM.Instance.VehicleExploreEffect.transform.position = transform.position;
                GameGUIFSM.Instance.Vehicle_Go_ExploreEffect.transform.parent = transform;
                GameGUIFSM.Instance.Vehicle_Go_ExploreEffect.transform.position = transform.position;
                
            }

            rigidbody.constraints = RigidbodyConstraints.None;
            rigidbody.drag = 0;
            rigidbody.AddForce(new Vector3(Random.Range(1, -1), 100, 30), ForceMode.Impulse);
            rigidbody.AddTorque(new Vector3(Random.Range(1, -1), 10, 0), ForceMode.Impulse);
        }
        
    }
    #endregion

    /// <summary>
    /// Resumes the car after a gas purchase; see BoughtTheGas.
    /// </summary>
    public void LetGo() {
        BoughtTheGas();
    }

    /// <summary>
    /// Declining gas starts the police ending instead of resuming.
    /// </summary>
    public void SkipGas() {
        StartCoroutine(SkipTheBuy());
    }
    /// <summary>
    /// when the gasTime is diminsihig and bike shows effect and stops
    /// </summary>
    public void GameRestart() {
        
        // Stops the car in place: isCrashed makes FixedUpdate return early, and drag 100 pins the
        // rigidbody. The buy-gas offer is shown only for an empty tank, not during a law ending.
        GameGUIFSM.Instance.ToggleUIElementsActions(false);
        audio.Stop();
        isCrashed = true;
        
        rigidbody.velocity = Vector3.zero;

        rigidbody.drag = 100;

        if (EmptyGas && !BrokeTheLaw) {
            
            GameGUIFSM.Instance.ShowBuyGas();
        }

    }
    /// <summary>
    ///將停止的動作恢復
    /// </summary>
    public void BoughtTheGas() {
        // Undoes GameRestart: UI, engine audio, steering and drag come back, and the yaw added
        // during the spin-out is reset to 0.
        GameGUIFSM.Instance.ToggleUIElementsActions(true);
        audio.Play(); 
        isCrashed = false;
        rigidbody.drag = 0;
        rottotilt = myTransform.rotation.eulerAngles;
        rottotilt.y = 0;
        myTransform.rotation = Quaternion.Euler(rottotilt);
    }

    /// <summary>
    /// Timeline: the police vehicle is placed 20 units behind, enters the lane after 1 s, the siren
    /// plays at 3.2 s together with GameEnd, which stops FixedUpdate, and the end screen opens at
    /// 4.2 s.
    /// </summary>
    IEnumerator SkipTheBuy() {
        HiSpeedParticleEffect.SetActive(false);
        EndByGas = true;
        Police_ref.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 20);
        yield return new WaitForSeconds(1.0f);
        Police_ref.PoliceIntoLane();
        yield return new WaitForSeconds(0.2f);
        yield return new WaitForSeconds(1.0f);
        AudioSource.PlayClipAtPoint(GameEndPoliceSound, transform.position);
         GameGUIFSM.GameEnd = true;
        yield return new WaitForSeconds(1.0f);
        GameGUIFSM.Instance.OnGameEnd();
    }

    /// <summary>
    /// use this if player broke the bike law 
    /// </summary>
    public IEnumerator GameendsByExeedingLaw() {
         HiSpeedParticleEffect.SetActive(false);
        // BrokeTheLaw sends FixedUpdate into the wind-down branch and makes bullet hits count.
        // After police entry at 1 s, the car is pinned and shot at 4 s, the siren and GameEnd come
        // at 6 s, and the end screen at 8 s.
        BrokeTheLaw = true;
        speed = speed * 0.5f;
        GameGUIFSM.Instance.ToggleUIElementsActions(false);
        audio.Stop();
        Police_ref.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 20);
        yield return new WaitForSeconds(1.0f);
        Police_ref.PoliceIntoLane();
        yield return new WaitForSeconds(3.0f);
        rigidbody.velocity = Vector3.zero;
        rigidbody.drag = 100;
        isCrashed = true;


        GameGUIFSM.Instance.ShoottoFirePlayer();

        yield return new WaitForSeconds(2.0f);


        AudioSource.PlayClipAtPoint(GameEndPoliceSound, transform.position);
        GameGUIFSM.GameEnd = true;
        yield return new WaitForSeconds(2.0f);
        GameGUIFSM.Instance.OnGameEnd();

    }

    /// <summary>
    /// if bike can no longer vibe due to health decreses
    /// </summary>
    public IEnumerator GameendsByHealth() {
         HiSpeedParticleEffect.SetActive(false);
        // Same police sequence as the law ending but without shooting; BrokeTheLaw is set so
        // FixedUpdate winds the car down and plain crashes stop playing the crash sound.
        BrokeTheLaw = true;
        speed = speed * 0.5f;
        GameGUIFSM.Instance.ToggleUIElementsActions(false);
        audio.Stop();
        Police_ref.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z - 20);
        yield return new WaitForSeconds(1.0f);
        Police_ref.PoliceIntoLane();
        yield return new WaitForSeconds(3.0f);
        rigidbody.velocity = Vector3.zero;
        rigidbody.drag = 100;
        isCrashed = true;
        yield return new WaitForSeconds(2.0f);
        AudioSource.PlayClipAtPoint(GameEndPoliceSound, transform.position);
        GameGUIFSM.GameEnd = true;
        yield return new WaitForSeconds(2.0f);
        GameGUIFSM.Instance.OnGameEnd();
        // Stops the filler blink that OnCollisionEnter started when health reached 0.
        GameGUIFSM.Instance.StopHealthFillerBlink();
    }

    /// <summary>
    /// While the bumper is up, invincibility is queued through AddInv, so shield and invincibility
    /// do not run together through these entry points.
    /// </summary>
    public void ActivateInvinciblity()
    {
        if (BumperActive) {
            AddInv = true;
            return;
        }
        ActivateInvincible();
    }

    void ActivateInvincible() {
        // Moving the car to the invincible layer is what AddBumperShield checks to decide whether
        // to queue a shield.
        gameObject.layer = LayerMask.NameToLayer("InvincibleLayer");
        MakeCarGhost(true);

        
        if (invincibleSound)
        {
            AudioSource.PlayClipAtPoint(invincibleSound, transform.position,1.0f);
        }
        EnergyTime = EnergyTime + invinsibleTime;
        IsInvincibleActivated = true;
    }

    /// <summary>
    /// Always waits the base invinsibleTime, not the stacked EnergyTime, then restores the body
    /// material and layer and applies any queued shield.
    /// </summary>
    IEnumerator DeactivateInvincibility()
    {
        yield return new WaitForSeconds(invinsibleTime);
        MakeCarGhost(false);
        gameObject.layer = LayerMask.NameToLayer("BikeLayer");
        isInvincibleActivated = false;
        if (AddShield) {
            AddShield = false;
            AddShieldFunc();
        }

    }



    /// <summary>
    /// Ends invincibility at once and zeroes the stacked time; the crash and ending paths call it
    /// so the ghost material is gone before damage effects appear.
    /// </summary>
    public void StopInvinciblity()
    {
        

        MakeCarGhost(false);
        gameObject.layer = LayerMask.NameToLayer("BikeLayer");

        IsInvincibleActivated = false;
        EnergyTime = 0;

        if (AddShield) {
            AddShield = false;
            AddShieldFunc();
        }
    }

    /// <summary>
    /// Needs SetTheselectedCartoRide to have run, since restoring uses the materials cached there.
    /// For car 4, every child except "Bumper" is swapped too, and on restore each of those children
    /// gets the material cached from child 0.
    /// </summary>
    public void MakeCarGhost(bool flag) {
        if (flag) {
            ShaderMover.shadMovInstance.AddMattoMover(Invmaterial);
            CarstoRide[GameGUIFSM.ActiveCarNum].renderer.material = Invmaterial;
            if (GameGUIFSM.ActiveCarNum == 4) {
		        for (int i = 0; i < CarstoRide [GameGUIFSM.ActiveCarNum].transform.childCount; i ++) {
			        if (CarstoRide [GameGUIFSM.ActiveCarNum].transform.GetChild (i).name != "Bumper") {
				        CarstoRide [GameGUIFSM.ActiveCarNum].transform.GetChild (i).renderer.material = Invmaterial;
			        }
		        }
            }
        }
        else {
            CarstoRide[GameGUIFSM.ActiveCarNum].renderer.material = TempMaterial;
            if (GameGUIFSM.ActiveCarNum == 4) {
		        for (int i = 0; i < CarstoRide [GameGUIFSM.ActiveCarNum].transform.childCount; i ++) {
			        if (CarstoRide [GameGUIFSM.ActiveCarNum].transform.GetChild (i).name != "Bumper") {
				        CarstoRide [GameGUIFSM.ActiveCarNum].transform.GetChild (i).renderer.material = TempMaterialTyres;
			        }
		        }
            }
            ShaderMover.shadMovInstance.RemoveMatfromMover(Invmaterial);
        }
    }

    #endregion
}
