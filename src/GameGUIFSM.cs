/*
 * Runs the HUD, menus, car selection and per-run bookkeeping for a game in which the player steers
 * a BikeFSM vehicle forward along z. Start registers the singleton, fills the missile pool and
 * loads the best score and coin total from PlayerPrefs under keys suffixed with
 * SLBManager.PlayerId. It then shows the menu, the car selection or a new run. PlayButtonHit
 * starts a countdown coroutine and a once-per-second Timer; LateUpdate turns the vehicle's z into
 * the score, derives the remaining gas from GasCount and the Timer ticks, and unlocks cars.
 * OnGameEnd or OnPauseGameEnd fold the run's coins into the total and save it. The static GameEnd
 * flag gates steering, shooting and scoring, and the camera culling mask also serves as the
 * current-screen state that MyUpdate and QuitNoHit read back.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameGUIFSM : MonoBehaviour
{
    public BikeFSM bike;                                          //Bike fsm component which user controls in the game
    public BoxCollider[] uiElements;                              //List of UI daisy button controls in the game scene

    public TextMesh currentScoreMesh;                             //Mesh which displays current score on game end
    public GameObject currentScoreBG;
    public TextMesh hightScoreMesh;                               //Mesh which displays high score on game end
    public GameObject highScoreBG;
    public GameObject newScoreBG;
    public TextMesh currentCoinsMesh;
    public GameObject currentCoinseBG;
    public TextMesh TotalCoinsMesh;
    public GameObject TotalCoinseBG;
    public GameObject Missile;
    public TextMesh scoreText;
    public GameObject GasRefill;
    public TextMesh GasText;
    public TextMesh BuyGasText;
    public TextMesh BuyGasCoinText;
    public GameObject DonotShoot;
    public TextMesh DonotShootText;
    public GameObject TapToSpeed;
    public TextMesh TapToSpeedText;


    /// <summary>
    /// Static, so it keeps its value across scene reloads; Start reads it together with first to
    /// decide between the menu and an immediate run.
    /// </summary>
    public static bool GameEnd = true;                            //Is game ended (bool) value
    /// <summary>
    /// Seconds of driving counted by Timer; LateUpdate drains 100 gas units per tick from GasCount.
    /// </summary>
    private int startTime;
    /// <summary>
    /// Gas budget in units where 100 equals one displayed can and one second of driving.
    /// </summary>
    public int GasCount;
    public GameObject GasBG;
    /// <summary>
    /// Civilian hits in this run; the third starts the bike's law-breaking end sequence.
    /// </summary>
    public int CiviliansShootCount;
    /// <summary>
    /// Coins picked up in the current run, kept apart from TotalCoinsCollected until the run ends
    /// or gas is bought.
    /// </summary>
    public int CoinsCollected;
    public int TotalCoinsCollected;
    public TextMesh CoinsCollectedText;
    public GameObject InGame_UI;

    public AudioClip blastSound;
    public AudioSource GasNillSound;
    public AudioClip buttonClip;
    public AudioClip FirstBulletLaunchSound;
    public AudioClip AllUnitsRespondSound;
    public AudioClip Horn;
    public AudioSource CoinsCountSound;

    public GameObject GlowUI;
    public GameObject GlowUIEndScreen;
    public GameObject[] GlowUIEndScreenComp;
    public GameObject CheckPoint;

    public GameObject CoinsAtBuyGas;
    public TextMesh TotalCoinsAtBuyGasText;
    public SLBManager slbm;
    public GameObject HealthIndicator;
    public GameObject HealthLoveSymbol;

    public Vector3 drawCube = Vector3.one;
    public float MoveSideSpeedofPolice = 0.05f;
    public int copMesCount = 4;
    /// <summary>
    /// Static counter lowered on every Start; Timer shows the acceleration hint only while it
    /// equals 2, which is the first load when it starts at 3.
    /// </summary>
    public static int copMesSessionCount = 3;
    /// <summary>
    /// Distance per car unlock: car N unlocks once a run beats both the stored best and
    /// carUnlockScore times N.
    /// </summary>
    public int carUnlockScore = 30000;

    /// <summary>
    /// Culling mask saved when Escape opens the quit screen, restored by QuitNoHit.
    /// </summary>
    private int MaskValue = 0x100;
    private Vector3 GasFillerScale = Vector3.zero;
    private static GameGUIFSM m_Instance;
    public Mesh PoliceHitMesh;
    public bool PlaySoundHorn = true;
    public GameObject BuyGas;

    public TextMesh TotalCoinsCarScreen;
    public TextMesh PlayerNameAtCarSel;
    public TextMesh PlayerNameAtInGame;

    /// <summary>
    /// Current gas price in coins; it rises by 1000 after each purchase, and the raised value is
    /// also the amount of gas granted.
    /// </summary>
    private int BuyGasCoins = 1000;
    public static GameGUIFSM Instance                             //Singleton instance to call methods directly
    {
        get { return m_Instance; }
        set { m_Instance = value; }
    }
    private static float bikeTravelDistance;
    public static float BikeTravelDistance
    {
        get { return bikeTravelDistance; }
        set { bikeTravelDistance = value; }
    }
    private int currentScore = 0;                                   //Tracking distance that bike has travelled
    private int hiScore = 0;                                        //Tracking high distance that the bike has travelled

    /// <summary>
    /// Static, so only the first Start in the process shows the main menu.
    /// </summary>
    public static bool first = true;

    public GameObject Vehicle_Health_effect;
    public GameObject VehicleExploreEffect;  //Explore effect instance
    public GameObject Vehicle_Go_ExploreEffect;                                     //Instance of explode effect which will be explored when bike hit the civilian car.
    public Texture VehicleExploreTexture;                                           //Texture which will be used on explore effect for civilian car
    public Texture PoliceVehicleExploreTexture;
    public GameObject PoliceVehicleExploreChunks;
    public GameObject[] ChunksPolice;
    public GameObject[] Vees;
    public GameObject[] VeeGos;
    public GameObject[] VehicleExploreChunksAll;
    public Texture[] VehicleExploreTexturesAll;
    public GameObject PoliceVehicleFirstShotSmoke;

    /// <summary>
    /// Cleared by shoots and set again by shootControl 0.2 seconds later, limiting the fire rate.
    /// </summary>
    private bool canShoot = true;
    public ShaderMover sm;
    public GameObject[] carsToSelect;
    public GameObject[] SelcctiobButtons;
    public Transform Base;
    public static bool RoadBlocked = false;
    public static int NonSafeZ;                                                      //Safe Z used to Spawn checkpoint
    public AdmofiUIManager AddManager;
    public GameObject[] GasCans;
    /// <summary>
    /// Set elsewhere to make the next Start reopen car selection instead of starting a run.
    /// </summary>
    public static bool carselectionEnd = false;
    public GameObject Lock;
    public bool FirstBulletLaunch;
    public TextMesh UnlockText;
    public Vector3 OffsetPoliceChukPos = new Vector3(0f, 1f, 3.6f);
    public bool NotstoredChildpos = true;
    public Transform HealthCarSel;
    public Transform TopSpeedCarSel;
    public Transform AccelerationCarSel;
    public Vector3 OffsetveesPos = new Vector3(0f, 0.2f, 10f);
    public TextMesh ReadyGo;


    /// <summary>
    /// Next slot in the five-entry GasCans ring used by GiveGasCan.
    /// </summary>
    private int GasCanCount;
    /// <summary>
    /// True while the Escape quit screen is open; a second Escape then quits.
    /// </summary>
    private bool escape = false;
    /// <summary>
    /// Remembers whether the leaderboard camera was active when Escape was pressed, so QuitNoHit
    /// can hand control back to it.
    /// </summary>
    private bool LB = false;
    /// <summary>
    /// Holds the GameEnd value from before Escape, put back by QuitNoHit.
    /// </summary>
    private bool Started = false;
    private int GasLeft;
    public GameObject[] Missilescollection;
    /// <summary>
    /// Index of the last missile taken from Missilescollection by GetAmmo.
    /// </summary>
    private int MissileNumber;
    /// <summary>
    /// Index of the last police chunk returned by GetPoliceChunk.
    /// </summary>
    private int pci;
    public List <Vector3> OffsetPoliceChukPoschild;
    /// <summary>
    /// Shared by GetVee and GetVeeGo, so a GetVeeGo call returns the partner of the most recent
    /// GetVee.
    /// </summary>
    private int veegoc;
    /// <summary>
    /// Which end-screen component GlowUIToEndScreen highlights next, cycling 0, 1, 2.
    /// </summary>
    private int whomToGlow;
    /// <summary>
    /// Static index into carsToSelect, kept across scene reloads so ShowCarSelected and
    /// PlayButtonHit use the last chosen car.
    /// </summary>
    public static int ActiveCarNum = 0;
    /// <summary>
    /// Highest car index the player may use; car indices above it show the Lock.
    /// </summary>
    public static int CarsUnlockNum = 0;

    //GamePlay Logic
    #region Private GamePlay Methods

    void Start()
    {
        // Decremented before anything else so Timer sees the count for this load.
        copMesSessionCount--;
        
        Application.targetFrameRate = 60;

        Debug.Log(camera.cullingMask);
        startTime = 0;

        try
        {
            // Set before MissileCreator and the rest, so other components calling Instance during
            // setup find this object.
            Instance = this;
            MissileCreator();

            if (bike == null)
            {
                // If no object carries the Player tag, FindWithTag yields null and GetComponent
                // throws; the catch below logs it and the rest of Start is skipped.
                bike = GameObject.FindWithTag("Player").GetComponent<BikeFSM>();
                if (bike == null)
                {
                    Debug.LogError("Car FSM is not found on GameGUI FSM!!");
                }
            }

            //Checking the high score is already saved and prepopulates on the top
            if (PlayerPrefs.HasKey("HiScore" + SLBManager.PlayerId))
            {
                // Loads the stored best into hiScore so LateUpdate and OnGameEnd compare against
                // it.
                hiScore = GetHiScore();
                hightScoreMesh.text = hiScore.ToString();
                Debug.Log("HiScore: " + hightScoreMesh.text);
            }
            else
            {
                // Seeds the key with 100 so SetHiScore, which only writes existing keys, works
                // later; the hiScore field stays 0 here until PlayerPrefesControl reloads it.
                PlayerPrefs.SetInt("HiScore" + SLBManager.PlayerId, 100);
                Debug.Log("New HiScore has been created and saved to safe location! " + GetHiScore());
            }

            if (PlayerPrefs.HasKey("Coins" + SLBManager.PlayerId))
            {
                TotalCoinsCollected = GetTotalCoins();
            }
            else
            {
                // Seeds the coin key with 0 so SetTotalCoins can write to it at the end of a run.
                PlayerPrefs.SetInt("Coins" + SLBManager.PlayerId, 0);
            }

            TotalCoinsCarScreen.text = TotalCoinsCollected.ToString();

            // Clears the score text and hides every end-of-run panel so a reloaded scene starts
            // without the last run's results.
            currentScore = 0;
            currentScoreMesh.text = string.Empty;

            if (hightScoreMesh)
                hightScoreMesh.gameObject.SetActive(false);
            if (highScoreBG)
                highScoreBG.SetActive(false);
            if (currentScoreMesh)
                currentScoreMesh.gameObject.SetActive(false);
            if (currentScoreBG)
                currentScoreBG.SetActive(false);

            if (currentCoinsMesh)
                currentCoinsMesh.gameObject.SetActive(false);
            if (currentCoinseBG)
                currentCoinseBG.SetActive(false);

            if (TotalCoinsMesh)
                TotalCoinsMesh.gameObject.SetActive(false);
            if (TotalCoinseBG)
                TotalCoinseBG.SetActive(false);

            if (newScoreBG)
                newScoreBG.SetActive(false);

            //Places the gui camera to default culling and displays only Menu screen
            if (GameEnd && first)
            {
                // Only the first load shows the menu; later loads with GameEnd still true skip it
                // and go straight to car selection or to a new run.
                Debug.Log(gameObject.camera.cullingMask);
                gameObject.camera.cullingMask = 0x40000;
                first = false;
            }
            else
                if (GameEnd && !first)
                {

                    // carselectionEnd is cleared after use so the following reload starts a run
                    // again.
                    if (carselectionEnd)
                    {
                        ShowCarSelected();
                        carselectionEnd = false;
                    }
                    else
                        PlayButtonHit();
                   

                    
                }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Init Error!");
        }
        finally { }
    }

    /// <summary>
    /// Starts at zero scale; MyUpdate then grows it each frame up to 0.7 as a pop-in.
    /// </summary>
    private void showSpeedMessage()
    {
        TapToSpeedText.text = "Tap & Hold \n to \n Accelerate";
        TapToSpeed.transform.localScale = Vector3.zero;
        TapToSpeed.SetActive(true);
    
    }

    /// <summary>
    /// Driven by InvokeRepeating from PlayButtonHit, once per second of scaled time, so it stops
    /// while Time.timeScale is 0. With startTime at 0 it schedules the hint four seconds later, and
    /// it hides the hint once startTime reaches 7.
    /// </summary>
    void Timer()
    {
        if (startTime == 0 && copMesSessionCount == 2)
        {
            Invoke("showSpeedMessage", 4f);

        }
        else if (startTime == 7)
        {
            TapToSpeed.SetActive(false);
        }

        // The tick counter stops once gas is empty or health reaches zero, which freezes the gas
        // drain computed in LateUpdate.
        if (!bike.EmptyGas && bike.HealthCount != 0)
            {
            startTime++;
        }

        if (bike.IsInvincibleActivated)
        {
            // Invincibility is counted down in whole seconds here; StopInvinciblity runs once
            // fewer than 1 remain.
            bike.EnergyTime--;
            if (bike.EnergyTime < 1)
                bike.StopInvinciblity();
        }
    }

    /// <summary>
    /// Same loading as in Start, but hiScore and TotalCoinsCollected are also set when the keys are
    /// seeded, so both fields match what is stored.
    /// </summary>
    public void PlayerPrefesControl()
    {
        //Checking the high score is already saved and prepopulates on the top
        if (PlayerPrefs.HasKey("HiScore" + SLBManager.PlayerId))
        {
            hiScore = GetHiScore();
            hightScoreMesh.text = hiScore.ToString();
            Debug.Log("HiScore: " + hightScoreMesh.text);
        }
        else
        {
            PlayerPrefs.SetInt("HiScore" + SLBManager.PlayerId, 100);
            hiScore = 100;
            Debug.Log("New HiScore has been created and saved to safe location! " + GetHiScore());
        }

        if (PlayerPrefs.HasKey("Coins" + SLBManager.PlayerId))
        {
            TotalCoinsCollected = GetTotalCoins();
        }
        else
        {
            PlayerPrefs.SetInt("Coins" + SLBManager.PlayerId, 0);
            TotalCoinsCollected = 0;
        }
        TotalCoinsCarScreen.text = TotalCoinsCollected.ToString();
    }

    public void GasCountAdd()
    {
        // 2500 units buy 25 more Timer ticks before empty. The police side speed rises by 0.005 a
        // call and stops being raised once it reaches 0.08.
        GasCount += 2500;
        if (MoveSideSpeedofPolice < 0.08f)
        {
            MoveSideSpeedofPolice += 0.005f;
        }
    }

    /// <summary>
    /// The countdown waits in scaled time. Controls and scoring stay off until both steps pass,
    /// because GameEnd is only cleared at the end.
    /// </summary>
    IEnumerator GameStart()
    {
        Debug.Log("startss");

        AddManager.RequestBanner();
        ReadyGo.gameObject.SetActive(true);
        ReadyGo.text = "2";
        yield return new WaitForSeconds(1f);
        ReadyGo.text = "1";
        yield return new WaitForSeconds(1f);
        ReadyGo.gameObject.SetActive(false); 
 

        // Gameplay colliders are enabled before GameEnd clears, so touches register as soon as the
        // run starts.
        ToggleUIElementsActions(true);
        GameEnd = false;
        RoadBlocked = false;
    }

    public void PlayButtonHit()
    {
        // Reloaded first so hiScore is current before LateUpdate starts comparing scores against
        // it.
        PlayerPrefesControl();
        PlayerNameAtInGame.text = SLBManager.PlayerName;
        carsToSelect[ActiveCarNum].SetActive(true);
        gameObject.camera.cullingMask = 0x100;
        bike.SetTheselectedCartoRide();
        StartCoroutine(GameStart());
        // Timer is not gated by GameEnd and starts after one second, so ticks already count during
        // the two-second countdown.
        InvokeRepeating("Timer", 1, 1);
        sm.MyStart();
        bike.MyStart();
        AudioSource.PlayClipAtPoint(AllUnitsRespondSound, bike.transform.position);
        gameObject.audio.PlayDelayed(2);
    }

    public void NextButtonHit()
    {
        // Stops the end-screen highlight cycle started by OnGameEnd before the leaderboard opens.
        CancelInvoke("GlowUIToEndScreen");
        slbm.ShowLeaderBoardScreen();
    }
    public void QuitYesHit()
    {
        Application.Quit();
    }
    public void QuitNoHit()
    {
        // Undoes what the Escape branch in MyUpdate saved: leaderboard camera, culling mask and
        // GameEnd.
        escape = false;
        if (LB)
        {
            slbm.CamControl(false, true);
        }
        camera.cullingMask = MaskValue;

        // The pause screen's mask keeps time frozen, so cancelling quit from the pause menu stays
        // paused; any other screen resumes at normal speed.
        if (MaskValue == 0x800000)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
        Debug.Log(Started);
        GameEnd = Started;
        bike.audio.Play();
        gameObject.audio.Play();

    }

    public void CoinCollectedMethod()
    {
        CoinsCollected++;
        CoinsCollectedText.text = CoinsCollected.ToString();
    }

    /// <summary>
    /// Reuses five cans in a ring, so the sixth call moves the can that was placed first. Example:
    /// GasCanCount 4 places the can, becomes 5 and wraps to 0.
    /// </summary>
    public void GiveGasCan(Vector3 pos)
    {
        GasCans[GasCanCount].transform.position = pos;
        GasCans[GasCanCount].SetActive(true);
        GasCans[GasCanCount].GetComponent<CoinSensor>().GasCanMove();
        GasCanCount ++;
        if (GasCanCount > 4)
            GasCanCount = 0;
    }


    /// <summary>
    /// Runs every frame even after the run ends, handling the hint pop-in, the turntable spin,
    /// Escape and shoot taps.
    /// </summary>
    private void MyUpdate()
    {
        if (TapToSpeed.activeSelf)
        {
            if (TapToSpeed.transform.localScale.x < 0.7f)
            {
                // Uses scaled delta time, so the pop-in holds while the game is frozen.
                TapToSpeed.transform.localScale += Vector3.one * Time.deltaTime;

            }
        }

        // The car-selection mask doubles as the test for being on that screen; the base and the
        // current car turn 10 degrees per second.
        if (camera.cullingMask == 0x200000)
        {
            Base.transform.Rotate(Vector3.forward, 10 * Time.deltaTime);
            carsToSelect[ActiveCarNum].transform.Rotate(Vector3.down, 10 * Time.deltaTime);
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // The quit flow only runs in the first scene in the build.
            if (Application.loadedLevel == 0)
            {
                if (!escape)
                {
                    escape = true;
                    AddManager.ShowAdd();
                    Time.timeScale = 0f;
                    // GameEnd is forced true so gameplay stops behind the quit screen; its old
                    // value is kept in Started for QuitNoHit.
                    Started = GameEnd;
                    GameEnd = true;
                    // A disabled GUI camera means the leaderboard owns the screen; CamControl
                    // switches it over.
                    if (!camera.enabled)
                    {
                        LB = true;
                        slbm.CamControl(true, false);
                    }
                    else
                    {
                        LB = false;
                    }
                    MaskValue = camera.cullingMask;
                    camera.cullingMask = 0x100000;

                    bike.audio.Pause();
                    gameObject.audio.Pause();
                }
                else
                    Application.Quit();
            }
        }
        // Only touches that end on a collider tagged Shoot within 10 units of this camera fire.
        if (Input.touchCount > 0)
        {
            for (int Count = 0; Count < Input.touchCount; Count++)
            {
                Touch touch = Input.GetTouch(Count);

                if (touch.phase == TouchPhase.Ended)
                {
                    if (camera)
                    {
                        Ray ray = camera.ScreenPointToRay(touch.position);
                        RaycastHit hit;

                        if (Physics.Raycast(ray, out hit, 10f))
                        {
                            if (hit.collider.gameObject.tag == "Shoot")
                            {
                                shoots();
                            }
                        }
                    }
                }
            }
        }

    }



        void Update()
        {
            MyUpdate();
            if (!GameEnd)
            {
                // Speeding is cleared once no finger is down; setting it is left to other code.
                if (Input.touchCount == 0 && bike.Speeding)
                {
                    bike.Speeding = false;
                }

               
                // Tilt past 0.15 either way steers; inside that band the bike goes back to
                // running. Jump and Death are left alone.
                if (bike.State != BikeFSM.BikeState.Jump && bike.State != BikeFSM.BikeState.Death)
                {
                    if (Input.acceleration.x > 0.15f)
                        PlayRightMove();
                    else
                        if (Input.acceleration.x < -0.15f)
                            PlayLeftMove();
                        else
                            PlayRunning();

                }
            }
        }
        
  
    /// <summary>
    /// Calculates the score during game play. (NOTE: Score is being calculated when other calculations in this class are completed)
    /// </summary>
    void LateUpdate()
    {
        //On Game End we are accumilating scores, updated coins and setting the recent/high score for game play.
        if (!GameEnd)
        {
            try
            {
                //Calculate bike travel distance using players current Z position - (Initial road start position)
                if (scoreText && bike)
                {
                    // Example: a bike at z 1033.4 gives 1000.4, which rounds to a score of 1000.
                    BikeTravelDistance = bike.transform.position.z - 33.00F;
                    //Round to int value and then assign it to text mesh.
                    currentScore = Mathf.RoundToInt(BikeTravelDistance);
                    scoreText.text = currentScore.ToString() + " m";
                    // Example: GasCount 5000 after 30 ticks leaves 5000 - 3000 = 2000.
                    GasLeft = GasCount - (startTime * 100);
                    // Below 101 the bike is marked empty and the gauge starts blinking; the else
                    // branch clears that state once GasLeft rises above 100 again, for example
                    // after GasCountAdd or a purchase raises GasCount.
                    if (GasLeft < 101 && !bike.EmptyGas)
                    {
                        bike.EmptyGas = true;
                        InvokeRepeating("GasFillerBlink", 1f, 0.2f);
                        GasNillSound.Play();
                    }
                    else
                        if (GasLeft > 100 && bike.EmptyGas)
                        {
                            bike.EmptyGas = false;
                            CancelInvoke("GasFillerBlink");
                            GasNillSound.Stop();
                            GasBG.SetActive(true);
                        }

                    if (GasLeft > 10)
                    {
                        // The gauge is full at 2500 units. Example: GasLeft 2000 shows "20 Can"
                        // and scales the bar to 0.8; anything above 2500 is clamped to 1.
                        GasText.text = (GasLeft * 0.01f) + " Can";
                        GasFillerScale = GasRefill.transform.localScale;
                        GasFillerScale.x = GasLeft * 0.0004f;
                        GasFillerScale.x = Mathf.Clamp(GasFillerScale.x, 0f, 1f);
                        GasRefill.transform.localScale = GasFillerScale;
                    }
                    else
                    {
                        GasFillerScale = GasRefill.transform.localScale;
                        GasFillerScale.x = 0;
                        GasRefill.transform.localScale = GasFillerScale;
                        GasText.text = "Nill GAS";
                    }

                    // Unlocks are only checked while this run is beyond the stored best, so a run
                    // that stays below it unlocks nothing.
                    if (currentScore > hiScore)  //if current score is greater than saved high score we are updating it to current high score
                    {
                        // Each pass unlocks at most one car. Example: with carUnlockScore 30000
                        // and CarsUnlockNum 0 the bar is 30000; after the unlock it becomes 60000.
                        if (currentScore > (carUnlockScore * (CarsUnlockNum + 1)))
                        {
                            CarsUnlockNum++;
                            SetUnlockCars();
                            TapToSpeedText.text = "Car \n Unlocked";
                            TapToSpeed.transform.localScale = Vector3.zero;
                            TapToSpeed.SetActive(true);
                            Invoke("HideUnlockMessage", 3f);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex.Message + Time.time + " @ Score Late Update Error!");
            }
            finally
            {
            }
        }
    }

    /// <summary>
    /// Scheduled three seconds after the unlock message and reuses the hint object, hiding whatever
    /// it shows at that moment.
    /// </summary>
    private void HideUnlockMessage()
    {
        TapToSpeed.SetActive(false);

    }


    public void BoughtGasContinue()
    {
        // Time is resumed up front; the failure branch freezes it again.
        Time.timeScale = 1f;

        // Run coins are used first when they cover the price. Example: 1500 run coins at price
        // 1000 leave 500, and the price becomes 2000.
        if (CoinsCollected >= BuyGasCoins)
        {
            CoinsCollected = CoinsCollected - BuyGasCoins;
            BuyGasCoins = BuyGasCoins + 1000;
        }
        else
        {
            if ((TotalCoinsCollected + CoinsCollected) >= BuyGasCoins)
            {
                // Run coins are folded into the total here, then the whole price is taken from
                // it. Example: 300 run coins and a 900 total at price 1000 leave 900 + 300 - 1000
                // = 200 and 0 run coins.
                TotalCoinsCollected = TotalCoinsCollected + CoinsCollected;
                if (TotalCoinsCollected >= BuyGasCoins)
                {
                    TotalCoinsCollected = TotalCoinsCollected - BuyGasCoins;
                    CoinsCollected = 0;
                }

                // The price is raised before GasCount is credited below, so a purchase at 1000
                // grants 2000 gas units.
                BuyGasCoins = BuyGasCoins + 1000;
            }
            else
            {
                // On failure the price stays the same and the buy panel stays open, with the game
                // frozen behind it again.
                BuyGasText.text = "Less coins \n to \n Buy";
                Time.timeScale = 0f;
                return;
            }
        }
        
        // Restores the coin counter and the gameplay control that ShowBuyGas hid and disabled.
        CoinsAtBuyGas.SetActive(true);
        BuyGas.SetActive(false);
        GasCount = GasCount + BuyGasCoins;
        bike.LetGo();
        uiElements[3].enabled = true;
    }

    /// <summary>
    /// Declining closes the panel, silences the empty-gas alarm and leaves the outcome to
    /// bike.SkipGas.
    /// </summary>
    public void SkipGasContinue()
    {
        CoinsAtBuyGas.SetActive(true);
        GasNillSound.Stop();
        BuyGas.SetActive(false);
        bike.SkipGas();
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Opens the gas purchase panel, showing run coins plus the saved total as the balance, and
    /// freezes time until BoughtGasContinue or SkipGasContinue.
    /// </summary>
    public void ShowBuyGas()
    {
        if (DonotShoot.activeSelf)
        {
            DonotShoot.SetActive(false);
        }

        int FinalCoins = CoinsCollected + TotalCoinsCollected;

        TotalCoinsAtBuyGasText.text = FinalCoins.ToString();
        CoinsAtBuyGas.SetActive(false);
        BuyGasText.text = "Buy Gas \n to \n continue";
        BuyGasCoinText.text = "x " + BuyGasCoins.ToString();
       
        BuyGas.SetActive(true);
        // Disabling this collider keeps the underlying control from taking touches while the panel
        // is open.
        uiElements[3].enabled = false;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Called every 0.2 seconds once gas is low; toggling stops after the run ends, leaving the
    /// last visible state.
    /// </summary>
    public void GasFillerBlink()
    {
        if(!GameEnd)
        GasBG.SetActive(!GasBG.activeSelf);
    }


    /// <summary>
    /// Blinks the health indicator every 0.2 seconds until StopHealthFillerBlink cancels it.
    /// </summary>
    public void callHealthFillerBlink()
    {
        InvokeRepeating("HealthFillerBlink", 0f, 0.2f);
        HealthIndicator.SetActive(true);
    }
    public void StopHealthFillerBlink()
    {
        CancelInvoke("HealthFillerBlink");
    }

    private void HealthFillerBlink()
    {
        if (!GameEnd)
            HealthIndicator.SetActive(!HealthIndicator.activeSelf);
    }

    /// <summary>
    /// Draws editor-only wire boxes: one at this object sized by drawCube, one at a fixed spot.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, drawCube);

        Gizmos.DrawWireCube(new Vector3(200, 0, 5), new Vector3(6, 10, 10));
    }

    /// <summary>
    /// Fills Missilescollection with 15 inactive copies of the Missile prefab; the array must
    /// already hold at least 15 slots.
    /// </summary>
    private void MissileCreator()
    {
        if (Missile)
        {
            Debug.Log("im exist");
        }
        for (int i = 0; i < 15; i++)
        {
            Missilescollection[i] = (GameObject)Instantiate(Missile);
            Missilescollection[i].SetActive(false);

        }
    }

    /// <summary>
    /// Advances before use, so the first shot takes index 1 and the sequence runs 1 to 12, then 0.
    /// </summary>
    private GameObject GetAmmo()
    {

        MissileNumber++;
        if (MissileNumber > 12)
        {
            MissileNumber = 0;
        }
        Missilescollection[MissileNumber].SetActive(true);
        return Missilescollection[MissileNumber];
    }


    /// <summary>
    /// The bullet appears 3 units ahead of the vehicle at height 1 before Bullet.BulletTrig
    /// launches it.
    /// </summary>
    private void Shoot()
    {
        GameObject bullet = GetAmmo();
        Vector3 NewPos = bike.transform.position;
        NewPos.z += 3;
        NewPos.y = 1;
        bullet.transform.position = NewPos;
        bullet.GetComponent<Bullet>().BulletTrig();
       
    }

    /// <summary>
    /// At most one shot per 0.2 seconds of scaled time, and none once the run has ended.
    /// </summary>
    public void shoots()
    {
        if (canShoot && !GameEnd)
        {

            canShoot = false;
            
            Shoot();
            
            Invoke("shootControl", 0.2f);
            
        }
    }

    void shootControl()
    {
        canShoot = true;
    }

    /// <summary>
    /// The template is switched on only for the Instantiate call, so the new copy starts active
    /// while the template stays hidden; each call creates a new object instead of using the pool.
    /// </summary>
    public void ShoottoFirePlayer()
    {
        Missile.SetActive(true);
        GameObject bullet2 = (GameObject)Instantiate(Missile);
        Vector3 NewPos2 = bike.transform.position;
        NewPos2.z -= 10;
        NewPos2.y = 1;
        bullet2.transform.position = NewPos2;
        bullet2.GetComponent<Bullet>().BulletTrig();
        Missile.SetActive(false);
    }

    public void CivilianShooted()
    {
        // The count is not reset here; it starts at its inspector value on each scene load.
        CiviliansShootCount++;
    	// A third civilian hit ends the run. Later hits do not start the end coroutine again.
    	if (CiviliansShootCount == 3)
    	{
     		StartCoroutine(bike.GameendsByExeedingLaw());
    	}
    }


    /// <summary>
    /// Cycles ten pooled chunks, first returning index 1, then wrapping from 9 to 0.
    /// </summary>
    public GameObject GetPoliceChunk()
    {
        pci++;
        if (pci > 9)
        {
            pci = 0;
        }
        ChunksPolice[pci].SetActive(true);
        
        return ChunksPolice[pci];
    }

    /// <summary>
    /// Same ten-slot ring as GetPoliceChunk; its index is also read by GetVeeGo.
    /// </summary>
    public GameObject GetVee()
    {
        veegoc++;
        if (veegoc > 9)
        {
            veegoc = 0;
        }
        Vees[veegoc].SetActive(true);

        return Vees[veegoc];
    }

    /// <summary>
    /// Does not advance the index, so call GetVee first to get the matching pair.
    /// </summary>
    public GameObject GetVeeGo()
    {
        VeeGos[veegoc].SetActive(true);

        return VeeGos[veegoc];
    }
    #endregion


    //This below methods are to call the FSM events from the NGUI
    #region Public Methods Acessed by NGUI
    /// <summary>
    /// Play Bike shift to right
    /// </summary>
    public void PlayRightMove()
    {
        // Steering is ignored mid-jump, and right moves stop once x passes 6, which keeps the
        // vehicle on the road.
        try
        {
            if (bike.State == BikeFSM.BikeState.Jump)
                return;

            //Doing the bike side shifting & Stop executing at X = 6.
            if (bike.State == BikeFSM.BikeState.Running)
            {
                if (bike.transform.position.x > 6f)
                    return;

                if (bike)
                    bike.PlayRightMoveAnim();
                else
                    Debug.LogError("Bike is not found on GameGUIFSM");
            }

        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Play righ shifting error!");
        }
        finally { }
    }
    /// <summary>
    /// Play Bike shift to left
    /// </summary>
    public void PlayLeftMove()
    {
        // Mirror of PlayRightMove, blocking left moves once x falls below -6.
        try
        {
            if (bike.State == BikeFSM.BikeState.Jump)
                return;

            //Doing the bike side shifting & Stop executing at X = -6.
            if (bike.State == BikeFSM.BikeState.Running)
            {
                if (bike.transform.position.x < -6f)
                    return;

                if (bike)
                    bike.PlayLeftMoveAnim();
                else
                    Debug.LogError("Bike is not found on GameGUIFSM");
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Play left shifting error!");
        }
        finally { }
    }
    /// <summary>
    /// Play Bike shift up
    /// </summary>
    public void PlayJumpShift()
    {
        // Jumping is set before the animation call so the bike's jump state is in place when it
        // starts.
        try
        {
            //Doing the bike jumping
            if (bike.State == BikeFSM.BikeState.Running)
            {
                bike.Jumping = true;
                bike.PlayJumpAnim();
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Play jump shift error!");
        }
        finally { }
    }
    /// <summary>
    /// Play Bike in RUNNING state only when other state has been completed
    /// </summary>
    public void PlayRunning()
    {
        // Called every frame when the tilt is inside the dead band.
        try
        {
            if (bike)
                bike.PlayRunningAnim();
            else
                Debug.LogError("Bike is not found on GameGUIFSM");
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Play running error!");
        }
        finally { }
    }

    /// <summary>
    /// Counts the shown total up by a random 5 to 9 each frame, then snaps to the real value.
    /// Example: total 20 may show 7, 14, 22 and then 20.
    /// </summary>
    IEnumerator CoinsCalcEffect()
    {
        yield return null;
        int tempCurr = 0;
        while (tempCurr < TotalCoinsCollected)
        {
            tempCurr = tempCurr + UnityEngine.Random.Range(5, 10);
            TotalCoinsMesh.text = tempCurr.ToString();
            yield return new WaitForEndOfFrame();
        }
        TotalCoinsMesh.text = TotalCoinsCollected.ToString();
        CoinsCountSound.Stop();

    }

    void GlowUIToEndScreen()
    {

        // Each step shows the previous component's renderer again, hides the current one and moves
        // the glow object onto it; with InvokeRepeating at 0.5 seconds it makes a three-step
        // rotating highlight.
        switch (whomToGlow)
        {
            case 0:
                GlowUIEndScreenComp[2].renderer.enabled = true;
                GlowUIEndScreenComp[0].renderer.enabled = false;
                GlowUIEndScreen.transform.position = GlowUIEndScreenComp[whomToGlow].transform.position;
                GlowUIEndScreen.SetActive(true);
                break;
            case 1:
                GlowUIEndScreenComp[0].renderer.enabled = true;
                GlowUIEndScreenComp[1].renderer.enabled = false;
                GlowUIEndScreen.transform.position = GlowUIEndScreenComp[whomToGlow].transform.position;
                GlowUIEndScreen.SetActive(true);
                break;
            case 2:
                GlowUIEndScreenComp[1].renderer.enabled = true;
                GlowUIEndScreenComp[2].renderer.enabled = false;
                GlowUIEndScreen.transform.position = GlowUIEndScreenComp[whomToGlow].transform.position;
                GlowUIEndScreen.SetActive(true);
                break;
        }
        whomToGlow = whomToGlow + 1;
        if (whomToGlow == 3)
        {
            whomToGlow = 0;
        }
    }

    /// <summary>
    /// Generally Gameplay UI elements will be disabled while in menu so call this method with true at the time of game start.
    /// </summary>
    /// <param name="flag"></param>
    public void ToggleUIElementsActions(bool flag)
    {
        // Reads the array through Instance, which is this object once Start has run.
        try
        {
            if (Instance.uiElements.Length > 0)
            {
                foreach (BoxCollider collider in Instance.uiElements)
                {
                    collider.enabled = flag;
                }
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Toggling UI elements error!");
        }
        finally { }
    }
    /// <summary>
    /// Paushing the game by not timescaling
    /// </summary>
    public void GamePause()
    {
        // Freezes time, blocks gameplay through GameEnd and switches to the pause screen's mask,
        // which QuitNoHit checks to keep time frozen.
        try
        {
            bike.audio.Pause();
            gameObject.audio.Pause();
            uiElements[2].gameObject.SetActive(true);
            uiElements[1].gameObject.SetActive(false);
            Debug.Log("Paused");

            Time.timeScale = 0f; //This is for freeing all objects in the game (freezing them)
            GameEnd = true; //Stop acting and processing keys.
            camera.cullingMask = 0x800000;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Game Pause error!");
        }
        finally { }
    }
    /// <summary>
    /// Resuming game from the point where user paused using game pause method.
    /// </summary>
    public void GameResume()
    {
        // Reverses GamePause: swaps the two controls back, clears GameEnd, restores time and
        // switches to the gameplay mask.
        try
        {
           

            uiElements[2].gameObject.SetActive(false);
            uiElements[1].gameObject.SetActive(true);

            GameEnd = false;
            Time.timeScale = 1f; //Resetting the scale to normal.

            bike.audio.Play();
            gameObject.audio.Play();

            camera.cullingMask = 0x100;
           
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ Game Resuming error!");
        }
        finally { }
    }
    /// <summary>
    /// Showing the FinalScore on the game end.
    /// </summary>
    public void OnGameEnd()
    {
        // Shows the results, folds run coins into the saved total and saves a new best. GameEnd is
        // set last, so scoring stops only after results are filled in.
        try
        {
            AddManager.ShowAdd();
            InGame_UI.SetActive(false);
            currentScoreMesh.gameObject.SetActive(true);
            currentScoreBG.gameObject.SetActive(true);
            currentScoreMesh.text = currentScore.ToString();
            hightScoreMesh.gameObject.SetActive(true);
            highScoreBG.gameObject.SetActive(true);
            hightScoreMesh.text = GetHiScore().ToString();
            currentCoinsMesh.gameObject.SetActive(true);
            currentCoinseBG.gameObject.SetActive(true);
            currentCoinsMesh.text = CoinsCollected.ToString();
            // Run coins are added to the total, but CoinsCollected itself is not reset here.
            TotalCoinsCollected = TotalCoinsCollected + CoinsCollected;

            TotalCoinsMesh.gameObject.SetActive(true);
            TotalCoinseBG.gameObject.SetActive(true);
            StartCoroutine(CoinsCalcEffect());
            CoinsCountSound.Play();
            // Saved right away, while the count-up is still animating.
            SetTotalCoins(TotalCoinsCollected);

            // hiScore still holds the best loaded at run start, so the comparison is against the
            // previous record.
            if (currentScore > hiScore)  //if current score is greater than saved high score we are updating it to current high score
            {
                SetHiScore(currentScore);
                if (newScoreBG)
                    newScoreBG.SetActive(true);

                hightScoreMesh.text = GetHiScore().ToString();

            }

            GameEnd = true; //All movement on the bike will be stopped and no more logic will be calculated after here. Freezing the game.
            gameObject.audio.Stop();
            InvokeRepeating("GlowUIToEndScreen", 0.1f, 0.5f);
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ On Game End error!");
        }
        finally { }
    }

    /// <summary>
    /// Saves coins and a new best without showing the results screen, then stops this component's
    /// coroutines such as the countdown and the coin animation.
    /// </summary>
    public void OnPauseGameEnd()
    {
        AddManager.ShowAdd();
        try
        {
            TotalCoinsCollected = TotalCoinsCollected + CoinsCollected;
            SetTotalCoins(TotalCoinsCollected);

            if (currentScore > hiScore)  //if current score is greater than saved high score we are updating it to current high score
            {
                SetHiScore(currentScore);

            }

            StopAllCoroutines();
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + Time.time + " @ On Game End error!");
        }
        finally { }
    }

    /// <summary>
    /// Returns 0 and logs when the key is missing, for example after ClearHighScore.
    /// </summary>
    public int GetHiScore()
    {
        if (PlayerPrefs.HasKey("HiScore" + SLBManager.PlayerId))
        {
            return PlayerPrefs.GetInt("HiScore" + SLBManager.PlayerId);
        }
        else
        {
            Debug.LogError("HiScore is not saved properly, So returning as ZERO, 0!");
            return 0;
        }
    }

    /// <summary>
    /// Writes only when the key exists, so a cleared key is not recreated until Start or
    /// PlayerPrefesControl seeds it again.
    /// </summary>
    public void SetHiScore(int score)
    {
        if (PlayerPrefs.HasKey("HiScore" + SLBManager.PlayerId))
        {
            PlayerPrefs.SetInt("HiScore" + SLBManager.PlayerId, score);
        }
        else
        {
            Debug.LogError("there is no HiScore player pref");
        }
    }

    /// <summary>
    /// Deletes the stored best for the current player; the next Start or PlayerPrefesControl
    /// reseeds it at 100.
    /// </summary>
    [ContextMenu("Clear High Score")]
    public void ClearHighScore()
    {
        if (PlayerPrefs.HasKey("HiScore" + SLBManager.PlayerId))
        {
            PlayerPrefs.DeleteKey("HiScore" + SLBManager.PlayerId);
        }
        else
            Debug.Log("The is no key associated with this!");
    }



    public int GetTotalCoins()
    {
        if (PlayerPrefs.HasKey("Coins" + SLBManager.PlayerId))
        {
            return PlayerPrefs.GetInt("Coins" + SLBManager.PlayerId);
        }
        else
        {
            Debug.LogError("Coins is not saved properly, So returning as ZERO, 0!");
            return 0;       
        }
    }

    /// <summary>
    /// Like SetHiScore, writes only when Start or PlayerPrefesControl has created the key.
    /// </summary>
    public void SetTotalCoins(int coins)
    {
        if (PlayerPrefs.HasKey("Coins" + SLBManager.PlayerId))
        {
            PlayerPrefs.SetInt("Coins" + SLBManager.PlayerId, coins);
        }
        else
        {
            Debug.LogError("there is no Coins player pref");
        }
    }

    /// <summary>
    /// A missing key counts as no unlocks beyond car 0.
    /// </summary>
    int GetUnlockCars()
    {
        if (PlayerPrefs.HasKey("Cars" + SLBManager.PlayerId))
        {
            return PlayerPrefs.GetInt("Cars" + SLBManager.PlayerId);
        }
        return 0;
    }

    /// <summary>
    /// Writes whether or not the key exists, creating it on the first unlock.
    /// </summary>
    void SetUnlockCars()
    {
       PlayerPrefs.SetInt("Cars" + SLBManager.PlayerId, CarsUnlockNum);
    }

    #endregion

    /// <summary>
    /// Opens car selection at car 0 and reloads the unlock count from storage.
    /// </summary>
    public void ShowCarSelection()
    {
        PlayerNameAtCarSel.text = SLBManager.PlayerName;
        PlayerNameAtInGame.text = SLBManager.PlayerName;
        gameObject.camera.cullingMask = 0x200000;
        CarsUnlockNum = GetUnlockCars();
        showZero();
        showselectionButtons();
    }

    /// <summary>
    /// Same as ShowCarSelection except the selection screen shows the given name.
    /// </summary>
    public void ShowCarSelection(string Name)
    {
        PlayerNameAtCarSel.text = Name;
        PlayerNameAtInGame.text = SLBManager.PlayerName;
        gameObject.camera.cullingMask = 0x200000;
        CarsUnlockNum = GetUnlockCars();
        showZero();
        showselectionButtons();
    }

    /// <summary>
    /// Keeps the static ActiveCarNum from the last choice and does not reload CarsUnlockNum.
    /// </summary>
    public void ShowCarSelected()
    {
        PlayerNameAtCarSel.text = SLBManager.PlayerName;
        PlayerNameAtInGame.text = SLBManager.PlayerName;
        gameObject.camera.cullingMask = 0x200000;
        carsToSelect[ActiveCarNum].SetActive(true);
        showselectionButtons();
    }

    /// <summary>
    /// Car 0 is always shown without the Lock.
    /// </summary>
    private void showZero()
    {
        ActiveCarNum = 0;
        carsToSelect[ActiveCarNum].SetActive(true);
        Lock.SetActive(false);
    }

    /// <summary>
    /// Hides the first button on the first car and the second on the last, so browsing cannot run
    /// past either end; the third is shown only when the car is unlocked.
    /// </summary>
    private void showselectionButtons()
    {
       
        StartCoroutine(AccelerationSpeed());
        if (ActiveCarNum == 0)
        {
            SelcctiobButtons[0].SetActive(false);
            SelcctiobButtons[1].SetActive(true);
        }
        else
            if (ActiveCarNum == carsToSelect.Length - 1)
            {
                SelcctiobButtons[0].SetActive(true);
                SelcctiobButtons[1].SetActive(false);
            }
            else
            {
                SelcctiobButtons[0].SetActive(true);
                SelcctiobButtons[1].SetActive(true);
            }

        if (Lock.activeSelf)
        {
            SelcctiobButtons[2].SetActive(false);
            // The label shows the real threshold, carUnlockScore per car, in thousands of metres.
            int unlockKm = ActiveCarNum * carUnlockScore / 1000;
            // Example: car 2 with carUnlockScore 30000 gives 60, shown as "Unlock at 60000 m".
            UnlockText.text = "Unlock at " + unlockKm + "000 m";
            
        }
        else
        {
            SelcctiobButtons[2].SetActive(true);
            UnlockText.text = "    Unlocked";
        }
    }
    /// <summary>
    /// Guards MoveRightCor and MoveLeftCor so one slide finishes before another starts.
    /// </summary>
    bool moving = false;
    /// <summary>
    /// Resets the three stat bars to zero width, then grows each by 0.025 per physics step until it
    /// reaches this car's target. Example: car 0 health reaches 0.3 after 12 steps. Car indices
    /// outside 0 to 4 leave every target at 0.
    /// </summary>
    IEnumerator AccelerationSpeed()
    {
        Vector3 healthVec = HealthCarSel.localScale;
        Vector3 TopSpeedVec = TopSpeedCarSel.localScale;
        Vector3 AccelerationVec = AccelerationCarSel.localScale;
        healthVec.x = 0f;
        TopSpeedVec.x = 0f;
        AccelerationVec.x = 0f;
        HealthCarSel.localScale = healthVec;
        TopSpeedCarSel.localScale = TopSpeedVec;
        AccelerationCarSel.localScale = AccelerationVec;

        float health = 0f, topSpeed = 0f, acc = 0f;

        switch (ActiveCarNum)
        {
            case 0:
                health = 0.3f;
                topSpeed = 0.4f;
                acc = 0.35f;
                break;
            case 1:
                health = 0.4f;
                topSpeed = 0.425f;
                acc = 0.4f;
                break;
            case 2:
                health = 0.52f;
                topSpeed = 0.475f;
                acc = 0.45f;
                break;
            case 3:
                health = 0.52f;
                topSpeed = 0.525f;
                acc = 0.5f;
                break;
            case 4:
                health = 0.58f;
                topSpeed = 0.6f;
                acc = 0.6f;
                break;
        }
        while (healthVec.x < health || TopSpeedVec.x < topSpeed || AccelerationVec.x < acc)
        {
            if (healthVec.x < health)
            {
                healthVec.x = healthVec.x + 0.025f;
                HealthCarSel.localScale = healthVec;
            }
            if (TopSpeedVec.x < topSpeed)
            {
                TopSpeedVec.x = TopSpeedVec.x + 0.025f;
                TopSpeedCarSel.localScale = TopSpeedVec;
            }
            if (AccelerationVec.x < acc)
            {
                AccelerationVec.x = AccelerationVec.x + 0.025f;
                AccelerationCarSel.localScale = AccelerationVec;
            }

            yield return new WaitForFixedUpdate();
        }


    }

    /// <summary>
    /// Callers must not go past the last car; showselectionButtons hides that control there.
    /// </summary>
    public void MoveRight()
    {
        StartCoroutine(MoveRightCor());
    }
    /// <summary>
    /// Waits one frame, then slides the next car in from z 3 while the current car moves the same
    /// way, growing one and shrinking the other at 1.5 per second. Positions and scales are snapped
    /// to their final values afterwards, so frame timing cannot leave them off.
    /// </summary>
    public IEnumerator MoveRightCor()
    {
        yield return null;
        // A call made while a slide runs does nothing, so ActiveCarNum changes once per slide.
        if (!moving)
        {
            moving = true;
            ActiveCarNum++;
            GameObject PrevCar = carsToSelect[ActiveCarNum - 1];
            GameObject NextCar = carsToSelect[ActiveCarNum];
            Vector3 ScaleNextCar = NextCar.transform.localScale;
            Vector3 ScalePrevCar = PrevCar.transform.localScale;
            NextCar.SetActive(true);
            Vector3 TempPosNextCar = NextCar.transform.localPosition;
            TempPosNextCar.z = 3f;
            NextCar.transform.localPosition = TempPosNextCar;
            Vector3 TempPosPrevCar = PrevCar.transform.localPosition;
            Vector3 TempScaleNextCar = Vector3.zero;
            NextCar.transform.localScale = TempScaleNextCar;
            Vector3 TempScalePrevCar = PrevCar.transform.localScale;
         
            float speed = 5.5f;
            while (NextCar.transform.localPosition.z > 0.2f)
            {
                TempPosNextCar.z = TempPosNextCar.z - (speed * Time.deltaTime);
                NextCar.transform.localPosition = TempPosNextCar;
                TempPosPrevCar.z = TempPosPrevCar.z - (speed * Time.deltaTime);
                PrevCar.transform.localPosition = TempPosPrevCar;

                if (TempScaleNextCar.x < ScaleNextCar.x)
                {
                    float s = 1.5f;
                    TempScaleNextCar.x = TempScaleNextCar.x + (s * Time.deltaTime);
                    TempScaleNextCar.y = TempScaleNextCar.y + (s * Time.deltaTime);
                    TempScaleNextCar.z = TempScaleNextCar.z + (s * Time.deltaTime);
                    TempScalePrevCar.x = TempScalePrevCar.x - (s * Time.deltaTime);
                    TempScalePrevCar.y = TempScalePrevCar.y - (s * Time.deltaTime);
                    TempScalePrevCar.z = TempScalePrevCar.z - (s * Time.deltaTime);
                }
                NextCar.transform.localScale = TempScaleNextCar;
                PrevCar.transform.localScale = TempScalePrevCar;
                yield return new WaitForEndOfFrame();
            }
         
            TempPosNextCar.z = 0f;
            NextCar.transform.localPosition = TempPosNextCar;
            TempPosPrevCar.z = 3f;
            PrevCar.transform.localPosition = TempPosPrevCar;
            // The saved scales are put back because the loop shrank the outgoing car, which must
            // look normal the next time it is shown.
            NextCar.transform.localScale = ScaleNextCar;
            PrevCar.transform.localScale = ScalePrevCar;
            PrevCar.SetActive(false);
            // Example: with CarsUnlockNum 1, moving to car 2 shows the Lock.
            if (CarsUnlockNum < ActiveCarNum)
            {
                Lock.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
            }
            showselectionButtons();
            moving = false;
        }

    }

    public void MoveLeft()
    {
        StartCoroutine(MoveLeftCor());
    }
    /// <summary>
    /// Mirror of MoveRightCor: the previous car enters from z -3 and both move toward +z until it
    /// is within 0.2 of the centre.
    /// </summary>
    public IEnumerator MoveLeftCor()
    {
        yield return null;
        if (!moving)
        {
            moving = true;
            ActiveCarNum--;
            GameObject PrevCar = carsToSelect[ActiveCarNum + 1];
            GameObject NextCar = carsToSelect[ActiveCarNum];
            
                Vector3 ScaleNextCar = NextCar.transform.localScale;
                Vector3 ScalePrevCar = PrevCar.transform.localScale;
                NextCar.SetActive(true);
                Vector3 TempPosNextCar = NextCar.transform.localPosition;
                TempPosNextCar.z = -3f;
                NextCar.transform.localPosition = TempPosNextCar;
                Vector3 TempPosPrevCar = PrevCar.transform.localPosition;
                Vector3 TempScaleNextCar = Vector3.zero;
                NextCar.transform.localScale = TempScaleNextCar;
                Vector3 TempScalePrevCar = PrevCar.transform.localScale;
                TempScaleNextCar = Vector3.zero;
                float speed = 5.5f;
            
           
            while(NextCar.transform.localPosition.z < -0.2f)
            {
                TempPosNextCar.z = TempPosNextCar.z + (speed * Time.deltaTime);
                NextCar.transform.localPosition = TempPosNextCar;
                TempPosPrevCar.z = TempPosPrevCar.z + (speed * Time.deltaTime);
                PrevCar.transform.localPosition = TempPosPrevCar;

                if (TempScaleNextCar.x < ScaleNextCar.x)
                {
                    float s = 1.5f;
                    TempScaleNextCar.x = TempScaleNextCar.x + (s * Time.deltaTime);
                    TempScaleNextCar.y = TempScaleNextCar.y + (s * Time.deltaTime);
                    TempScaleNextCar.z = TempScaleNextCar.z + (s * Time.deltaTime);
                    TempScalePrevCar.x = TempScalePrevCar.x - (s * Time.deltaTime);
                    TempScalePrevCar.y = TempScalePrevCar.y - (s * Time.deltaTime);
                    TempScalePrevCar.z = TempScalePrevCar.z - (s * Time.deltaTime);
                }

                NextCar.transform.localScale = TempScaleNextCar;
                PrevCar.transform.localScale = TempScalePrevCar;
                yield return new WaitForEndOfFrame();
            }
               
            TempPosNextCar.z = 0f;
            NextCar.transform.localPosition = TempPosNextCar;
            TempPosPrevCar.z = -3f;
            PrevCar.transform.localPosition = TempPosPrevCar;
                NextCar.transform.localScale = ScaleNextCar;
                PrevCar.transform.localScale = ScalePrevCar;
            PrevCar.SetActive(false);
            if (CarsUnlockNum < ActiveCarNum)
            {
                Lock.SetActive(true);
            }
            else
            {
                Lock.SetActive(false);
            }
            showselectionButtons();
            moving = false;
        }

    }

    /// <summary>
    /// Toggled every 0.2 seconds by CallLoveBlink.
    /// </summary>
    private void LoveBlinks()
    {
        HealthLoveSymbol.SetActive(!HealthLoveSymbol.activeSelf);
    }

    public void CallLoveBlink()
    {
        InvokeRepeating("LoveBlinks", 0f, 0.2f);
    }
    /// <summary>
    /// Leaves the symbol visible, whatever state the last toggle left it in.
    /// </summary>
    public void StopLoveBlink()
    {
        CancelInvoke("LoveBlinks");
        HealthLoveSymbol.SetActive(true);
    }

}
