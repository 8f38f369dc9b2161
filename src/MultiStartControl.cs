/*
 * Drives one networked race car through the whole match, from spawn to race end. Start places the
 * local car on a spawn point chosen from the number of cars present and broadcasts its name and
 * slot. Update then runs a countdown that pins the car and releases it at zero, and fires any held
 * power-up. Power-ups go out as Photon RPCs that run on every client's copy of the user's car, so
 * the shared HUD slot and effects follow that car's playerNumber. Trigger callbacks handle
 * pickups, the finish line, hits and game over, and Finished turns the placing into saved coins
 * and gems.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Each car object carries one instance on every client, and Photon routes an RPC to the copy with
/// the same view on each client. Checks on photonView.isMine split work so that input, countdown
/// and rewards run only on the owning client, while visuals and sounds run everywhere.
/// </summary>
public class MultiStartControl : Photon.MonoBehaviour
{
    public GameObject comPlayerCar;
    public bool isSinglePlayer;
    public GameObject fireBall;
    public GameObject bullet;
    /// <summary>
    /// Set from the scene order when Start runs on the owning client, and from the SetName RPC on
    /// the other clients. Its value minus one indexes the four-slot HUD arrays, so it is expected
    /// to be 1 to 4.
    /// </summary>
    public int playerCount;
    public int playerNumber;
    public GameObject playerTrigger;
    public GameObject turret;
    public GameObject rearCam;
    public GameObject speedEffect;
    public GameObject magnetEffect;

    
    private bool speedEffectActive;
    /// <summary>
    /// Holds the power-up picked up last, as one of "blind", "engineFail", "speed", "icemine",
    /// "shootfire", "reversecontrol" or "sidewinder", or empty when none is held. A new pickup
    /// overwrites it.
    /// </summary>
    public string bonus;
    
    private UILabel lblBonus;
    private bool engineDown;
    /// <summary>
    /// Seconds the backward push lasts while engineDown is set. Start sets it to 0.07 and copies
    /// that into engineDownTimeCD, which FixedUpdate uses to restore it after each use.
    /// </summary>
    public float engineDownTime;
    private float engineDownTimeCD;
    private bool speedUp;
    private float speedUpTimer;
    /// <summary>
    /// Seconds the motion blur and speed effect stay on after a speed boost; Update counts it down
    /// and resets it to 2.5.
    /// </summary>
    private float speedEffectTimer = 2.5f;
    /// <summary>
    /// Shots left on the turret for the "shootfire" power-up.
    /// </summary>
    private int shootNumber = 3;

    public AudioClip shootSound;
    public AudioClip turretSound;
    public AudioClip speedSound;
    public AudioClip speedSound2;
    public AudioClip iceSound;
    public AudioClip winSound;
    public AudioClip expSound;
    public AudioClip missileSound;
    public AudioClip powerupPickupSound;
    public AudioClip magnetSound;
    public AudioClip magnetUseSound;
    public AudioClip blindSound;
    public AudioClip reverseUseSound;
    public AudioClip reverseSound;
    public GameObject bigExp;
    public GameObject sidewinder;

    private GameObject rearMirror;
    private GameObject finishLine;
    private GameObject[] playerList;
    private ButtonPress btnBonus;
    /// <summary>
    /// Seconds of pre-race countdown, counted down only on the owning client once four cars are
    /// present. The race starts when it reaches zero.
    /// </summary>
    public float countDown = 15f;
    private GameObject endMenu;
    private bool reverseControl;
    private float reverseTimer;
    private float writeNamesTimer = 2f;



    public UILabel[] lblUseName;
    public UISprite[] useIcon;
    private GameObject lblPlace1, lblPlace2, lblPlace3, lblPlace4;
    private GameObject endMenuButtons;
    /// <summary>
    /// Filled by SkillEngineFail with every other car in the scene.
    /// </summary>
    public System.Collections.Generic.List<GameObject> gos = new System.Collections.Generic.List<GameObject>();
    private string[] names;
    private bool isGameReady;
    private GameObject[] players;
    private bool startOnce;
    private bool engineDownSoundOnce;
    private bool nameOnce;
    /// <summary>
    /// Names in the order the Finished RPC reached this instance, indexed by the shared finish
    /// count minus one.
    /// </summary>
    private string[] finishOrder;
    private int playerLevel;

    private int randomSkill;

    void Start()
    {
        // Disables this script for cars whose owner is not active, so none of the following
        // per-frame logic runs for them. Start itself still runs to the end.
        if (!photonView.isOwnerActive)
        {
            gameObject.GetComponent<MultiStartControl>().enabled = false;
        }
        names = new string[4];

        // A counter reached through the class name and shared by every car instance, so each car
        // raises it once on each client.
        RoomConnectControl.connectedCars++;


        // The HUD holds four slots, one per player. These fields are declared public but are
        // rebuilt here from the scene objects found by name.
        lblUseName = new UILabel[4];
        useIcon = new UISprite[4];

        

        lblUseName[0] = GameObject.Find("lblUsedName1").GetComponent<UILabel>();
        lblUseName[1] = GameObject.Find("lblUsedName2").GetComponent<UILabel>();
        lblUseName[2] = GameObject.Find("lblUsedName3").GetComponent<UILabel>();
        lblUseName[3] = GameObject.Find("lblUsedName4").GetComponent<UILabel>();

        useIcon[0] = GameObject.Find("powerupIcon1").GetComponent<UISprite>();
        useIcon[1] = GameObject.Find("powerupIcon2").GetComponent<UISprite>();
        useIcon[2] = GameObject.Find("powerupIcon3").GetComponent<UISprite>();
        useIcon[3] = GameObject.Find("powerupIcon4").GetComponent<UISprite>();


        finishOrder = new string[4];

        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            playerLevel = PlayerPrefs.GetInt("playerLevel");

            // The car's slot is the count of "MultiPlayer" objects present when it starts, and the
            // count includes this car. For example, when a third car joins, the count is 3 and the
            // car is placed on "spawn3".
            playerNumber = GameObject.FindGameObjectsWithTag("MultiPlayer").Length;
            gameObject.transform.position = GameObject.Find("spawn" + playerNumber.ToString()).transform.position;
            gameObject.transform.rotation = GameObject.Find("spawn" + playerNumber.ToString()).transform.rotation;

            // A fourth car fills the room, so the room is closed to further joins.
            if (playerNumber >= 4)
            {
                PhotonNetwork.room.open = false;
            }

            // Hides the end-of-race screen, the rear mirror and every placing, coin and gem label
            // until the local car finishes. OnTriggerEnter turns them back on.
            endMenuButtons = GameObject.Find("EndMenuButtons");
            endMenuButtons.SetActive(false);

            rearMirror = GameObject.Find("Panel");
            rearMirror.SetActive(false);

            GameObject.Find("EndGameBG").GetComponent<UISprite>().enabled = false;
            GameObject.Find("lblPlace1").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblPlace2").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblPlace3").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblPlace4").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedCoin1").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedCoin2").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedCoin3").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedCoin4").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedGem1").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedGem2").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedGem3").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblEarnedGem4").GetComponent<UILabel>().enabled = false;

            GameObject.Find("lblCoinStatic1").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblCoinStatic2").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblCoinStatic3").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblCoinStatic4").GetComponent<UILabel>().enabled = false;

            GameObject.Find("lblGemStatic1").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblGemStatic2").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblGemStatic3").GetComponent<UILabel>().enabled = false;
            GameObject.Find("lblGemStatic4").GetComponent<UILabel>().enabled = false;

            GameObject.Find("GameOver").GetComponent<UISprite>().enabled = false;
            GameObject.Find("GameOverIcon").GetComponent<UISprite>().enabled = false;

            GameObject.Find("EndMenuMenu").GetComponent<UISprite>().enabled = false;
            GameObject.Find("PositionText").GetComponent<UILabel>().enabled = false;
        }
        else
        {
            // On copies of other players' cars, playerNumber still holds whatever value it had
            // before Start, because the local count above runs only for the owned car.
            if (playerNumber >= 4)
            {
                PhotonNetwork.room.open = false;
                RoomConnectControl.canStartNow = true;
            }
        }

        finishLine = GameObject.Find("FINISHLINE");
        speedUpTimer = .1f;
       
        speedEffectTimer = 2.5f;
        reverseTimer = 2.5f;
        // Overrides any inspector value, so a single engine-fail push always starts at 0.07
        // seconds.
        engineDownTime = .07f;
        engineDownTimeCD = engineDownTime;
        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            GameObject.Find("LoadingBG").SetActive(false);
            btnBonus = GameObject.Find("btnBonus").GetComponent<ButtonPress>();
            gameObject.name = PhotonNetwork.playerName;
            // Sent as a buffered call so that players who join later also receive every earlier
            // car's name and slot.
            GetComponent<PhotonView>().RPC("SetName", PhotonTargets.AllBuffered, gameObject.name, playerNumber);
            engineDownTimeCD = engineDownTime;
            rearCam.SetActive(true);
        }

        if (!isSinglePlayer)
        {
            if (gameObject.GetComponent<PhotonView>().isMine)
            {
                // Only the local car gets the follow camera and keyboard input in multiplayer. In
                // single-player the camera is attached to whichever car this is.
                GameObject.Find("RCC_Car Camera").GetComponent<RCC_Camera>().playerCar = gameObject.transform;
                gameObject.GetComponent<KeyInputControllerPhoton>().enabled = true;
            }


        }
        else
        {
            GameObject.Find("RCC_Car Camera").GetComponent<RCC_Camera>().playerCar = gameObject.transform;
        }
    }

    [PunRPC]
    private void SetName(string name, int orderNumber)
    {
        gameObject.name = "" + name;
        playerNumber = orderNumber;
        GameObject.Find("lblName" + playerNumber.ToString()).GetComponent<UILabel>().text = name;

        // Enables the map marker for each slot up to this one and fills any empty name label with
        // a random name. For example, when slot 3 arrives first, slots 1 and 2 get generated names
        // until their own SetName calls overwrite them.
        for (int i = 0; i < playerNumber; i++)
        {
            print(i);
            GameObject.Find("map" + (i + 1).ToString()).GetComponent<UISprite>().enabled = true;

            if (GameObject.Find("lblName" + (i + 1).ToString()).GetComponent<UILabel>().text == "")
            {
                GameObject.Find("lblName" + (i + 1).ToString()).GetComponent<UILabel>().text = GenerateName.RandomName();
            }
        }
    }

    /// <summary>
    /// Applies physics effects here so that the forces follow the fixed time step. In FixedUpdate,
    /// Time.deltaTime gives the fixed step length.
    /// </summary>
    private void FixedUpdate()
    {
        // Engine fail pushes the car backward every fixed step until engineDownTime runs out. With
        // a 0.02 s step, 0.07 counts down to 0.05, 0.03, 0.01 and then -0.01, which gives four
        // pushes of 700000 before the state resets.
        if (engineDown)
        {
            if (!engineDownSoundOnce)
            {
                Camera.main.GetComponent<AudioSource>().PlayOneShot(magnetSound);
                engineDownSoundOnce = true;
            }

            engineDownTime -= Time.deltaTime;

            this.magnetEffect.SetActive(true);
            gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.back * 700000);
            if (engineDownTime <= 0)
            {
                this.magnetEffect.SetActive(false);
                engineDownTime = engineDownTimeCD;
                engineDownSoundOnce = false;
                engineDown = false;
            }
        }

        // The speed boost pushes the car forward for 0.1 seconds, which is five steps at 0.02 s
        // each. The timer then resets for the next boost.
        if (speedUp)
        {
            speedUpTimer -= Time.deltaTime;
            gameObject.GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 500000);
            if (speedUpTimer <= 0)
            {
                speedUpTimer = .1f;
                speedUp = false;
            }
        }
    }

    void Update()
    {
        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            // Polls until at least four cars are tagged "MultiPlayer". Only after that does the
            // countdown below start running.
            if (!isGameReady)
            {
                playerList = GameObject.FindGameObjectsWithTag("MultiPlayer");
                if (playerList.Length >= 4)
                {
                    isGameReady = true;
                }
            }

            // Clears the local motion blur and the speed effect 2.5 seconds after a boost was
            // used.
            if (speedEffectActive)
            {
                speedEffectTimer -= Time.deltaTime;

                if (speedEffectTimer <= 0)
                {
                    speedEffectTimer = 2.5f;
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = false;
                    speedEffect.SetActive(false);
                    speedEffectActive = false;
                }
            }
        }

        // Set by the ReverseControl RPC. For 2.5 seconds, it flags every car this client can see
        // as reversed on each frame, then clears them all.
        if (reverseControl)
        {
            reverseTimer -= Time.deltaTime;

            playerList = GameObject.FindGameObjectsWithTag("MultiPlayer");
            for (int i = 0; i < playerList.Length; i++)
            {
                playerList[i].GetComponent<KeyInputControllerPhoton>().reverseNow = true;
            }
            if (reverseTimer <= 0)
            {
                for (int i = 0; i < playerList.Length; i++)
                {
                    playerList[i].GetComponent<KeyInputControllerPhoton>().reverseNow = false;
                }
                reverseTimer = 2.5f;
                reverseControl = false;
            }
        }

        // Only the owning client has btnBonus, so this branch reads the key "e" or the on-screen
        // button just for the local car.
        if (btnBonus)
        {
            // The checks run in sequence. Each used branch empties bonus, so no later branch
            // matches and one press uses at most one power-up.
            if (Input.GetKeyDown("e") || btnBonus.didPress)
            {
                if (bonus == "blind")
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(blindSound);
                    // Sent to Others, so every other client shows the blind overlay while the user
                    // only hears the sound.
                    GetComponent<PhotonView>().RPC("SkillBlind", PhotonTargets.Others);
                    lblUseName[playerNumber - 1].text = PhotonNetwork.playerName;
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].spriteName = "Use Blind Ico";
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }
                if (bonus == "engineFail")
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(magnetUseSound);
                    // Runs on the other clients' copies of this car, where SkillEngineFail starts
                    // the backward push.
                    GetComponent<PhotonView>().RPC("SkillEngineFail", PhotonTargets.Others);
                    lblUseName[playerNumber - 1].text = PhotonNetwork.playerName;
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].spriteName = "Use Magnet Ico";
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }
                if (bonus == "speed")
                {
                    speedEffectActive = true;
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(speedSound);
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(speedSound2);
                    Camera.main.GetComponent<UnityStandardAssets.ImageEffects.MotionBlur>().enabled = true;
                    // Sent to All so that every client shows the speed icon for this car's slot.
                    // The force itself comes from the local speedUp flag in FixedUpdate.
                    GetComponent<PhotonView>().RPC("SpeedUp", PhotonTargets.All);
                    speedUp = true;
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }
                if (bonus == "icemine")
                {
                    // The mine spawns a little above the car's position as it is now, on every
                    // client.
                    GetComponent<PhotonView>().RPC("SkillIce", PhotonTargets.All, gameObject.transform.position);
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }
                // The turret allows three shots. Each press fires one at the turret's current pose
                // while the count is positive, and the press that finds the count at zero resets
                // it to 3, hides the turret and clears the bonus.
                if (bonus == "shootfire")
                {
                    if (shootNumber == 0)
                    {
                        shootNumber = 3;
                        turret.SetActive(false);
                        bonus = "";
                        GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                    }
                    if (shootNumber > 0)
                    {
                        shootNumber--;
                        GetComponent<PhotonView>().RPC("SkillShootFire", PhotonTargets.All, turret.transform.position, turret.transform.rotation);
                    }
                }
                if (bonus == "reversecontrol")
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(reverseUseSound);
                    GetComponent<PhotonView>().RPC("ReverseControl", PhotonTargets.Others);

                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();

                    lblUseName[playerNumber - 1].text = PhotonNetwork.playerName;
                    useIcon[playerNumber - 1].spriteName = "Use Reverse Ico";
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }
                if (bonus == "sidewinder")
                {
                    GetComponent<PhotonView>().RPC("SideWinder", PhotonTargets.All, gameObject.transform.position);
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
                    useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();

                    lblUseName[playerNumber - 1].text = PhotonNetwork.playerName;
                    useIcon[playerNumber - 1].spriteName = "Use Rocket Ico";
                    bonus = "";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                }

                // Clears the button's press flag so that a single press is not handled again on
                // the next frame.
                btnBonus.didPress = false;
            }
        }

        if (isGameReady && gameObject.GetComponent<PhotonView>().isMine)
        {

            countDown -= Time.deltaTime;

            // During the last five seconds, the car is snapped to its spawn point and frozen with
            // kinematic physics, so it cannot move before the start.
            if (countDown < 5 & countDown > 0)
            {
                if (gameObject.GetComponent<PhotonView>().isMine)
                {
                    gameObject.transform.position = GameObject.Find("spawn" + playerNumber.ToString()).transform.position;
                    gameObject.transform.rotation = GameObject.Find("spawn" + playerNumber.ToString()).transform.rotation;
                }

                gameObject.GetComponent<RCC_CarControllerV3>().canControl = false;
                gameObject.GetComponent<Rigidbody>().isKinematic = true;

            }
            // Runs only once, guarded by startOnce. It hides the waiting menu and the start wall,
            // throws away any power-up picked up during the countdown, and hands control back to
            // the car.
            if (countDown <= 0)
            {

                if (!startOnce)
                {

                    if (gameObject.GetComponent<PhotonView>().isMine)
                    {
                        GameObject.Find("UserControl").GetComponent<TweenAlpha>().PlayForward();
                        GameObject.Find("WaitinMenu").SetActive(false);
                        GameObject.Find("WALL").SetActive(false);
                        if (bonus.Length > 0)
                        {
                            bonus = "";
                            GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = false;
                        }
                        rearMirror.SetActive(true);
                    }

                    gameObject.GetComponent<Rigidbody>().isKinematic = false;
                    gameObject.GetComponent<RCC_CarControllerV3>().canControl = true;


                    startOnce = true;
                }
            }
            else
            {
                // The "n0" format rounds to a whole number for display. For example, 3.6 seconds
                // shows as "4".
                GameObject.Find("lblWaiting").GetComponent<UILabel>().text = "game is starting in " + countDown.ToString("n0");
            }
        }
    }

    /// <summary>
    /// Writes the name of the player who joined into the label chosen by the room's current player
    /// count. For example, the player who brings the room to 3 goes in "lblName3".
    /// </summary>
    public void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        if (PhotonNetwork.room.playerCount == 2)
        {
            GameObject.Find("lblName2").GetComponent<UILabel>().text = player.name;
        }
        if (PhotonNetwork.room.playerCount == 3)
        {
            GameObject.Find("lblName3").GetComponent<UILabel>().text = player.name;
        }
        if (PhotonNetwork.room.playerCount == 4)
        {
            GameObject.Find("lblName4").GetComponent<UILabel>().text = player.name;
        }
    }

    [PunRPC]
    void SkillBlind(PhotonMessageInfo info)
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(blindSound);
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Blind Ico";
        lblUseName[playerNumber - 1].text = info.sender.name;
        GameObject.Find("SkillBlind").GetComponent<TweenAlpha>().ResetToBeginning();
        GameObject.Find("SkillBlind").GetComponent<TweenAlpha>().Play();
    }
    [PunRPC]
    void SkillEngineFail(PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Magnet Ico";
        if (!gameObject.GetComponent<PhotonView>().isMine)
        {
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("MultiPlayer"))
            {
                if (go.Equals(gameObject)) continue;
                gos.Add(go);
            }

            for (int i = 0; i < gos.Count; i++)
            {
                gos[i].GetComponent<MultiStartControl>().engineDown = true;
            }
            engineDown = true;
        }
    }

    [PunRPC]
    void SkillIce(Vector3 pos, PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Mine Ico";
        Camera.main.GetComponent<AudioSource>().PlayOneShot(iceSound);
        Instantiate(fireBall, pos + new Vector3(0, 5f, 0), Quaternion.identity);
    }
    [PunRPC]
    void SkillShootFire(Vector3 pos, Quaternion rot, PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Shoot Ico";
        Camera.main.GetComponent<AudioSource>().PlayOneShot(shootSound);
        Instantiate(bullet, pos, rot);

    }

    [PunRPC]
    void ReverseControl(PhotonMessageInfo info)
    {
        Camera.main.GetComponent<AudioSource>().PlayOneShot(reverseSound);
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Reverse Ico";
        Camera.main.GetComponent<AudioSource>().PlayOneShot(shootSound);
        reverseControl = true;
    }

    [PunRPC]
    void Finished(PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Final Flag Ico";
        Camera.main.GetComponent<AudioSource>().PlayOneShot(winSound);

        RoomConnectControl.finishedCars++;
        finishOrder[RoomConnectControl.finishedCars - 1] = info.sender.name;
        print(RoomConnectControl.finishedCars);
        GameObject.Find("lblPlace" + RoomConnectControl.finishedCars.ToString()).GetComponent<UILabel>().text = finishOrder[RoomConnectControl.finishedCars - 1];
        // Only the finisher's own client awards rewards, based on the placing reached through the
        // shared count.
        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            GameObject.Find("PositionText").GetComponent<UILabel>().text = RoomConnectControl.finishedCars.ToString() + " position";

            int totalCoin = PlayerPrefs.GetInt("totalCoin");
            int earnedCoin = 0;
            int totalGem = PlayerPrefs.GetInt("totalGem");
            int earnedGem = 0;
            // Random.Range with integer bounds excludes the maximum. First place gets 7000 to 9998
            // coins, second 3500 to 5999, third 1500 to 2749 and fourth 0 to 749, and only first
            // place raises playerLevel by one.
            if (RoomConnectControl.finishedCars == 1)
            {
                earnedCoin = Random.Range(7000, 9999);
                PlayerPrefs.SetInt("playerLevel", playerLevel + 1);
            }
            if (RoomConnectControl.finishedCars == 2)
            {
                earnedCoin = Random.Range(3500, 6000);
            }
            if (RoomConnectControl.finishedCars == 3)
            {
                earnedCoin = Random.Range(1500, 2750);
            }
            if (RoomConnectControl.finishedCars == 4)
            {
                earnedCoin = Random.Range(0, 750);
            }
            // Gem chances by place: first has 1 in 2 to get 6 to 9 gems, second 1 in 4 for 3 to 5,
            // third 1 in 7 for 1 or 2, and fourth 1 in 10 for a single gem.
            if (RoomConnectControl.finishedCars == 1)
            {
                int gemRoll = Random.Range(0, 2);
                if (gemRoll == 1)
                {
                    earnedGem = Random.Range(6, 10);
                }
            }
            if (RoomConnectControl.finishedCars == 2)
            {
                int gemRoll = Random.Range(0, 4);
                if (gemRoll == 1)
                {
                    earnedGem = Random.Range(3, 6);
                }
            }
            if (RoomConnectControl.finishedCars == 3)
            {
                int gemRoll = Random.Range(0, 7);
                if (gemRoll == 1)
                {
                    earnedGem = Random.Range(1, 3);
                }
            }
            if (RoomConnectControl.finishedCars == 4)
            {
                int gemRoll = Random.Range(0, 10);
                if (gemRoll == 1)
                {
                    earnedGem = 1;
                }
            }

            PlayerPrefs.SetInt("totalCoin", totalCoin + earnedCoin);
            PlayerPrefs.SetInt("totalGem", totalGem + earnedGem);

            // Hides the coin and gem rows of the other three places, so only this player's row
            // shows what they earned.
            for (int i = 1; i < 5; i++)
            {
                if (i != RoomConnectControl.finishedCars)
                {
                    GameObject.Find("lblEarnedCoin" + i.ToString()).SetActive(false);
                    GameObject.Find("lblEarnedGem" + i.ToString()).SetActive(false);

                    GameObject.Find("lblCoinStatic" + i.ToString()).SetActive(false);
                    GameObject.Find("lblGemStatic" + i.ToString()).SetActive(false);
                }
            }


            GameObject.Find("lblEarnedCoin" + RoomConnectControl.finishedCars.ToString()).GetComponent<UILabel>().text = earnedCoin.ToString();
            GameObject.Find("lblEarnedGem" + RoomConnectControl.finishedCars.ToString()).GetComponent<UILabel>().text = earnedGem.ToString();
        }
    }

    [PunRPC]
    void SpeedUp(PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Speed Ico";
    }
    [PunRPC]
    void SideWinder(Vector3 pos, PhotonMessageInfo info)
    {
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        lblUseName[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        lblUseName[playerNumber - 1].text = info.sender.name;
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        useIcon[playerNumber - 1].gameObject.GetComponent<TweenAlpha>().PlayForward();
        useIcon[playerNumber - 1].spriteName = "Use Rocket Ico";
        Camera.main.GetComponent<AudioSource>().PlayOneShot(missileSound);
        // Spawns the missile 4 units above the position passed in. The -90 degree X rotation sets
        // its starting facing.
        Instantiate(sidewinder, pos + new Vector3(0, 4, 0), Quaternion.Euler(-90f, 0f, 0f));
    }

    void OnTriggerEnter(Collider c)
    {
        //triggers
        if (gameObject.GetComponent<PhotonView>().isOwnerActive)
        {
            if (c.gameObject.tag == "Bonus" && gameObject.GetComponent<PhotonView>().isMine)
            {
                // An integer range of 0 to 7 yields 0 to 6, one value for each of the seven
                // power-ups. The turret is shown only for "shootfire", and any power-up already
                // held is replaced.
                randomSkill = Random.Range(0, 7);

                if (randomSkill == 0)
                {
                    bonus = "blind";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Blind Ico";
                    turret.SetActive(false);
                }

                if (randomSkill == 1)
                {
                    bonus = "engineFail";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Magnet Ico";
                    turret.SetActive(false);
                }

                if (randomSkill == 2)
                {
                    bonus = "speed";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Speed Ico";
                    turret.SetActive(false);
                }

                if (randomSkill == 3)
                {
                    bonus = "icemine";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Mine Ico";
                    turret.SetActive(false);
                }

                if (randomSkill == 4)
                {
                    Camera.main.GetComponent<AudioSource>().PlayOneShot(turretSound);
                    bonus = "shootfire";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Shoot Ico";
                    turret.SetActive(true);
                }

                if (randomSkill == 5)
                {
                    bonus = "reversecontrol";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Reverse Ico";
                    turret.SetActive(false);
                }

                if (randomSkill == 6)
                {
                    bonus = "sidewinder";
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().enabled = true;
                    GameObject.Find("bonusIcon").GetComponent<UISprite>().spriteName = "Rocket Ico";
                    turret.SetActive(false);
                }


                Camera.main.GetComponent<AudioSource>().PlayOneShot(powerupPickupSound);

                // During the countdown the pickup stays in place. It is removed only after the
                // race has started on this client.
                if (countDown <= 0)
                {
                    Destroy(c.gameObject);
                }
            }
            // Opens the end screen hidden in Start and broadcasts Finished. The trigger is then
            // deactivated on this client, so the car cannot finish twice.
            if (c.gameObject.name == "FiNISHTRIGGER" && gameObject.GetComponent<PhotonView>().isMine)
            {
                StopCoroutine(GoBackToMainMenu(2));
                endMenuButtons.SetActive(true);
                rearMirror.SetActive(false);
                GameObject.Find("UserControl").SetActive(false);

                GameObject.Find("EndMenuMenu").GetComponent<UISprite>().enabled = true;
                GameObject.Find("PositionText").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblPlace1").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblPlace2").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblPlace3").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblPlace4").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedCoin1").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedCoin2").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedCoin3").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedCoin4").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedGem1").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedGem2").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedGem3").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblEarnedGem4").GetComponent<UILabel>().enabled = true;

                GameObject.Find("lblCoinStatic1").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblCoinStatic2").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblCoinStatic3").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblCoinStatic4").GetComponent<UILabel>().enabled = true;

                GameObject.Find("lblGemStatic1").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblGemStatic2").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblGemStatic3").GetComponent<UILabel>().enabled = true;
                GameObject.Find("lblGemStatic4").GetComponent<UILabel>().enabled = true;
                GameObject.Find("EndGameBG").GetComponent<UISprite>().enabled = true;
                GetComponent<PhotonView>().RPC("Finished", PhotonTargets.All);
                c.gameObject.SetActive(false);
            }

            // Deactivated on this client by whichever car crosses it first.
            if (c.gameObject.name == "STARTTRIGGER")
            {
                c.gameObject.SetActive(false);
            }

            if (c.gameObject.name == "GAMEOVERTRIGGER" && gameObject.GetComponent<PhotonView>().isMine)
            {
                StartCoroutine(GoBackToMainMenu(2));
            }
        }

        // Any car this client sees is pushed by a hit. Each client applies the push to its own
        // copy and destroys the projectile it spawned.
        if (c.gameObject.tag == "Bullet")
        {
            gameObject.GetComponent<Rigidbody>().AddExplosionForce(750000, c.gameObject.transform.position, 10);
            Destroy(c.gameObject);
        }
        if (c.gameObject.tag == "Sidewinder")
        {
            gameObject.GetComponent<Rigidbody>().AddExplosionForce(1750000, c.gameObject.transform.position, 15);
            Camera.main.GetComponent<AudioSource>().PlayOneShot(expSound);
            Instantiate(bigExp, gameObject.transform.position, Quaternion.identity);
            Destroy(c.gameObject);
        }
        // Two cars touching push each other apart with a small blast force within a radius of 2.
        if (c.gameObject.tag == "MultiPlayer")
        {
            gameObject.GetComponent<Rigidbody>().AddExplosionForce(300000, c.gameObject.transform.position, 2);
        }
    }

    private IEnumerator GoBackToMainMenu(float timer)
    {
        GameObject.Find("GameOver").GetComponent<UISprite>().enabled = true;
        GameObject.Find("GameOverIcon").GetComponent<UISprite>().enabled = true;
        yield return new WaitForSeconds(timer);
        PhotonNetwork.Disconnect();
        Application.LoadLevel("MainMenu");
    }

    void OnTriggerExit(Collider c)
    {
        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            // When the local car leaves a "WrongCheck" volume, that volume becomes a solid
            // collider that cars then collide with, instead of a pass-through trigger.
            if (c.gameObject.tag == "WrongCheck")
            {
                c.gameObject.GetComponent<BoxCollider>().isTrigger = false;
            }
        }
    }

    private void OnApplicationQuit()
    {
        if (!gameObject.GetComponent<PhotonView>().isMine) return;
        int total = PlayerPrefs.GetInt("totalCoin");
        int penaltyCoin = 2500;
        if (total >= penaltyCoin)
        {
            PlayerPrefs.SetInt("totalCoin", total - penaltyCoin);
        }
        else
        {
            PlayerPrefs.SetInt("totalCoin", 0);
        }
        PhotonNetwork.Disconnect();
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer other)
    {
        if (PhotonNetwork.isMasterClient)
        {
            // The master client clears the buffered RPCs of the departed player, so players who
            // join later do not replay them.
            PhotonNetwork.RemoveRPCs(other);

        }

        if (gameObject.GetComponent<PhotonView>().isMine)
        {
            // This car's object name is the player name set in Start. When the departing player's
            // name matches it, this copy gets AI driving components and this script is turned off.
            if (other.name == gameObject.name)
            {
                gameObject.AddComponent<RCC_AICarController>();
                gameObject.AddComponent<BotControl>();
                gameObject.GetComponent<MultiStartControl>().enabled = false;
            }
        }
    }
}
