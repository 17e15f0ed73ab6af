/*
 * Runs every power-up in a two-drone duel: it keeps one list of held power-ups for the local drone
 * and one for the opponent, shows the first two of each in two HUD slots per side, and applies or
 * reverses each power-up type's effect on the drones. Power-ups enter from the starting game
 * rules, random or tutorial pickups and network updates; the local player's uses are sent out as
 * DuelUpdate messages, and the opponent's uses come back in through UseOpponentPowerUp and
 * StopPowerUpOnOpponent. Update drives the portal-map camera zoom, its idle timer and touch
 * raycasts; LateUpdate moves lock markers onto drones that have already moved this frame.
 * ActivateAndSetAllPowerUps must run before most other methods, because it fills myDrone and
 * opponentDrone, which nearly every effect reads. Camouflage, radar, force field and rocket lock
 * depend on one another, so starting or ending one of them re-checks the others.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class PowerUpsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recent instance to wake is the one used;
    /// AreEnemiesInRocketDistance and the other classes reach this manager through it.
    /// </summary>
    public static PowerUpsManager instance;

    /// <summary>
    /// Two slots per side. Each slot image needs at least three children: child 0 is the fill image
    /// bound to PowerUp.imgCurrentValue, child 1 is the rotating indicator (the green range marker
    /// for the rocket), and child 2 is the cooldown overlay that holds a Text.
    /// </summary>
    public Image[] leftPowerUpImages;
    public Image[] rightPowerUpImages;
    /// <summary>
    /// Only the local side keeps its button managers; SetPowerUpImages destroys the other side's
    /// managers so only the local player's taps fire actions.
    /// </summary>
    public ButtonStateManager[] leftButtonStateManagers, rightButtonStateManagers;
    /// <summary>
    /// Indexed by (int)PowerUpType, so it needs one sprite per enum value that can appear in either
    /// list, in enum order.
    /// </summary>
    public Sprite[] allPowerUpSprites;

    /// <summary>
    /// Filled lazily from the opponent drone, inactive children included, the first time camouflage
    /// is turned on or off; while it is still null, FlashOpponentCamouflageIfActive does nothing.
    /// </summary>
    Renderer[] opponentSpriteRenderers;
    /// <summary>
    /// Found under the opponent drone the first time the local Stun power-up activates; they stay
    /// null if Stun never activates.
    /// </summary>
    GameObject opponentStuntTarget, opponentStunHand;
    Image[] myImages, opponentImages;
    /// <summary>
    /// Holds the OnClickDown events of the local side's two buttons, one per slot, filled by
    /// SetPowerUpImages before ApplyPowerUpImages attaches actions to them.
    /// </summary>
    UnityEngine.Events.UnityEvent[] myClickListeners = new UnityEngine.Events.UnityEvent[2];
    /// <summary>
    /// A bit mask of three layers built in Awake; ProcessScreenTouch only hits colliders on these
    /// layers.
    /// </summary>
    int raycastMask;

    public Transform opponentRocketHand;
    Transform opponentRocketHandTarget;

    /// <summary>
    /// Public so other scripts can read it, but NonSerialized so the Inspector never saves a value
    /// for it; it starts false on every load.
    /// </summary>
    [NonSerialized]
    public bool opponentIsUsingCamouflage;
    /// <summary>
    /// True while the local Stun power-up is held; ProcessScreenTouch checks it before it treats a
    /// hit on StuntTarget as a stun tap.
    /// </summary>
    bool hasStunt;

    #region PowerUp Specific Members

    #region Portal Jump Stuff

    public Transform portalJumpMapCenter;
    public CameraScript cameraScript;
    Camera mainCam;
    /// <summary>
    /// isCameraZooming is true while UpdatePortalZoom eases the camera size; isCameraPortalIdleing
    /// is true while the zoomed-out map waits for UpdatePortalIdleTimer to send it back.
    /// </summary>
    bool isCameraZooming, isCameraPortalIdleing;
    /// <summary>
    /// portalJumpCameraSpeed is the velocity that Mathf.SmoothDamp reads and writes between frames,
    /// so only UpdatePortalZoom should change it.
    /// </summary>
    float cameraZoomTargetSize, portalJumpCameraSpeed = 0f, portalIdleCameraTimer;
    public GameObject myPortalsParent;
    public GameObject mapPortalHand;
    /// <summary>
    /// Both are taken from LevelManagerScript in ActivateAndSetAllPowerUps; they are null before
    /// that call.
    /// </summary>
    ControlScript myDrone, opponentDrone;

    #endregion

    #region Bomb Stuff
    public GameObject tntPrefab;
    #endregion

    #region Force field Stuff

    /// <summary>
    /// A pool of two force-field objects, where an inactive object counts as free;
    /// GetFreeForceField only looks at indices 0 and 1.
    /// </summary>
    public GameObject[] forceFields;

    #endregion

    #region Rocket Stuff

    public Transform rocketLock;
    /// <summary>
    /// rocketTarget is non-null only while the lock is shown; UdpateRocketLock keys on it, and
    /// RocketClickAction also refuses to fire while it is null.
    /// </summary>
    Transform rocketTarget;
    Image rocketHUDImage;
    GameObject rocketGreenRangeHUD;
    /// <summary>
    /// showRocketUIHand and uiRocketHand are set when the rocket activates with its help hand on,
    /// and cleared after the first launch.
    /// </summary>
    bool showRocketUIHand;
    RectTransform uiRocketHand;

    #endregion

    #region Enemy Portal

    public GameObject enemyPortalsParent;
    public GameObject enemyMapPortalHand;

    #endregion

    #region Reverse Control

    Transform reverseControlTarget;
    public Transform reverseControlIcon;

    #endregion

    #region Machine Gun Stuff

    public Transform bulletsParent;
    /// <summary>
    /// Filled by InitBulletPool over several frames, so entries near the end can still be null just
    /// after Awake.
    /// </summary>
    Rigidbody2D[] bulletsPool;
    public Transform machineGunLock;
    Transform machineGunTarget;
    [NonSerialized]
    public float bulletShootForce = 420f;

    #endregion

    #region  Repair Drones Particles
    public ParticleSystem[] healthPowerUps;
    public ParticleSystem[] camouflagePowerUps;
    public ParticleSystem camouflageParticle;
    public ParticleSystem[] magnetPowerUps;
    public ParticleSystem[] portalJumpPowerUps;
    public ParticleSystem[] overclockPowerUps;
    public ParticleSystem[] slowDownPowerUps;
    public ParticleSystem[] reparDronesPowerUps;
    public ParticleSystem[] damageDronesPowerUps;
    public ParticleSystem[] enemTeleportPowerUps;
    public ParticleSystem[] radarRingsPowerUps;

    /// <summary>
    /// Maps a power-up type to its particle objects. GetFreePowerUpParticle can swap an array for a
    /// longer one. Types that InitPowerUpsPartcilePool never adds, such as Stun, Bomb, Rocket or
    /// MachineGun, get no particle.
    /// </summary>
    public Dictionary<PowerUpType, ParticleSystem[]> particlesPool = new Dictionary<PowerUpType, ParticleSystem[]>();

    #endregion

    #endregion

    /// <summary>
    /// Index 0 is the newest power-up and fills slot 0; random and tutorial pickups insert at the
    /// front, and drop the last entry when two are already held.
    /// </summary>
    public List<PowerUp> opponentActivatedPowerUps = new List<PowerUp>();
    public List<PowerUp> myActivatedPowerUps = new List<PowerUp>();

    /// <summary>
    /// portalJumpCameraMovingTime is the SmoothDamp smoothing time in seconds, portalIdleCameraTime
    /// is how long the zoomed-out map stays open before it closes itself, and camMinSize is the
    /// orthographic size used for normal play.
    /// </summary>
    float portalJumpCameraMovingTime = 0.25f;
    float portalIdleCameraTime = 4f;
    float camMinSize = 6f;
    /// <summary>
    /// Holds only the opponent's planted bombs, oldest first; ExplodeTNTBomb removes them in the
    /// same order the opponent planted them.
    /// </summary>
    Queue<GameObject> plantedBombsQueue = new Queue<GameObject>();

    /// <summary>
    /// True only when both drones are on screen and their centers are within
    /// PlayerData.RocketRange. For example, drones at (0,0) and (3,4) are 5 apart, so this holds
    /// when RocketRange is 5 or more. It reads both drones through instance, so it needs
    /// ActivateAndSetAllPowerUps to have run.
    /// </summary>
    public static bool AreEnemiesInRocketDistance
    {
        get
        {
            return LevelManagerScript.AreBothPlayerOnScreen && Vector2.Distance(instance.myDrone.transform.position,
            instance.opponentDrone.transform.position) <= PlayerData.RocketRange;
        }
    }

    /// <summary>
    /// Picks the zoomed-out map size from the aspect ratio. The float cast avoids integer division.
    /// At 1920x1080 the ratio is about 1.78, so the size is 11.3; at 1024x768 the ratio is about
    /// 1.33, so the size is 13.
    /// </summary>
    float camMaxSize
    {
        get
        {
            if (((float)Screen.width / Screen.height) >= 1.4f)
            {
                return 11.3f;
            }
            else
                return 13f;
        }
    }

    /// <summary>
    /// Sets up the parts that need no drones: the singleton, the camera, the raycast mask, both
    /// pools and PlayerData. It also hooks the stun cooldown end so the tap target comes back.
    /// </summary>
    void Awake()
    {
        instance = this;
        mainCam = Camera.main;
        // Shift binds tighter than OR, so each layer becomes its own bit. For example, layers 8, 9
        // and 10 would give 256 | 512 | 1024 = 1792.
        raycastMask = 1 << LayerMask.NameToLayer("StuntCollider") | 1 << LayerMask.NameToLayer("PortalLayer") | 1
            << LayerMask.NameToLayer("Rocket");

        StartCoroutine(InitBulletPool());
        InitPowerUpsPartcilePool();
        // PlayerData has to be initialized before the next line reads PlayerData.StunPowerUp.
        if (!PlayerData.isInitialized)
        {
            PlayerData.InitStaticData();
        }
        PlayerData.StunPowerUp.OnEndCoolDownAction = OnStopStunCoolDown;
    }

    /// <summary>
    /// Runs the camera zoom first, then the idle timer, then the touches, so a tap in this frame
    /// sees the zoom state after this frame's update.
    /// </summary>
    void Update()
    {
        UpdatePortalZoom();
        UpdatePortalIdleTimer();
        UpdateTouchControls();
    }

    /// <summary>
    /// LateUpdate runs after every Update and physics step of the frame, so the lock markers and
    /// icons land on the drones' final positions instead of trailing by a frame.
    /// </summary>
    void LateUpdate()
    {
        UdpateRocketLock();
        UpdateMachineGunLock();
        UpdateReverseControlIcon();
        UpdateRocketPowerUp();
        UpdateOpponentRocketHand();
    }

    /// <summary>
    /// Starts a duel's power-ups. Both drones must be known first, because the image setup and
    /// rocket checks read opponentDrone. Opponent power-ups are added before the local ones are
    /// applied, so local effects such as the rocket lock or radar see the opponent's camouflage.
    /// The local drone's own stun target and hand are then destroyed, so the player cannot tap
    /// their own drone.
    /// </summary>
    public void ActivateAndSetAllPowerUps(GameRules gameRules)
    {
        myDrone = LevelManagerScript.instance.myDrone;
        opponentDrone = LevelManagerScript.instance.opponentDrone;
        SetPowerUpImages(gameRules.myDrone);
        AddOpponentPowerUps(gameRules.opponentActivatedPowerUps);
        ApplyMyPowerUps();
        Destroy(myDrone.transform.Find("StuntTarget").gameObject);
        Destroy(myDrone.transform.Find("StunHand").gameObject);
    }

    /// <summary>
    /// Each key is a PowerUpType as a byte and each value is its level; every entry becomes a new
    /// active PowerUp appended to the opponent list. A null map adds nothing.
    /// </summary>
    public void AddOpponentPowerUps(Dictionary<byte, byte> opponentPowerUps)
    {
        if (opponentPowerUps == null)
            return;
        foreach (var powerUp in opponentPowerUps)
        {
            ActivateOpponentPowerUp((PowerUpType)powerUp.Key, powerUp.Value);
        }
    }

    /// <summary>
    /// Index 0 puts the local player on the left slots and the opponent on the right; any other
    /// value swaps them. In each of the two slots the opponent's indicator child and the local
    /// cooldown child are destroyed, and the other side's button managers are removed.
    /// </summary>
    public void SetPowerUpImages(byte myDroneIndex)
    {
        if (myDroneIndex == 0)
        {
            myImages = leftPowerUpImages;
            opponentImages = rightPowerUpImages;
            for (int i = 0; i < 2; i++)
            {
                myClickListeners[i] = leftButtonStateManagers[i].OnClickDown;
                Destroy(rightButtonStateManagers[i]);
                Destroy(opponentImages[i].transform.GetChild(1).gameObject);
                Destroy(myImages[i].transform.GetChild(2).gameObject);
            }
        }
        else
        {
            myImages = rightPowerUpImages;
            opponentImages = leftPowerUpImages;
            for (int i = 0; i < 2; i++)
            {
                myClickListeners[i] = rightButtonStateManagers[i].OnClickDown;
                Destroy(leftButtonStateManagers[i]);
                Destroy(opponentImages[i].transform.GetChild(1).gameObject);
                Destroy(myImages[i].transform.GetChild(2).gameObject);
            }
        }
        ApplyPowerUpImages();
    }

    /// <summary>
    /// Rebuilds both sides' two slots from the lists, and is called after every list or state
    /// change. Slot i shows list[i] when it exists; otherwise the slot is hidden and, on the local
    /// side, its click actions are removed. Each shown PowerUp is bound again to its slot's fill
    /// image.
    /// </summary>
    public void ApplyPowerUpImages()
    {
        for (int i = 0; i < 2; i++)
        {
            if (myActivatedPowerUps.Count > i)
            {
                myImages[i].gameObject.SetActive(true);
                myImages[i].transform.localScale = Vector3.one;
                // The binding is redone every time because inserting at index 0 moves the former
                // first power-up into slot 1, and its images must follow it.
                myActivatedPowerUps[i].imgCurrentValue = myImages[i].transform.GetChild(0).GetComponent<Image>();
                // The fill resets to 0 here and is filled again by UpdateAllPowerUpImages at the
                // end of this method, so slots that swapped power-ups never show the old value.
                myActivatedPowerUps[i].imgCurrentValue.fillAmount = 0f;
                myActivatedPowerUps[i].imgCurrentValue.sprite = allPowerUpSprites[(int)myActivatedPowerUps[i].type];
                myImages[i].sprite = myActivatedPowerUps[i].imgCurrentValue.sprite;

                PowerUp powerUp = myActivatedPowerUps[i];
                // The rocket slot's color and range marker follow the lock state through
                // ActivateRocketLock and DeactivateRocketLock instead of the plain white look, so
                // rocketHUDImage and rocketGreenRangeHUD are assigned before those calls read
                // them.
                if (powerUp.type == PowerUpType.Rocket)
                {
                    rocketHUDImage = myImages[i];
                    rocketGreenRangeHUD = myImages[i].transform.GetChild(1).gameObject;
                    if (AreEnemiesInRocketDistance && !PlayerData.RocketPowerUp.IsInCooldown)
                    {
                        ActivateRocketLock(opponentDrone.transform);
                    }
                    else
                    {
                        DeactivateRocketLock();
                    }
                }
                else
                {
                    myImages[i].color = Color.white;
                    myImages[i].transform.GetChild(1).gameObject.SetActive(true);
                }
                // Only power-ups with a cooldown get the overlay and timer text; the overlay
                // starts visible if the power-up is already cooling down, for example after it
                // moved from slot 0 to slot 1.
                if (powerUp.HasCooldown)
                {
                    powerUp.cooldownImage = myImages[i].transform.GetChild(2).gameObject;
                    powerUp.txtCooldownTimer = powerUp.cooldownImage.GetComponentInChildren<Text>();
                    powerUp.cooldownImage.SetActive(powerUp.IsInCooldown);
                }
                else
                {
                    myImages[i].transform.GetChild(2).gameObject.SetActive(false);
                }
                // Passes child 1 so the click setup can show or hide the indicator by whether the
                // type has a tap action.
                AddPowerUpOnClickAction(myClickListeners[i], powerUp.type, myImages[i].transform.GetChild(1).gameObject);
            }
            else
            {
                myImages[i].gameObject.SetActive(false);
                myImages[i].transform.localScale = Vector3.one;
                myClickListeners[i].RemoveAllListeners();
            }

            if (opponentActivatedPowerUps.Count > i)
            {
                opponentImages[i].gameObject.SetActive(true);
                opponentImages[i].transform.localScale = Vector3.one;
                opponentActivatedPowerUps[i].imgCurrentValue = opponentImages[i].transform.GetChild(0).GetComponent<Image>();
                opponentActivatedPowerUps[i].imgCurrentValue.fillAmount = 0f;
                opponentActivatedPowerUps[i].imgCurrentValue.sprite = allPowerUpSprites[(int)opponentActivatedPowerUps[i].type];
                opponentImages[i].sprite = opponentActivatedPowerUps[i].imgCurrentValue.sprite;

                PowerUp powerUp = opponentActivatedPowerUps[i];
                // Opponent slots get no click actions; they only show fill and cooldown.
                if (powerUp != null && powerUp.HasCooldown)
                {
                    powerUp.cooldownImage = opponentImages[i].transform.GetChild(2).gameObject;
                    powerUp.txtCooldownTimer = powerUp.cooldownImage.GetComponentInChildren<Text>();
                    powerUp.cooldownImage.SetActive(powerUp.IsInCooldown);
                }
                else
                {
                    opponentImages[i].transform.GetChild(2).gameObject.SetActive(false);
                }
            }
            else
            {
                opponentImages[i].gameObject.SetActive(false);
                opponentImages[i].transform.localScale = Vector3.one;
            }
        }

        //refresh values of sliders
        UpdateAllPowerUpImages();
        // Runs after the images are rebuilt, so the help hands for portal jump and enemy teleport
        // follow the current active state.
        UpdateShowedPowerUpTutorialHands();
    }

    /// <summary>
    /// Only power-ups the player fires by hand get a listener. The rest work by themselves, so
    /// their indicator stays hidden. For the rocket, the indicator shows only while the rocket is
    /// locked on the opponent.
    /// </summary>
    void AddPowerUpOnClickAction(UnityEngine.Events.UnityEvent listener, PowerUpType powerUpType, GameObject rotatingImage)
    {
        // Clearing first keeps listeners from piling up, since ApplyPowerUpImages runs this on
        // every refresh.
        listener.RemoveAllListeners();
        switch (powerUpType)
        {
            case PowerUpType.PortalJump:
                listener.AddListener(PortalJumpClickAction);
                rotatingImage.SetActive(true);
                break;
            case PowerUpType.Bomb:
                listener.AddListener(BombClickAction);
                rotatingImage.SetActive(true);
                break;
            case PowerUpType.Rocket:
                listener.AddListener(RocketClickAction);
                // The rocket indicator mirrors the lock marker, so it is visible only while a
                // target is locked at this moment.
                rotatingImage.SetActive(rocketLock.gameObject.activeSelf);
                break;
            case PowerUpType.EnemyTeleport:
                listener.AddListener(EnemyPortalJumpAction);
                rotatingImage.SetActive(true);
                break;
            case PowerUpType.MachineGun:
                listener.AddListener(MachineGunClickAction);
                rotatingImage.SetActive(true);
                break;
            default:
                rotatingImage.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Counts down timed power-ups from a clock value. The remaining value is CurrentInitialValue -
    /// (startTime - time). For example, initial 10, start 60 and time 55 give 5 left; at time 50 it
    /// reaches 0 and the power-up ends. Types used by charges or taps (Stun, PortalJump, Bomb,
    /// Rocket, EnemyTeleport, MachineGun) are skipped here.
    /// </summary>
    public void UpdateTimeDependentPowerUps(byte time)
    {
        for (int i = 0; i < myActivatedPowerUps.Count; i++)
        {
            PowerUp powerUp = myActivatedPowerUps[i];
            if (powerUp.isActive && powerUp.type != PowerUpType.Stun && powerUp.type != PowerUpType.PortalJump &&
                powerUp.type != PowerUpType.Bomb && powerUp.type != PowerUpType.Rocket && powerUp.type != PowerUpType.EnemyTeleport &&
                powerUp.type != PowerUpType.MachineGun)
            {
                powerUp.currentValue = powerUp.CurrentInitialValue - (powerUp.startTime - time);
                powerUp.isActive = powerUp.currentValue > 0;
                if (!powerUp.isActive)
                {
                    DeactivateMyPowerUp(powerUp);
                    // DeactivateMyPowerUp removes the entry from the list, so the next item moves
                    // into index i; stepping back one keeps it from being skipped.
                    i--;
                }
                else
                {
                    powerUp.UpdateProgressImage();
                }
            }
        }

        for (int i = 0; i < opponentActivatedPowerUps.Count; i++)
        {
            PowerUp powerUp = opponentActivatedPowerUps[i];
            if (powerUp.isActive && powerUp.type != PowerUpType.Stun && powerUp.type != PowerUpType.PortalJump &&
                powerUp.type != PowerUpType.Bomb && powerUp.type != PowerUpType.Rocket && powerUp.type != PowerUpType.EnemyTeleport &&
                powerUp.type != PowerUpType.MachineGun)
            {
                powerUp.currentValue = powerUp.CurrentInitialValue - (powerUp.startTime - time);
                powerUp.UpdateProgressImage();
                // The opponent's values are still shown counting down, but a networked human
                // opponent's expiry arrives as a DeactivateOpponentPowerUp message; only an AI's
                // expiry is decided here.
                if (opponentDrone.playerType == PlayerType.AI)
                {
                    powerUp.isActive = powerUp.currentValue > 0;

                    if (!powerUp.isActive)
                    {
                        DeactivateOpponentPowerUp(powerUp);
                        i--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes the fill of every active power-up on both sides; inactive ones keep the value they
    /// last showed.
    /// </summary>
    public void UpdateAllPowerUpImages()
    {
        int count = myActivatedPowerUps.Count;
        for (int i = 0; i < count; i++)
        {
            PowerUp p = myActivatedPowerUps[i];
            if (p.isActive)
            {
                p.UpdateProgressImage();
            }
        }
        count = opponentActivatedPowerUps.Count;

        for (int i = 0; i < count; i++)
        {
            PowerUp p = opponentActivatedPowerUps[i];

            if (p.isActive)
            {
                p.UpdateProgressImage();
            }
        }
    }

    /// <summary>
    /// Returns the first active opponent power-up of the type, or null. Most effect code uses it as
    /// an "is the opponent using this" test.
    /// </summary>
    public PowerUp GetOpponentActivePowerUp(PowerUpType type)
    {
        for (int i = 0; i < opponentActivatedPowerUps.Count; i++)
        {
            PowerUp p = opponentActivatedPowerUps[i];
            if (p.type == type && p.isActive)
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// Applies every held local power-up at the start of a duel. ActivateMyPowerUp does not change
    /// the list length, so the cached count stays valid. The opponent HUD then follows the radar,
    /// and the opponent's stun target and hand are hidden unless a Stun was applied.
    /// </summary>
    public void ApplyMyPowerUps()
    {
        int count = myActivatedPowerUps.Count;
        for (int i = 0; i < count; i++)
        {
            ActivateMyPowerUp(myActivatedPowerUps[i]);
        }
        opponentDrone.SetHUDVisibillity(PlayerData.RadarPowerUP.isActive);
        if (!hasStunt)
        {
            opponentDrone.transform.Find("StuntTarget").gameObject.SetActive(false);
            opponentDrone.transform.Find("StunHand").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies every held opponent power-up again; the count is cached because
    /// ActivateOpponentPowerUp keeps the list length.
    /// </summary>
    public void ApplyOpponentPowerUps()
    {
        int count = opponentActivatedPowerUps.Count;
        for (int i = 0; i < count; i++)
        {
            ActivateOpponentPowerUp(opponentActivatedPowerUps[i]);
        }
    }

    /// <summary>
    /// Appends a new power-up, unlike the pickup paths that insert at the front; it is only shown
    /// if it lands in the first two entries.
    /// </summary>
    public void ActivateOpponentPowerUp(PowerUpType type, byte level)
    {
        PowerUp p = new PowerUp();
        p.InitPowerUp(type, level);
        p.isActive = true;
        opponentActivatedPowerUps.Add(p);
        ActivateOpponentPowerUp(p);
    }
    /// <summary>
    /// Starts an opponent power-up: resets its timing and value, applies its effect, rebuilds the
    /// slots and pulses its slot. SlowDown, ReverseControl and DamageDrones act on the local drone,
    /// because they are aimed at the local player. The closing lines need imgCurrentValue, which
    /// ApplyPowerUpImages binds only for power-ups in the first two list positions.
    /// </summary>
    public void ActivateOpponentPowerUp(PowerUp powerUp)
    {
        powerUp.ResetStartTime();
        powerUp.ResetCurrentValue();
        powerUp.isActive = true;
        switch (powerUp.type)
        {
            case PowerUpType.Health:
                // The shield is added on top of current health, and the health before the shield
                // is saved for the restore at deactivation. For example, health 3 with profile
                // health 5 becomes 8.
                opponentDrone.isShieldActive = true;
                opponentDrone.initialShieldHealth = opponentDrone.health;
                opponentDrone.UpdateHealth(opponentDrone.initialShieldHealth + opponentDrone.droneProfile.Health);
                break;
            case PowerUpType.Camouflage:
                // Camouflage hides the opponent only when the local radar is off. A force field
                // would give the opponent away, so it is hidden too, and the rocket loses its lock
                // because it can no longer see a target.
                if (!PlayerData.RadarPowerUP.isActive)
                {
                    opponentIsUsingCamouflage = true;
                    ActivateOpponentCamouflage();
                    if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
                    {
                        opponentDrone.ToggleForceField(false);
                    }
                    opponentDrone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(powerUp.type));
                    if (PlayerData.RocketPowerUp.isActive)
                    {
                        DeactivateRocketLock();
                    }
                }
                // Shows the opponent's effect renderers only when radar reveals them, fading over
                // 0.4.
                StartCoroutine(opponentDrone.SetAllActivePowerUpsRenderesState(PlayerData.RadarPowerUP.isActive, 0.4f));
                if (PlayerData.MachineGunPowerUp.isActive)
                {
                    myDrone.SetTurretGun(true);
                }
                break;
            case PowerUpType.Radar:
                if (PlayerData.RadarPowerUP.isActive)
                {
                    opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                }
                break;
            case PowerUpType.Magnet:
                opponentDrone.SetHook(1); //Magnet
                opponentDrone.SetBatteryMagnet(true);
                opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                // The magnet effect stays hidden while the opponent is camouflaged.
                StartCoroutine(opponentDrone.SetAllActivePowerUpsRenderesState(GetOpponentActivePowerUp(PowerUpType.Camouflage) == null,
                                                                               0.4f));
                break;
            case PowerUpType.ForceField:
                opponentDrone.ActivateForceField(GetFreeForceField().transform);
                // A new force field is hidden at once if the opponent is already camouflaged, to
                // match the other effects.
                if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null)
                {
                    opponentDrone.ToggleForceField(false);
                }
                break;
            case PowerUpType.Overclock:
                if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null)
                {
                    opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                }
                break;
            case PowerUpType.SlowDown:
                myDrone.SetSlowDown(true);
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                break;
            case PowerUpType.RepairDrones:
                if (PlayerData.RadarPowerUP.isActive)
                {
                    opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                }
                // An AI opponent's repair ticks run here; a human opponent's repair health arrives
                // through UseOpponentPowerUp instead.
                if (opponentDrone.playerType == PlayerType.AI)
                {
                    StartCoroutine(StartRepairDrone(opponentDrone, GetOpponentActivePowerUp(PowerUpType.RepairDrones)));
                }
                break;
            case PowerUpType.ReverseControl:
                myDrone.SetControl(true);
                LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_reverse_control_activated"),
                                                        2f, 0f, true);
                reverseControlIcon.gameObject.SetActive(true);
                reverseControlTarget = myDrone.transform;
                break;
            case PowerUpType.DamageDrones:
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                // The opponent's DamageDrones hurts the local drone, and the loop lasts as long as
                // the opponent's power-up stays active.
                StartCoroutine(StartDamageDrones(myDrone, GetOpponentActivePowerUp(PowerUpType.DamageDrones)));
                break;
            case PowerUpType.MachineGun:
                opponentDrone.SetTurretGun(true);
                break;

            default:
                break;
        }

        ApplyPowerUpImages();
        Animator anim = powerUp.imgCurrentValue.transform.parent.GetComponent<Animator>();
        // The slot object can be inactive if the slot was empty before this power-up, so it is
        // turned on before the pulse animation plays.
        if (!powerUp.imgCurrentValue.rectTransform.parent.gameObject.activeSelf)
        {
            powerUp.imgCurrentValue.rectTransform.parent.gameObject.SetActive(true);
        }
        powerUp.imgCurrentValue.transform.parent.localScale = Vector3.one;
        anim.Play("OnePulseAnimation");
    }
    /// <summary>
    /// Starts a local power-up. Here the slots are rebuilt before the effect, unlike the opponent
    /// version, so the Rocket case can read the rocketHUDImage and rocketGreenRangeHUD that
    /// ApplyPowerUpImages just assigned. The pulse at the end has the same first-two-slots
    /// requirement as the opponent path.
    /// </summary>
    public void ActivateMyPowerUp(PowerUp powerUp)
    {
        powerUp.ResetStartTime();
        powerUp.ResetCurrentValue();

        powerUp.isActive = true;
        ApplyPowerUpImages();
        switch (powerUp.type)
        {
            case PowerUpType.Health:
                myDrone.isShieldActive = true;
                myDrone.initialShieldHealth = myDrone.health;
                // Same shield rule as the opponent, but the bonus comes from the selected drone's
                // Health; ShowShieldBar then fills the shield bar over about 25 frames.
                myDrone.UpdateHealth(myDrone.initialShieldHealth + PlayerData.SelectedDrone.Health);
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                StartCoroutine(ShowShieldBar(myDrone.shieldBarImage));
                break;
            case PowerUpType.Camouflage:
                myDrone.StartSelfCamouflageEffect();
                LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_camouflage_activated"), 1.5f, 0f);
                myDrone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(powerUp.type));
                break;
            case PowerUpType.Stun:
                // The stun target and hand are found once, under the opponent drone; later
                // activations reuse them.
                hasStunt = true;
                if (opponentStuntTarget == null || opponentStunHand == null)
                {
                    opponentStuntTarget = opponentDrone.transform.Find("StuntTarget").gameObject;
                    opponentStunHand = opponentDrone.transform.Find("StunHand").gameObject;
                }
                if (!PlayerData.IsStunHandActive)
                {
                    opponentStunHand.SetActive(false);
                }
                else
                {
                    // The hand shows only when its help flag is on and the opponent can be stunned
                    // right now, which means it is not already stunned and no cooldown is running.
                    opponentStunHand.SetActive(!opponentDrone.isStunned && !PlayerData.StunPowerUp.IsInCooldown);
                }
                opponentStuntTarget.gameObject.SetActive(!opponentDrone.isStunned && !PlayerData.StunPowerUp.IsInCooldown);
                break;
            case PowerUpType.Magnet:
                myDrone.SetHook(1); //Magnet
                myDrone.SetBatteryMagnet(true);
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                break;
            // Radar reveals everything on the opponent: its HUD, its force field, its drone if
            // camouflaged (with the turret turned on again if the local machine gun is held) and
            // its machine-gun ammo count.
            case PowerUpType.Radar:
                opponentDrone.SetHUDVisibillity(true);
                if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
                {
                    opponentDrone.ToggleForceField(true);
                }
                if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null)
                {
                    DeactivateOpponentCamouflage();
                    if (PlayerData.MachineGunPowerUp.isActive)
                    {
                        myDrone.SetTurretGun(true);
                    }
                }

                PowerUp machineGun = GetOpponentActivePowerUp(PowerUpType.MachineGun);
                if (machineGun != null)
                {
                    opponentDrone.SetTurretAmmo(machineGun.currentValue);
                }

                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                StartCoroutine(opponentDrone.SetAllActivePowerUpsRenderesState(true, 0.4f));
                break;
            case PowerUpType.PortalJump:
                StartCoroutine(EnablePortalJump());
                break;
            case PowerUpType.Overclock:
                myDrone.hasBoostPowerUp = true;
                // Applying the control forces again makes the boost flag take effect at once.
                myDrone.ApplyControlForces(myDrone.isCrateAround);
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                break;
            case PowerUpType.SlowDown:
                opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                break;
            case PowerUpType.ForceField:
                myDrone.ActivateForceField(GetFreeForceField().transform);
                break;
            case PowerUpType.Rocket:

                // The lock needs a visible opponent, meaning no camouflage or an active radar, and
                // then a target in range with no cooldown. Every other case clears the lock.
                if (GetOpponentActivePowerUp(PowerUpType.Camouflage) == null || PlayerData.RadarPowerUP.isActive)
                {
                    if (AreEnemiesInRocketDistance && !PlayerData.RocketPowerUp.IsInCooldown)
                    {
                        ActivateRocketLock(opponentDrone.transform);
                    }
                    else
                    {
                        DeactivateRocketLock();
                    }
                }
                else
                {
                    DeactivateRocketLock();
                }
                // The rocket help hand is created once per activation; ActivateRocketLock and
                // DeactivateRocketLock later show and hide it.
                if (PlayerData.IsRocketHandActive)
                {
                    showRocketUIHand = true;
                    Debug.Log("UIHelpScript.instance : " + (UIHelpScript.instance != null));
                    uiRocketHand = UIHelpScript.instance.ShowPowerUpHand(PlayerData.RocketPowerUp);
                }
                else
                {
                    showRocketUIHand = false;
                    uiRocketHand = null;
                }
                break;
            case PowerUpType.RepairDrones:
                StartCoroutine(StartRepairDrone(myDrone, PlayerData.RepairDronesPowerUp));
                myDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                break;
            case PowerUpType.EnemyTeleport:
                StartCoroutine(EnableEnemyPortalJump());
                break;
            case PowerUpType.DamageDrones:
                // The DamageDrones particle goes on the opponent only when it is not camouflaged.
                // Against an AI the damage loop runs here; a human opponent's health arrives by
                // network.
                if (!opponentIsUsingCamouflage)
                {
                    opponentDrone.ActivateParticlePowerUp(powerUp, GetFreePowerUpParticle(powerUp.type));
                }
                if (opponentDrone.playerType == PlayerType.AI)
                {
                    StartCoroutine(StartDamageDrones(opponentDrone, PlayerData.DamageDronesPowerUp));
                }
                break;
            case PowerUpType.MachineGun:
                myDrone.SetTurretGun(true);
                break;
            default:
                break;
        }
        Animator anim = powerUp.imgCurrentValue.transform.parent.GetComponent<Animator>();
        if (!powerUp.imgCurrentValue.rectTransform.parent.gameObject.activeSelf)
        {
            powerUp.imgCurrentValue.rectTransform.parent.gameObject.SetActive(true);
        }
        powerUp.imgCurrentValue.transform.parent.localScale = Vector3.one;
        anim.Play("OnePulseAnimation");
    }

    /// <summary>
    /// Carries out a one-off power-up use that the opponent sent. The opponent's charge count is
    /// lowered here for display, but only an AI's power-up is ended locally when it reaches 0.
    /// </summary>
    public void UseOpponentPowerUp(DuelUpdate data)
    {
        PowerUpType pwType = (PowerUpType)data.powerUpType;
        switch (pwType)
        {
            case PowerUpType.Stun:
                StunMyDrone();
                break;
            case PowerUpType.PortalJump:
                MovePlayerViaPortal(opponentDrone, new Vector2(data.portalDestinationX, data.portalDestinationY));
                break;
            case PowerUpType.Rocket:
                PowerUp p = GetOpponentActivePowerUp(PowerUpType.Rocket);
                if (p == null)
                {
                    Debug.Log("Opponent rocket is null!");
                }
                else
                {
                    // The rocket is launched even when the opponent's rocket power-up isn't found,
                    // so the shot still happens on this side.
                    p.currentValue--;
                    p.UpdateProgressImage();
                    if (opponentDrone.playerType == PlayerType.AI)
                    {
                        p.isActive = p.currentValue > 0;

                        if (!p.isActive)
                        {
                            DeactivateOpponentPowerUp(p);
                        }
                    }
                }
                opponentDrone.LaunchRocketToOpponent();
                PlayerData.IncrementFiredOpponentRockets();
                break;
            case PowerUpType.RepairDrones:
                // Health is copied as sent; the sender fills healthMe from its view of its
                // opponent, which is this side's own drone.
                myDrone.UpdateHealth(data.healthMe);
                opponentDrone.UpdateHealth(data.healthOpponent);
                break;
            case PowerUpType.EnemyTeleport:
                MoveEnemyPlayerViaPortal(myDrone, new Vector2(data.portalDestinationX, data.portalDestinationY));
                break;
            case PowerUpType.MachineGun:
                opponentDrone.ShootBullet();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Handles the opponent ending one of its effects on the local side. When the stun ends, the
    /// opponent drone is unstunned and the local stun target returns unless a cooldown is running.
    /// When a rocket is stopped, it explodes and both healths take the sent values.
    /// </summary>
    public void StopPowerUpOnOpponent(DuelUpdate data)
    {
        if (data.powerUpType == (byte)PowerUpType.Stun)
        {
            //opponent is not stunned
            opponentDrone.UnStun();
            if (PlayerData.StunPowerUp.isActive)
            {
                if (PlayerData.IsStunHandActive && opponentStunHand != null)
                {
                    opponentStunHand.SetActive(true);
                }
                opponentStuntTarget.SetActive(!PlayerData.StunPowerUp.IsInCooldown);
            }
        }
        else if (data.powerUpType == (byte)PowerUpType.Rocket)
        {
            var rockets = LevelManagerScript.instance.activeRockets;
            // A rocket id that isn't in activeRockets is logged and ignored, for example one that
            // has already exploded.
            if (!rockets.ContainsKey(data.rocketId))
            {
                Debug.Log("No such rocket id here : " + data.rocketId);
                return;
            }

            var rocObj = rockets[data.rocketId];
            RocketScript r = rocObj.GetComponent<RocketScript>();

            r.ExplodeRocket();

            myDrone.UpdateHealth(data.healthMe);
            opponentDrone.UpdateHealth(data.healthOpponent);
            if (data.checkFlag)
            {
                LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_missile_stopped"), 1f, 0f, true);
            }
        }
    }
    /// <summary>
    /// Ends the first opponent power-up of the given type byte. The break is needed because
    /// deactivating removes the entry and changes the list.
    /// </summary>
    public void DeactivateOpponentPowerUp(byte type)
    {
        int count = opponentActivatedPowerUps.Count;
        for (int index = 0; index < count; index++)
        {
            PowerUp p = opponentActivatedPowerUps[index];
            if ((byte)p.type == type)
            {
                DeactivateOpponentPowerUp(p);
                break;
            }
        }
    }
    /// <summary>
    /// Ends an opponent power-up and undoes its effect. It is removed from the list before the
    /// switch, so the state checks inside no longer count it. ApplyPowerUpImages then binds the
    /// remaining ones to the slots again.
    /// </summary>
    public void DeactivateOpponentPowerUp(PowerUp powerUp)
    {
        powerUp.isActive = false;
        powerUp.currentValue = 0;
        powerUp.UpdateProgressImage();
        powerUp.imgCurrentValue = null;
        opponentActivatedPowerUps.Remove(powerUp);
        switch (powerUp.type)
        {
            case PowerUpType.Health:
                opponentDrone.isShieldActive = false;
                // Health falls back to its pre-shield value only if it is still above it. With a
                // pre-shield value of 3, health 6 becomes 3, but health 2 stays 2.
                opponentDrone.UpdateHealth(opponentDrone.health > opponentDrone.initialShieldHealth ?
                                           opponentDrone.initialShieldHealth : opponentDrone.health);
                break;
            // Ending camouflage shows the opponent again and brings back everything it hid: the
            // force field, the overclock, the local DamageDrones and magnet particles, and the
            // rocket lock if it is in range. The turret is turned on again.
            case PowerUpType.Camouflage:
                DeactivateOpponentCamouflage();
                opponentIsUsingCamouflage = false;
                if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
                {
                    opponentDrone.ToggleForceField(true);
                }
                PowerUp overClockPwr = GetOpponentActivePowerUp(PowerUpType.Overclock);
                if (overClockPwr != null)
                {
                    opponentDrone.ActivateParticlePowerUp(overClockPwr, GetFreePowerUpParticle(PowerUpType.Overclock));
                }
                if (PlayerData.DamageDronesPowerUp.isActive)
                {
                    opponentDrone.ActivateParticlePowerUp(PlayerData.DamageDronesPowerUp, GetFreePowerUpParticle(PowerUpType.DamageDrones));
                }
                if (PlayerData.RocketPowerUp.isActive)
                {
                    if (AreEnemiesInRocketDistance && !PlayerData.RocketPowerUp.IsInCooldown)
                    {
                        ActivateRocketLock(opponentDrone.transform);
                    }
                    else
                    {
                        DeactivateRocketLock();
                    }
                }
                if (PlayerData.MachineGunPowerUp.isActive)
                {
                    myDrone.SetTurretGun(true);
                }
                PowerUp magnetPower = GetOpponentActivePowerUp(PowerUpType.Magnet);
                if (magnetPower != null)
                {
                    opponentDrone.ActivateParticlePowerUp(magnetPower, GetFreePowerUpParticle(PowerUpType.Magnet));
                }
                opponentDrone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.Camouflage));
                StartCoroutine(opponentDrone.SetAllActivePowerUpsRenderesState(true, 0.8f));
                break;
            case PowerUpType.Magnet:
                opponentDrone.SetHook(0);
                opponentDrone.SetBatteryMagnet(false);
                break;
            case PowerUpType.ForceField:
                opponentDrone.DeactivateForceField();
                break;
            case PowerUpType.SlowDown:
                myDrone.SetSlowDown(false);
                break;
            // Reverse control ends for the local drone, and its icon stops following it because
            // reverseControlTarget goes null.
            case PowerUpType.ReverseControl:
                myDrone.SetControl(false);
                LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_reverse_control_over"), 2f, 0f);
                reverseControlIcon.gameObject.SetActive(false);
                reverseControlTarget = null;
                break;
            case PowerUpType.MachineGun:
                opponentDrone.SetTurretGun(false);
                break;
            default:
                break;
        }
        ApplyPowerUpImages();
    }

    /// <summary>
    /// Ends a local power-up: clears its value and image binding, undoes its effect, tells a human
    /// opponent, removes it from the list and rebuilds the slots. The Stun case needs
    /// opponentStunHand and opponentStuntTarget, which only a Stun activation sets.
    /// </summary>
    public void DeactivateMyPowerUp(PowerUp powerUp)
    {
        powerUp.currentValue = 0;
        powerUp.UpdateProgressImage();
        powerUp.isActive = false;
        powerUp.imgCurrentValue = null;
        switch (powerUp.type)
        {
            case PowerUpType.Health:
                myDrone.isShieldActive = false;
                myDrone.UpdateHealth(myDrone.health > myDrone.initialShieldHealth ? myDrone.initialShieldHealth : myDrone.health);
                break;
            case PowerUpType.Stun:
                opponentStunHand.gameObject.SetActive(false);
                opponentStuntTarget.gameObject.SetActive(false);
                hasStunt = false;
                break;
            case PowerUpType.Magnet:
                myDrone.SetHook(0);
                myDrone.SetBatteryMagnet(false);
                break;
            case PowerUpType.Radar:
                // Ending the radar hides the opponent again if it is still camouflaged: its force
                // field is hidden and the rocket lock is dropped.
                opponentDrone.SetHUDVisibillity(false);
                bool camouflageActive = GetOpponentActivePowerUp(PowerUpType.Camouflage) != null;
                if (camouflageActive)
                {
                    ActivateOpponentCamouflage();
                    if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
                    {
                        opponentDrone.ToggleForceField(false);
                    }
                    if (PlayerData.RocketPowerUp.isActive)
                    {
                        DeactivateRocketLock();
                    }
                    if (PlayerData.MachineGunPowerUp.isActive)
                    {
                        myDrone.SetTurretGun(true);
                    }
                }
                // The opponent's effect renderers stay visible only when it isn't camouflaged; the
                // 0 makes the change happen at once.
                StartCoroutine(opponentDrone.SetAllActivePowerUpsRenderesState(!camouflageActive, 0f));
                break;
            case PowerUpType.PortalJump:
                UIHelpScript.instance.RemovePowerUpHand(PlayerData.PortalJumpPowerUp);
                break;
            case PowerUpType.Overclock:
                myDrone.hasBoostPowerUp = false;
                myDrone.ApplyControlForces(myDrone.isCrateAround);
                // If the opponent's SlowDown is still running, it is applied again once the boost
                // is gone.
                if (GetOpponentActivePowerUp(PowerUpType.SlowDown) != null)
                {
                    myDrone.SetSlowDown(true);
                }
                break;
            case PowerUpType.ForceField:
                myDrone.DeactivateForceField();
                break;
            case PowerUpType.Rocket:
                DeactivateRocketLock();
                break;
            case PowerUpType.MachineGun:
                myDrone.SetTurretGun(false);
                break;
            default:
                break;
        }
        // Only a networked human opponent is told; an AI needs no message.
        if (opponentDrone.playerType == PlayerType.Opponent)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
            {
                context = DuelUpdateContext.DeactivatePowerUp,
                powerUpType = (byte)powerUp.type
            }, false);
        }
        myActivatedPowerUps.Remove(powerUp);
        ApplyPowerUpImages();
    }
    /// <summary>
    /// Ends every local power-up, walking backward so that removing entries never skips one. forced
    /// also clears PlayerData's own record of active power-ups. The log flags any entry that
    /// survived.
    /// </summary>
    public void DeactivateAllMyPowerUps(bool forced = false)
    {
        int l = myActivatedPowerUps.Count;
        for (int i = l - 1; i >= 0; i--)
        {
            PowerUp p = myActivatedPowerUps[i];
            p.currentValue = 0;
            p.isActive = false;
            DeactivateMyPowerUp(p);
        }
        UIHelpScript.instance.ClearAll();

        if (forced)
        {
            PlayerData.DeactivateAllPowerUps();
        }

        if (myActivatedPowerUps.Count > 0)
        {
            Debug.Log("MY activated power ups are above zero");
        }
    }
    /// <summary>
    /// The opponent's version of the above: backward traversal, value cleared and progress redrawn,
    /// then each power-up deactivated and removed.
    /// </summary>
    public void DeactivateAllOpponentPowerUps()
    {
        int l = opponentActivatedPowerUps.Count;
        for (int i = l - 1; i >= 0; i--)
        {
            PowerUp p = opponentActivatedPowerUps[i];
            p.currentValue = 0;
            p.UpdateProgressImage();
            p.isActive = false;
            DeactivateOpponentPowerUp(p);
        }
        if (opponentActivatedPowerUps.Count > 0)
        {
            Debug.Log("Opponent activated power ups are above zero");
        }
    }

    /// <summary>
    /// Multiplayer means the local drone and AI means the computer opponent. Held types are
    /// excluded so a pickup never repeats one, and when two are held the last (older) one is
    /// dropped. For example, [Magnet, Radar] drops Radar and, if the random pick is Bomb, becomes
    /// [Bomb, Magnet].
    /// </summary>
    public void ActivateRandomPowerUp(PlayerType playerType)
    {
        if (playerType == PlayerType.Multiplayer)
        {
            List<PowerUpType> excludes = null;
            if (myActivatedPowerUps.Count > 0)
            {
                excludes = new List<PowerUpType>();
                int count = myActivatedPowerUps.Count;
                for (int i = 0; i < count; i++)
                {
                    excludes.Add(myActivatedPowerUps[i].type);
                }
                if (myActivatedPowerUps.Count > 1)
                {
                    DeactivateMyPowerUp(myActivatedPowerUps[myActivatedPowerUps.Count - 1]);
                }
            }

            PowerUp p = PlayerData.GetOneRandomPowerUp(excludes, true);
            myActivatedPowerUps.Insert(0, p);
            ActivateMyPowerUp(p);
            UpdateAllPowerUpImages();
            // A human opponent is told the new type and level, so it can add the same power-up on
            // its own opponent side.
            if (!myDrone.isAgainstAI)
            {
                CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate,
                                                         new DuelUpdate()
                {
                    context = DuelUpdateContext.ActivatePowerUp,
                    powerUpType = (byte)p.type,
                    powerUpLevel = p.currentLevel,
                }, false);
            }

        }
        else if (playerType == PlayerType.AI)
        {
            List<PowerUpType> excludes = null;
            if (opponentActivatedPowerUps.Count > 0)
            {
                excludes = new List<PowerUpType>();
                int count = opponentActivatedPowerUps.Count;
                for (int i = 0; i < count; i++)
                {
                    excludes.Add(opponentActivatedPowerUps[i].type);
                }
                if (opponentActivatedPowerUps.Count > 1)
                {
                    DeactivateOpponentPowerUp((byte)opponentActivatedPowerUps[opponentActivatedPowerUps.Count - 1].type);
                }
            }

            PowerUp p = null;
            // In tutorial state 1, before the rocket-tap lesson has been shown, the AI loses all
            // its power-ups and gets a level-0 rocket, so the player can practise stopping a
            // rocket.
            if (PlayerData.TutorialState == 1 && !PlayerData.HasShownRocketTap)
            {
                //time to give him a rocket
                DeactivateAllOpponentPowerUps();
                p = new PowerUp();
                p.InitPowerUp(PowerUpType.Rocket, 0);
                p.RefreshPowerUpInfo();
                p.ResetCurrentValue();
            }
            else
            {
                p = PlayerData.GetOneRandomPowerUp(excludes, false);
            }

            opponentActivatedPowerUps.Insert(0, p);
            ActivateOpponentPowerUp(p);
            UpdateAllPowerUpImages();
        }
    }

    /// <summary>
    /// Gives a chosen power-up, as pickups do, but does nothing if that type is already held. The
    /// local side reuses the shared PlayerData instance reset to level 0, while the AI gets a new
    /// instance at the given level.
    /// </summary>
    public void ActivateTutorialPowerUp(PlayerType playerType, PowerUpType powerUpType, byte level = 0)
    {
        if (playerType == PlayerType.Multiplayer)
        {
            List<PowerUpType> excludes = null;
            if (myActivatedPowerUps.Count > 0)
            {
                excludes = new List<PowerUpType>();
                int count = myActivatedPowerUps.Count;
                for (int i = 0; i < count; i++)
                {
                    excludes.Add(myActivatedPowerUps[i].type);
                }
                if (excludes.Contains(powerUpType))
                    return;
                if (myActivatedPowerUps.Count > 1)
                {
                    DeactivateMyPowerUp(myActivatedPowerUps[myActivatedPowerUps.Count - 1]);
                }

                Debug.Log("excludes : " + excludes.Count);
            }

            PowerUp p = PlayerData.AllPowerUps[(int)powerUpType];
            p.currentLevel = 0;
            myActivatedPowerUps.Insert(0, p);
            ActivateMyPowerUp(p);
            UpdateAllPowerUpImages();
            // Giving the local player a power-up during tutorial sub-stage 1 moves the tutorial to
            // sub-stage 2 and shows the rocket hint.
            if (PlayerData.TutorialState == 1 && TutorialScript.instance.tutorialSubStage == 1)
            {
                TutorialScript.instance.tutorialSubStage = 2;
                TutorialScript.instance.EnableRocketHint();
            }
        }
        else if (playerType == PlayerType.AI)
        {
            List<PowerUpType> excludes = null;
            if (opponentActivatedPowerUps.Count > 0)
            {
                excludes = new List<PowerUpType>();
                int count = opponentActivatedPowerUps.Count;
                for (int i = 0; i < count; i++)
                {
                    excludes.Add(opponentActivatedPowerUps[i].type);
                }
                if (excludes.Contains(powerUpType))
                    return;
                if (opponentActivatedPowerUps.Count > 1)
                {
                    DeactivateOpponentPowerUp((byte)opponentActivatedPowerUps[opponentActivatedPowerUps.Count - 1].type);
                }
            }
            PowerUp p = new PowerUp();
            p.InitPowerUp(powerUpType, level);
            opponentActivatedPowerUps.Insert(0, p);
            ActivateOpponentPowerUp(p);
            UpdateAllPowerUpImages();
        }
    }

    /// <summary>
    /// Fills the bar from 0 by 0.04 per frame, so it takes about 25 frames, then sets it to exactly
    /// 1, since the float steps may not land on 1.
    /// </summary>
    IEnumerator ShowShieldBar(Image bar)
    {
        float f = 0;
        while (f < 1)
        {
            bar.fillAmount = f;
            yield return new WaitForEndOfFrame();
            f += 0.04f;
        }
        bar.fillAmount = 1;
    }
    /// <summary>
    /// The editor uses the left mouse button; devices handle every touch that began this frame, so
    /// two new fingers give two raycasts.
    /// </summary>
    void UpdateTouchControls()
    {
        if (Application.isEditor)
        {
            if (Input.GetMouseButtonDown(0))
            {
                ProcessScreenTouch(Input.mousePosition);
            }
        }
        else if (Input.touchCount > 0)
        {
            int count = Input.touchCount;
            for (int i = 0; i < count; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    ProcessScreenTouch(Input.GetTouch(i).position);
                }
            }
        }
    }
    /// <summary>
    /// A raycast with a zero direction only tests the touch's world point against colliders in
    /// raycastMask. The hit is then sorted by collider name. The exact "PortalTarget" test and the
    /// "EnemyPortal" test must come before the broader Contains("Portal"), because both names
    /// contain "Portal".
    /// </summary>
    void ProcessScreenTouch(Vector2 position)
    {
        var raycast = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(position), Vector2.zero, 20f, raycastMask);
        if (raycast.collider != null)
        {
            // A stun tap works only while Stun is held; during the cooldown it shows a message and
            // spends nothing.
            if (hasStunt && raycast.collider.name == "StuntTarget")
            {
                // this is stunt click
                if (PlayerData.StunPowerUp.IsInCooldown)
                {
                    LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_stun_in_cooldown"),
                                                            1f, 0f, false);
                    return;
                }
                StunOpponentDrone();

                // In tutorial state 1, a stun at sub-stage 0 or 3 moves the tutorial on to its
                // next bubble.
                if (PlayerData.TutorialState == 1)
                {
                    if (TutorialScript.instance.tutorialSubStage == 0)
                    {
                        TutorialScript.instance.EnableBubbleOne();
                    }
                    else if (TutorialScript.instance.tutorialSubStage == 3)
                    {
                        TutorialScript.instance.EnableBubbleTwo();
                    }
                }
            }
            else if (raycast.collider.name == "PortalTarget")
            {
                OnPortalJumpMapView();
            }
            else if (raycast.collider.name.Contains("EnemyPortal"))
            {
                // Portal taps are ignored while the camera is still zooming, so a jump can't start
                // in the middle of the transition.
                if (!isCameraZooming)
                {
                    MoveEnemyPlayerViaPortal(opponentDrone, raycast.collider.transform.position);
                }
            }
            else if (raycast.collider.name.Contains("Portal"))
            {
                if (!isCameraZooming)
                {
                    MovePlayerViaPortal(myDrone, raycast.collider.transform.position);
                    PlayerData.PortalJumpPowerUp.StartCooldown();
                }
            }
            else if (raycast.collider.name == "Rocket")
            {
                // The collider sits on a child of the rocket, so the RocketScript is taken from
                // its parent; a stopped rocket also turns off the rocket-stop help hand.
                raycast.collider.transform.parent.GetComponent<RocketScript>().PrematureExplosion(true);
                PlayerData.IsRocketNeutralizeHandActive = false;
                LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_missile_stopped"), 1f, 0f, false);
            }
        }
    }

    #region Opponent Camouflage

    /// <summary>
    /// Hides the opponent by turning off every cached renderer, the renderer of any crate it
    /// carries (when its crate id is not 255) and its jet particles. Null entries are skipped, in
    /// case child objects were destroyed after caching.
    /// </summary>
    public void ActivateOpponentCamouflage()
    {
        if (opponentSpriteRenderers == null)
        {
            opponentSpriteRenderers = opponentDrone.GetComponentsInChildren<Renderer>(true);
        }
        int l = opponentSpriteRenderers.Length;
        for (int i = 0; i < l; i++)
        {
            if (opponentSpriteRenderers[i] != null)
                opponentSpriteRenderers[i].enabled = false;
        }

        if (opponentDrone.hasCrateAttached)
        {
            if (opponentDrone.hookScript.attachedCrateId != 255)
                LevelManagerScript.instance.levelCrates[opponentDrone.hookScript.attachedCrateId].GetComponentInChildren<Renderer>(true).enabled = false;
        }
        if (opponentDrone.jetParticles != null)
        {
            l = opponentDrone.jetParticles.Length;
            for (int i = 0; i < l; i++)
            {
                opponentDrone.jetParticles[i].Stop();
            }
        }
        opponentIsUsingCamouflage = true;
    }

    /// <summary>
    /// Reverses ActivateOpponentCamouflage. The crate is looked up as a SpriteRenderer with a null
    /// check, and the jets are played again.
    /// </summary>
    public void DeactivateOpponentCamouflage()
    {
        if (opponentSpriteRenderers == null)
        {
            opponentSpriteRenderers = opponentDrone.GetComponentsInChildren<Renderer>(true);
        }
        int l = opponentSpriteRenderers.Length;
        for (int i = 0; i < l; i++)
        {
            if (opponentSpriteRenderers[i] != null)
                opponentSpriteRenderers[i].enabled = true;
        }

        if (opponentDrone.hasCrateAttached && opponentDrone.hookScript.attachedCrateId != 255)
        {
            var crateRenderer = LevelManagerScript.instance.levelCrates[opponentDrone.hookScript.attachedCrateId].GetComponentInChildren<SpriteRenderer>(true);
            if (crateRenderer != null)
            {
                crateRenderer.enabled = true;
            }
        }

        if (opponentDrone.jetParticles != null)
        {
            l = opponentDrone.jetParticles.Length;
            for (int i = 0; i < l; i++)
            {
                opponentDrone.jetParticles[i].Play();
            }
        }
        opponentIsUsingCamouflage = false;
    }

    /// <summary>
    /// Works only while the opponent is camouflaged and its renderers have been cached.
    /// </summary>
    public void FlashOpponentCamouflageIfActive()
    {
        if (!opponentIsUsingCamouflage || opponentSpriteRenderers == null)
        {
            return;
        }
        StartCoroutine(FlashOpponentCamouflage());
    }

    /// <summary>
    /// Shows the camouflaged opponent, and its force field if any, for half a second, then hides
    /// both again, with the camouflage particle at each change.
    /// </summary>
    IEnumerator FlashOpponentCamouflage()
    {
        DeactivateOpponentCamouflage();
        if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
        {
            opponentDrone.ToggleForceField(true);
        }
        PowerUp opponentCamouflage = GetOpponentActivePowerUp(PowerUpType.Camouflage);
        if (opponentCamouflage != null)
        {
            opponentDrone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.Camouflage));
        }

        yield return new WaitForSeconds(0.5f);

        if (GetOpponentActivePowerUp(PowerUpType.ForceField) != null)
        {
            opponentDrone.ToggleForceField(false);
        }

        if (opponentCamouflage != null)
        {
            opponentDrone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.Camouflage));
        }

        ActivateOpponentCamouflage();
    }

    #endregion Opponent Camouflage

    /// <summary>
    /// Spends one stun charge. For example, with 2 charges a tap leaves 1, and the target and hand
    /// are hidden until OnStopStunCoolDown brings the target back; the last charge ends the
    /// power-up. A human opponent is told of the stun, and the cooldown starts in both cases.
    /// </summary>
    public void StunOpponentDrone()
    {
        PowerUp stunPowerUp = PlayerData.StunPowerUp;
        stunPowerUp.currentValue--;
        stunPowerUp.UpdateProgressImage();
        stunPowerUp.isActive = stunPowerUp.currentValue > 0;
        if (!stunPowerUp.isActive)
        {
            DeactivateMyPowerUp(stunPowerUp);
        }
        else
        {
            if (PlayerData.IsStunHandActive && opponentStunHand != null)
            {
                opponentStunHand.SetActive(false);
            }
            opponentStuntTarget.SetActive(false);
        }
        opponentDrone.Stun();
        if (LevelManagerScript.instance.opponentDrone.playerType == PlayerType.Opponent)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate,
                                                     new DuelUpdate()
            {
                context = DuelUpdateContext.UsePowerUp,
                powerUpType = (byte)PowerUpType.Stun
            }, false);
        }
        PlayerData.StunPowerUp.StartCooldown();
    }

    /// <summary>
    /// The opponent's stun only takes effect if it holds an active Stun; the charge count drops,
    /// but only an AI's Stun ends here when it reaches 0.
    /// </summary>
    public void StunMyDrone()
    {
        PowerUp p = GetOpponentActivePowerUp(PowerUpType.Stun);
        if (p != null)
        {
            p.currentValue--;
            p.UpdateProgressImage();
            if (opponentDrone.playerType == PlayerType.AI)
            {
                p.isActive = p.currentValue > 0;

                if (!p.isActive)
                {
                    DeactivateOpponentPowerUp(p);
                }
            }
            myDrone.Stun();
            p.StartCooldown();
        }
    }
    /// <summary>
    /// Shows the portal help hand only when its flag is on; the wait gives the slots rebuilt this
    /// frame time to settle first.
    /// </summary>
    IEnumerator EnablePortalJump()
    {
        if (PlayerData.IsPortalHandActive)
        {
            yield return new WaitForEndOfFrame();
            UIHelpScript.instance.ShowPowerUpHand(PlayerData.PortalJumpPowerUp);
        }
    }

    IEnumerator EnableEnemyPortalJump()
    {
        if (PlayerData.IsEnemyMapPortalHandActive)
        {
            yield return new WaitForEndOfFrame();
            UIHelpScript.instance.ShowPowerUpHand(PlayerData.EnemyTeleportPowerUp);
        }
    }
    /// <summary>
    /// Switches between the play view and the portal map. A size above camMinSize, for example
    /// 11.3, means the map is open, so the portals are hidden and the camera zooms back to the
    /// drone. Otherwise the HUD is hidden, the portals are shown and the camera zooms out to the
    /// map center while the drone hovers. The map help hand is shown once, then its flag is
    /// cleared.
    /// </summary>
    public void OnPortalJumpMapView()
    {
        isCameraPortalIdleing = false;
        if (mainCam.orthographicSize > camMinSize)
        {
            LevelManagerScript.instance.ShowALLHUD();
            myPortalsParent.SetActive(false);
            cameraScript.helicopter = myDrone.transform;
            isCameraZooming = true;
            cameraZoomTargetSize = camMinSize;
            if (mapPortalHand != null)
            {
                Destroy(mapPortalHand);
            }
            myDrone.StopHoverDrone();
        }
        else
        {
            myPortalsParent.SetActive(true);
            LevelManagerScript.instance.HideALLHUD();
            cameraScript.helicopter = portalJumpMapCenter;
            isCameraZooming = true;
            cameraZoomTargetSize = camMaxSize;

            if (PlayerData.IsMapPortalHandActive)
            {
                // show the hand only
                PlayerData.IsMapPortalHandActive = false;
                mapPortalHand.SetActive(true);
            }
            else if (mapPortalHand != null)
            {
                Destroy(mapPortalHand);
            }
            myDrone.StartHoverDrone();
        }
    }
    /// <summary>
    /// The enemy-teleport version of the map switch; it uses the enemy portal objects and half
    /// camera speed, which UpdatePortalZoom sets back to 1 when the zoom ends.
    /// </summary>
    public void OnPortalEnemyJumpMapView()
    {
        isCameraPortalIdleing = false;
        if (mainCam.orthographicSize > camMinSize)
        {
            enemyPortalsParent.SetActive(false);
            LevelManagerScript.instance.ShowALLHUD();
            cameraScript.camSpeedMultiplier = 0.5f;
            cameraScript.helicopter = myDrone.transform;
            isCameraZooming = true;
            cameraZoomTargetSize = camMinSize;
            if (enemyMapPortalHand != null)
            {
                Destroy(enemyMapPortalHand);
            }
            myDrone.StopHoverDrone();
        }
        else
        {
            enemyPortalsParent.SetActive(true);
            LevelManagerScript.instance.HideALLHUD();
            cameraScript.camSpeedMultiplier = 0.5f;
            cameraScript.helicopter = portalJumpMapCenter;
            isCameraZooming = true;
            cameraZoomTargetSize = camMaxSize;

            if (PlayerData.IsEnemyMapPortalHandActive)
            {
                // show the hand only
                PlayerData.IsEnemyMapPortalHandActive = false;
                if (enemyMapPortalHand != null)
                    enemyMapPortalHand.SetActive(true);
            }
            else if (enemyMapPortalHand != null)
            {
                Destroy(enemyMapPortalHand);
            }
            myDrone.StartHoverDrone();
        }
    }
    /// <summary>
    /// Eases the camera size toward its target with SmoothDamp over about 0.25 s, then snaps to it
    /// once within 0.1. Ending zoomed out starts the 4-second idle timer.
    /// </summary>
    void UpdatePortalZoom()
    {
        if (!isCameraZooming)
        {
            return;
        }
        mainCam.orthographicSize = Mathf.SmoothDamp(mainCam.orthographicSize, cameraZoomTargetSize,
                                                    ref portalJumpCameraSpeed, portalJumpCameraMovingTime);
        if (Mathf.Abs(mainCam.orthographicSize - cameraZoomTargetSize) < 0.1f)
        {
            mainCam.orthographicSize = cameraZoomTargetSize;
            isCameraZooming = false; //end quickening
            cameraScript.camSpeedMultiplier = 1f;
            if (mainCam.orthographicSize > camMinSize)
            {
                // reached max size, play camera idle, while high
                portalIdleCameraTimer = portalIdleCameraTime;
                isCameraPortalIdleing = true;
            }
        }
    }
    /// <summary>
    /// Once the zoomed-out map has waited portalIdleCameraTime, it closes through whichever map is
    /// open, judged by whether the enemy portals are active.
    /// </summary>
    void UpdatePortalIdleTimer()
    {
        if (!isCameraPortalIdleing)
        {
            return;
        }
        portalIdleCameraTimer -= Time.deltaTime;
        if (portalIdleCameraTimer <= 0)
        {
            //let's get back
            if (enemyPortalsParent.activeSelf)
            {
                OnPortalEnemyJumpMapView();
            }
            else
            {
                OnPortalJumpMapView();
            }
            isCameraPortalIdleing = false;
        }
    }

    /// <summary>
    /// A Multiplayer drone is the local one: it spends a local portal charge and, against a human,
    /// sends the destination. Any other drone is the opponent's, whose charge is only shown
    /// dropping, with an AI's power-up ending at 0. The move itself always runs.
    /// </summary>
    public void MovePlayerViaPortal(ControlScript drone, Vector2 destinationCoordinates)
    {
        if (drone.playerType == PlayerType.Multiplayer)
        {
            PowerUp p = PlayerData.PortalJumpPowerUp;
            p.currentValue--;
            p.UpdateProgressImage();
            p.isActive = p.currentValue > 0;
            if (!p.isActive)
            {
                DeactivateMyPowerUp(p);
            }
            if (!drone.isAgainstAI)
            {
                CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
                {
                    context = DuelUpdateContext.UsePowerUp,
                    powerUpType = (byte)PowerUpType.PortalJump,
                    portalDestinationX = destinationCoordinates.x,
                    portalDestinationY = destinationCoordinates.y
                }, false);
            }
        }
        else
        {
            PowerUp p = GetOpponentActivePowerUp(PowerUpType.PortalJump);
            if (p != null)
            {
                p.currentValue--;
                p.UpdateProgressImage();
                if (opponentDrone.playerType == PlayerType.AI)
                {
                    p.isActive = p.currentValue > 0;

                    if (!p.isActive)
                    {
                        DeactivateOpponentPowerUp(p);
                    }
                }
            }
        }

        StartCoroutine(PortalMovePlayer(destinationCoordinates, drone));
    }

    /// <summary>
    /// The drone here is the one being moved. If it is the local drone, the opponent used Enemy
    /// Teleport on it. Otherwise the local player moved the opponent, spends a charge and, against
    /// a human, sends the destination.
    /// </summary>
    public void MoveEnemyPlayerViaPortal(ControlScript drone, Vector2 destinationCoordinates)
    {
        if (drone.playerType == PlayerType.Multiplayer)
        {
            PowerUp p = GetOpponentActivePowerUp(PowerUpType.EnemyTeleport);
            if (p != null)
            {
                p.currentValue--;
                p.UpdateProgressImage();
                if (opponentDrone.playerType == PlayerType.AI)
                {
                    p.isActive = p.currentValue > 0;

                    if (!p.isActive)
                    {
                        DeactivateOpponentPowerUp(p);
                    }
                }
            }
        }
        else
        {
            PowerUp p = PlayerData.EnemyTeleportPowerUp;
            p.currentValue--;
            p.UpdateProgressImage();
            p.isActive = p.currentValue > 0;
            if (!p.isActive)
            {
                DeactivateMyPowerUp(p);
            }
            if (!drone.isAgainstAI)
            {
                CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
                {
                    context = DuelUpdateContext.UsePowerUp,
                    powerUpType = (byte)PowerUpType.EnemyTeleport,
                    portalDestinationX = destinationCoordinates.x,
                    portalDestinationY = destinationCoordinates.y
                }, false);
            }
        }

        StartCoroutine(EnemyPortalMovePlayer(destinationCoordinates, drone));
    }

    /// <summary>
    /// Stops the drone's motion, hides it and makes a carried crate its child so the crate moves
    /// with it. After three end-of-frame waits it is moved, shown again and woken with zero
    /// velocity, and the crate goes back to its old parent. The particle plays once at the start
    /// and once at the destination.
    /// </summary>
    IEnumerator PortalMovePlayer(Vector2 portalCoordinates, ControlScript drone)
    {
        AudioManager.PlaySound(Sounds.TeleportPowerUp);
        drone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.PortalJump));
        drone.isMovingViaPortal = true;
        drone.attachedRigidbody.angularVelocity = 0f;
        drone.attachedRigidbody.velocity = Vector2.zero;
        drone.attachedRigidbody.Sleep();
        drone.gameObject.SetActive(false);
        Transform originalParent = null;
        if (drone.hasCrateAttached)
        {
            originalParent = drone.hookScript.attachedCrate.transform.parent;
            drone.hookScript.attachedCrate.transform.SetParent(drone.transform);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        drone.transform.position = portalCoordinates;
        drone.gameObject.SetActive(true);
        if (drone.playerType == PlayerType.Multiplayer)
        {
            // After the local drone jumps, the map closes and the camera returns to the drone.
            OnPortalJumpMapView(); //show map
        }
        if (drone.hasCrateAttached)
        {
            drone.hookScript.attachedCrate.transform.SetParent(originalParent);
        }
        drone.attachedRigidbody.WakeUp();
        drone.attachedRigidbody.angularVelocity = 0f;
        drone.attachedRigidbody.velocity = Vector2.zero;
        drone.isMovingViaPortal = false;
        if (drone.playerType == PlayerType.AI)
        {
            // An AI drone's navigation is told about the jump, so it can react to its new
            // position.
            drone.aiNav.JustTeleported();
        }
        drone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.PortalJump));
    }

    IEnumerator EnemyPortalMovePlayer(Vector2 portalCoordinates, ControlScript drone)
    {
        AudioManager.PlaySound(Sounds.TeleportPowerUp);
        drone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.EnemyTeleport));
        drone.isMovingViaPortal = true;
        drone.attachedRigidbody.angularVelocity = 0f;
        drone.attachedRigidbody.velocity = Vector2.zero;
        drone.attachedRigidbody.Sleep();
        drone.gameObject.SetActive(false);
        Transform originalParent = null;
        if (drone.hasCrateAttached)
        {
            originalParent = drone.hookScript.attachedCrate.transform.parent;
            drone.hookScript.attachedCrate.transform.SetParent(drone.transform);
        }
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        drone.transform.position = portalCoordinates;
        drone.gameObject.SetActive(true);
        // When the local player moves the opponent, the enemy map closes again.
        if (drone.playerType != PlayerType.Multiplayer)
        {
            OnPortalEnemyJumpMapView(); //show map
        }
        if (drone.hasCrateAttached)
        {
            drone.hookScript.attachedCrate.transform.SetParent(originalParent);
        }
        drone.attachedRigidbody.WakeUp();
        drone.attachedRigidbody.angularVelocity = 0f;
        drone.attachedRigidbody.velocity = Vector2.zero;
        drone.isMovingViaPortal = false;
        if (drone.playerType == PlayerType.AI)
        {
            drone.aiNav.JustTeleported();
        }
        drone.ActivateParticlePowerUpOneTime(GetFreePowerUpParticle(PowerUpType.EnemyTeleport));
    }

    /// <summary>
    /// Opening the portal map does not spend a charge; the charge is spent when a portal is chosen.
    /// The portal help hand is retired for good once the player uses it.
    /// </summary>
    void PortalJumpClickAction()
    {
        if (PlayerData.PortalJumpPowerUp.IsInCooldown)
        {
            LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_portal_jump_in_cooldown"),
                                                    1f, 0f, true);
        }
        else
        {
            PlayerData.IsPortalHandActive = false;
            UIHelpScript.instance.RemovePowerUpHand(PlayerData.PortalJumpPowerUp);
            OnPortalJumpMapView();
        }
    }
    /// <summary>
    /// The charge is spent before planting, so the last bomb ends the power-up and still plants at
    /// the local drone's position.
    /// </summary>
    void BombClickAction()
    {
        PlayerData.BombPowerUp.currentValue--;
        PlayerData.BombPowerUp.UpdateProgressImage();
        PlayerData.BombPowerUp.isActive = PlayerData.BombPowerUp.currentValue > 0;
        if (!PlayerData.BombPowerUp.isActive)
        {
            DeactivateMyPowerUp(PlayerData.BombPowerUp);
        }
        PlantTNTBomb(PlayerType.Multiplayer);
        LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_get_out"), 2f, 0f, false);
    }
    /// <summary>
    /// Fires only after three checks in order: no cooldown, a target in range, and a visible lock.
    /// Then a human opponent is told, a charge is spent, the rocket launches and the cooldown
    /// starts.
    /// </summary>
    void RocketClickAction()
    {
        if (PlayerData.RocketPowerUp.IsInCooldown)
        {
            LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_rocket_out_of_range"),
                                                    1f, 0f, true);
            return;
        }

        if (!AreEnemiesInRocketDistance)
        {
            LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_target_out_of_range"), 1f, 0f, true);
            return;
        }

        if (rocketTarget == null || !rocketLock.gameObject.activeSelf)
        {
            LevelManagerScript.instance.ShowMessage(TranslationsManager.Translate("key_unable_to_lock_target"), 1f, 0f, true);
            return;
        }


        if (!myDrone.isAgainstAI)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
            {
                context = DuelUpdateContext.UsePowerUp,
                powerUpType = (byte)PowerUpType.Rocket
            }, false);
        }


        PlayerData.RocketPowerUp.currentValue--;
        PlayerData.RocketPowerUp.UpdateProgressImage();
        PlayerData.RocketPowerUp.isActive = PlayerData.RocketPowerUp.currentValue > 0;
        if (!PlayerData.RocketPowerUp.isActive)
        {
            DeactivateMyPowerUp(PlayerData.RocketPowerUp);
        }
        //Send Rocket here
        myDrone.LaunchRocketToOpponent();

        // In the tutorial's rocket sub-stage, firing spawns the next tutorial power-up.
        if (PlayerData.TutorialState == 1 && TutorialScript.instance.tutorialSubStage == 2)
        {
            LevelManagerScript.instance.GeneratePowerUp(TutorialScript.instance.powerUpSpawnPosition,
                                                        TutorialScript.instance.powerUpId);
        }

        if (PlayerData.IsRocketHandActive)
        {
            PlayerData.IsRocketHandActive = false;
            UIHelpScript.instance.RemovePowerUpHand(PlayerData.RocketPowerUp);
            uiRocketHand = null;
            showRocketUIHand = false;
        }
        PlayerData.RocketPowerUp.StartCooldown();

        // The analytics event is sent only when a tutorial object exists in the scene.
        if(TutorialScript.instance != null)
        {
            Mixpanel.SendEvent("Fire rocket against Joe");
        }
    }
    void EnemyPortalJumpAction()
    {
        PlayerData.IsEnemyMapPortalHandActive = false;
        UIHelpScript.instance.RemovePowerUpHand(PlayerData.EnemyTeleportPowerUp);
        OnPortalEnemyJumpMapView();
    }

    /// <summary>
    /// Each tap fires one bullet and tells a human opponent; this method counts no charge.
    /// </summary>
    void MachineGunClickAction()
    {
        AudioManager.PlaySound(Sounds.MachineGun);
        myDrone.ShootBullet();
        if (!myDrone.isAgainstAI)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
            {
                context = DuelUpdateContext.UsePowerUp,
                powerUpType = (byte)PowerUpType.MachineGun
            }, false);
        }
    }

    #region Normal Bomb
    /// <summary>
    /// Plants at the local drone's position for Multiplayer and at the opponent's position for any
    /// other player type.
    /// </summary>
    public void PlantTNTBomb(PlayerType playerType)
    {
        StartCoroutine(PlantTNTBomb(playerType == PlayerType.Multiplayer ? myDrone.transform.position : opponentDrone.transform.position,
                                    playerType));
    }

    /// <summary>
    /// Explodes the opponent's oldest planted bomb. At least one bomb must be queued, because
    /// Queue.Dequeue throws on an empty queue.
    /// </summary>
    public void ExplodeTNTBomb()
    {
        if (plantedBombsQueue == null)
        {
            Debug.Log("TNT queue to explode is null");
            return;
        }
        StartCoroutine(ExplodeTNT(plantedBombsQueue.Dequeue()));
    }

    /// <summary>
    /// My own bombs are announced to the opponent and exploded by this coroutine after counting
    /// 3, 2, 1 at one per second; the opponent's are queued until its explode update arrives.
    /// </summary>
    IEnumerator PlantTNTBomb(Vector2 coordinates, PlayerType playerType)
    {
        // The local player's plant and explosion are both announced, so the opponent's side can
        // mirror them with its own queue.
        if (playerType == PlayerType.Multiplayer)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
            {
                context = DuelUpdateContext.PlantTNT
            }, false);
        }
        var bomb = Instantiate(tntPrefab, coordinates, Quaternion.identity);
        // Opponent bombs wait in the queue for their explode message; local bombs explode from
        // this coroutine.
        if (playerType != PlayerType.Multiplayer)
        {
            plantedBombsQueue.Enqueue(bomb);
        }
        var textComponent = bomb.GetComponentInChildren<TextMesh>();
        // Shows 3, 2, 1 a second apart, so the explosion comes about three seconds after planting.
        for (int i = 3; i > 0; i--)
        {
            textComponent.text = "" + i;
            yield return new WaitForSeconds(1f);
        }
        // The bomb hides its sprite and digits when the count ends; an opponent bomb stays hidden
        // in place until ExplodeTNTBomb runs.
        bomb.GetComponent<SpriteRenderer>().enabled = false;
        textComponent.text = string.Empty;
        if (playerType == PlayerType.Multiplayer)
        {
            CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
            {
                context = DuelUpdateContext.ExplodeTNT,
            }, false);
            StartCoroutine(ExplodeTNT(bomb));
        }
    }

    /// <summary>
    /// Turns on the bomb's child 1 and destroys the whole bomb three seconds later.
    /// </summary>
    IEnumerator ExplodeTNT(GameObject bomb)
    {
        Debug.Log("Explode bomb");
        bomb.transform.GetChild(1).gameObject.SetActive(true);
        yield return new WaitForSeconds(3f);
        Destroy(bomb);
    }
    #endregion

    #region Force Field
    /// <summary>
    /// Returns the first inactive field of the two, or null if both are in use; callers read
    /// .transform from the result directly.
    /// </summary>
    GameObject GetFreeForceField()
    {
        for (int i = 0; i < 2; i++)
        {
            GameObject field = forceFields[i];
            if (!field.activeSelf)
            {
                return field;
            }
        }
        Debug.Log("All force fields are taken!");
        return null;
    }
    #endregion

    #region Rocket
    /// <summary>
    /// Refuses to lock onto a camouflaged opponent unless the radar is on, and clears any lock
    /// already shown. Otherwise it sets the target, shows the marker, turns the slot green and
    /// shows the help hand if it is still wanted.
    /// </summary>
    public void ActivateRocketLock(Transform target)
    {
        if (GetOpponentActivePowerUp(PowerUpType.Camouflage) != null && !PlayerData.RadarPowerUP.isActive)
        {
            if (rocketLock.gameObject.activeSelf)
            {
                DeactivateRocketLock();
            }
            return;
        }
        rocketTarget = target;
        rocketLock.gameObject.SetActive(true);
        rocketHUDImage.color = PlayerData.GameGreenLightColor;
        rocketGreenRangeHUD.SetActive(true);
        if (showRocketUIHand && PlayerData.IsRocketHandActive && uiRocketHand != null)
        {
            uiRocketHand.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Clears the target so UdpateRocketLock stops moving the marker, and turns the slot red.
    /// </summary>
    public void DeactivateRocketLock()
    {
        rocketLock.gameObject.SetActive(false);
        rocketTarget = null;
        rocketHUDImage.color = PlayerData.GameRedLightColor;
        rocketGreenRangeHUD.SetActive(false);
        if (uiRocketHand != null)
        {
            uiRocketHand.gameObject.SetActive(false);
        }
    }
    void UdpateRocketLock()
    {
        if (rocketTarget == null) return;
        rocketLock.position = rocketTarget.position;
    }
    /// <summary>
    /// While the power-up is active, adds 1 health every 1.5 s, capped at the profile's Health. For
    /// example, 4 of 5 becomes 5 and then stays at 5. The health values sent are swapped, because
    /// the receiver applies healthMe to its own drone.
    /// </summary>
    IEnumerator StartRepairDrone(ControlScript drone, PowerUp powerUp)
    {
        if (powerUp == null)
        {
            Debug.Log("Repair power up is null! : " + drone.playerType);
            yield break;
        }
        // The loop stops at the first check after the power-up is deactivated, so at most one
        // extra wait passes.
        while (powerUp.isActive)
        {
            // Ticks are skipped, but the loop keeps waiting, while the drone's game rules are not
            // applied.
            if (drone.areGameRulesApplied)
            {
                int repairedHealth = drone.health + 1;
                repairedHealth = Mathf.Clamp(repairedHealth, 0, drone.droneProfile.Health);
                drone.UpdateHealth(repairedHealth);
                if (drone.playerType == PlayerType.Multiplayer && !myDrone.isAgainstAI)
                {
                    CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
                    {
                        context = DuelUpdateContext.UsePowerUp,
                        powerUpType = (byte)PowerUpType.RepairDrones,
                        healthMe = (byte)opponentDrone.health,
                        healthOpponent = (byte)myDrone.health
                    }, false);
                }
            }
            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// Same loop and network rule as StartRepairDrone, but it deals one damage per tick to the
    /// given drone.
    /// </summary>
    IEnumerator StartDamageDrones(ControlScript drone, PowerUp powerUp)
    {
        if (powerUp == null)
        {
            Debug.Log("Repair power up is null! : " + drone.playerType);
            yield break;
        }
        while (powerUp.isActive)
        {
            if (drone.areGameRulesApplied)
            {
                drone.DealOneDamage();
                if (drone.playerType == PlayerType.Multiplayer && !myDrone.isAgainstAI)
                {
                    CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
                    {
                        context = DuelUpdateContext.UsePowerUp,
                        powerUpType = (byte)PowerUpType.DamageDrones,
                        healthMe = (byte)opponentDrone.health,
                        healthOpponent = (byte)myDrone.health
                    }, false);
                }
            }
            yield return new WaitForSeconds(1.5f);
        }
    }
    #endregion

    #region Reverse control
    void UpdateReverseControlIcon()
    {
        if (reverseControlTarget != null)
        {
            reverseControlIcon.position = reverseControlTarget.position;
        }
    }
    #endregion
    #region  Gun 
    /// <summary>
    /// Stores the Rigidbody2D of each child of bulletsParent, and yields at i = 0, 5, 10 and so on.
    /// Twelve bullets, for example, take three frames.
    /// </summary>
    IEnumerator InitBulletPool()
    {
        int count = bulletsParent.childCount;
        bulletsPool = new Rigidbody2D[count];
        for (int i = 0; i < count; i++)
        {
            bulletsPool[i] = bulletsParent.GetChild(i).GetComponent<Rigidbody2D>();
            if (i % 5 == 0)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    /// <summary>
    /// Returns the first inactive bullet, or null when every bullet is in flight.
    /// </summary>
    public Rigidbody2D GetFreeBullet()
    {
        int count = bulletsPool.Length;
        for (int i = 0; i < count; i++)
        {
            var bullet = bulletsPool[i];
            if (!bullet.gameObject.activeSelf)
            {
                return bullet;
            }
        }
        return null;
    }

    /// <summary>
    /// The marker follows the target in LateUpdate until DeactivateMachineGunLock clears it.
    /// </summary>
    public void ActivateMachineGunLock(Transform target)
    {
        machineGunTarget = target;
        machineGunLock.gameObject.SetActive(true);
    }
    public void DeactivateMachineGunLock()
    {
        machineGunLock.gameObject.SetActive(false);
        machineGunTarget = null;
    }
    void UpdateMachineGunLock()
    {
        if (machineGunTarget == null) return;
        machineGunLock.position = machineGunTarget.position;
    }
    #endregion

    #region Power Ups Particles
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so this must run once, as Awake does.
    /// </summary>
    void InitPowerUpsPartcilePool()
    {
        particlesPool.Add(PowerUpType.Health, healthPowerUps);
        particlesPool.Add(PowerUpType.Camouflage, camouflagePowerUps);
        particlesPool.Add(PowerUpType.Magnet, magnetPowerUps);
        particlesPool.Add(PowerUpType.PortalJump, portalJumpPowerUps);
        particlesPool.Add(PowerUpType.Overclock, overclockPowerUps);
        particlesPool.Add(PowerUpType.SlowDown, slowDownPowerUps);
        particlesPool.Add(PowerUpType.RepairDrones, reparDronesPowerUps);
        particlesPool.Add(PowerUpType.DamageDrones, damageDronesPowerUps);
        particlesPool.Add(PowerUpType.EnemyTeleport, enemTeleportPowerUps);
        particlesPool.Add(PowerUpType.Radar, radarRingsPowerUps);
    }

    /// <summary>
    /// Returns the first inactive particle of the type. If all are busy, it clones the last one,
    /// returns the clone at once and appends it to the pool at the end of the frame. For example,
    /// with two busy particles the array grows to three. It returns null if the type has no entry,
    /// a null array or an empty array.
    /// </summary>
    public ParticleSystem GetFreePowerUpParticle(PowerUpType type)
    {
        if (!particlesPool.ContainsKey(type))
        {
            Debug.Log("Particle not found : " + type);
            return null;
        }
        ParticleSystem[] particles = particlesPool[type];
        if (particles == null)
        {
            Debug.Log("Particle array is null : " + type);
            return null;
        }
        ParticleSystem defined = null;
        int count = particles.Length;
        for (int i = 0; i < count; i++)
        {
            defined = particles[i];
            if (!defined.gameObject.activeSelf)
            {
                return defined;
            }
        }
        if (defined != null)
        {
            Debug.Log("Adding new particle to the list");
            var plantedParticle = Instantiate(defined);
            StartCoroutine(AddNewParticleToArray(plantedParticle, particles, particlesPool, type));
            return plantedParticle;
        }
        Debug.Log("No free particle found : " + type);
        return null;
    }

    /// <summary>
    /// Builds a copy one longer than the array it was given, puts the clone last and replaces the
    /// pool entry for the type.
    /// </summary>
    IEnumerator AddNewParticleToArray(ParticleSystem newParticle, ParticleSystem[] arrayOfParticles, Dictionary<PowerUpType, ParticleSystem[]> pool, PowerUpType type)
    {
        yield return new WaitForEndOfFrame();
        ParticleSystem[] particlesArrayNew = new ParticleSystem[arrayOfParticles.Length + 1];
        int count = arrayOfParticles.Length;
        for (int i = 0; i < count; i++)
        {
            particlesArrayNew[i] = arrayOfParticles[i];
        }
        particlesArrayNew[arrayOfParticles.Length] = newParticle;
        pool[type] = particlesArrayNew;
    }
    #endregion

    /// <summary>
    /// Shows a portal or enemy-teleport help hand only while its flag and its power-up are both on;
    /// otherwise the hand is removed.
    /// </summary>
    void UpdateShowedPowerUpTutorialHands()
    {
        if (PlayerData.IsPortalHandActive && PlayerData.PortalJumpPowerUp.isActive)
        {
            UIHelpScript.instance.ShowPowerUpHand(PlayerData.PortalJumpPowerUp);
        }
        else
        {
            UIHelpScript.instance.RemovePowerUpHand(PlayerData.PortalJumpPowerUp);
        }

        if (PlayerData.IsEnemyMapPortalHandActive && PlayerData.EnemyTeleportPowerUp.isActive)
        {
            UIHelpScript.instance.ShowPowerUpHand(PlayerData.EnemyTeleportPowerUp);
        }
        else
        {
            UIHelpScript.instance.RemovePowerUpHand(PlayerData.EnemyTeleportPowerUp);
        }
    }
    /// <summary>
    /// Re-checks the rocket lock on every fifth frame (frames 5, 10, 15 and so on) while the local
    /// rocket is held. Camouflage without radar, or a cooldown, clears the lock. Otherwise the lock
    /// turns on when the opponent enters range and off when it leaves.
    /// </summary>
    void UpdateRocketPowerUp()
    {
        if (Time.frameCount % 5 != 0)
        {
            return;
        }
        if (!PlayerData.RocketPowerUp.isActive)
        {
            return;
        }

        if ((GetOpponentActivePowerUp(PowerUpType.Camouflage) != null && !PlayerData.RadarPowerUP.isActive) || PlayerData.RocketPowerUp.IsInCooldown)
        {
            if (rocketLock.gameObject.activeSelf)
            {
                DeactivateRocketLock();
            }
            return;
        }


        if (AreEnemiesInRocketDistance && !rocketLock.gameObject.activeSelf)
        {
            ActivateRocketLock(opponentDrone.transform);
        }
        else if (!AreEnemiesInRocketDistance || PlayerData.RocketPowerUp.IsInCooldown)
        {
            if (rocketLock.gameObject.activeSelf)
            {
                DeactivateRocketLock();
            }
        }
    }

    /// <summary>
    /// The opponent's rocket hand follows its target each LateUpdate, and hides itself when the
    /// target is gone or inactive.
    /// </summary>
    void UpdateOpponentRocketHand()
    {
        if (opponentRocketHand == null)
            return;
        if (!opponentRocketHand.gameObject.activeSelf)
            return;
        if (opponentRocketHandTarget == null)
        {
            if (opponentRocketHand.gameObject.activeSelf)
                opponentRocketHand.gameObject.SetActive(false);
            return;
        }
        if (!opponentRocketHandTarget.gameObject.activeSelf && opponentRocketHand.gameObject.activeSelf)
        {
            opponentRocketHand.gameObject.SetActive(false);
            return;
        }
        opponentRocketHand.transform.position = opponentRocketHandTarget.transform.position;
    }
    /// <summary>
    /// Null targets and a missing hand are ignored; otherwise the hand is pointed at the target and
    /// shown.
    /// </summary>
    public void ActivateOpponentRocketHand(Transform target)
    {
        if (target == null)
            return;
        if (opponentRocketHand == null)
            return;

        opponentRocketHandTarget = target;
        opponentRocketHand.gameObject.SetActive(true);
    }

    /// <summary>
    /// Called by PlayerData when the stun cooldown ends, as wired in Awake. It brings the tap
    /// target back while Stun is still held.
    /// </summary>
    void OnStopStunCoolDown()
    {
        if (opponentStuntTarget != null && PlayerData.StunPowerUp.isActive)
        {
            opponentStuntTarget.SetActive(true);
        }
    }
    /// <summary>
    /// Sets the rocket-stop hand flag and marks the lesson as shown, so the AI's forced tutorial
    /// rocket is not given again.
    /// </summary>
    public void ShowRocketTapTutorial()
    {
        PlayerData.IsRocketNeutralizeHandActive = true;
        PlayerData.HasShownRocketTap = true;
        StartCoroutine(ShowRocketTap());
    }

    /// <summary>
    /// Uses real-time waits because it changes Time.timeScale. After 0.85 s, time drops to 0.5 and
    /// then by 0.1 five times, to about 0. The message shows for 2.6 s, then time climbs back in
    /// five steps and is set to exactly 1. fixedDeltaTime is kept at 0.02 times the scale, so
    /// physics takes the same number of steps per game second.
    /// </summary>
    IEnumerator ShowRocketTap()
    {
        yield return new WaitForSecondsRealtime(0.85f);
        Time.timeScale = 0.5f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
        for (int i = 0; i < 5; i++)
        {
            Time.timeScale -= 0.1f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        LevelManagerScript.instance.ShowMessage("You can tap on the rocket to stop it", 2f, 0f, false);
        yield return new WaitForSecondsRealtime(2.6f);

        for (int i = 0; i < 5; i++)
        {
            Time.timeScale += 0.1f;
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            yield return new WaitForSecondsRealtime(0.1f);
        }
        Time.timeScale = 1f;
        Time.fixedDeltaTime = Time.timeScale * 0.02f;
    }
}
