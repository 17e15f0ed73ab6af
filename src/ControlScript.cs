/*
 * Flies one drone, applies damage to it, respawns it, and keeps its HUD, hook and power-up visuals
 * in line with its state. FixedUpdate is the hub: the online opponent eases toward the last
 * received pose, the pilot's drone turns touch and tilt into ManageMovement and sends its own
 * pose, a hovering drone is braked to rest, and every 0.1 seconds a crate check retunes the
 * handling and the hook. Contacts go through HandleContact to bullet hits, drone crashes,
 * batteries and pickups. All damage runs through DealOneDamage and UpdateHealth, which calls
 * Explode at zero, and Explode schedules RespawnMe on the side that decides about the drone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One drone of a battle scene: the local player's (Multiplayer, or SinglePlayer in tutorial 0),
/// the AI's (steered by AI_Navigation through ManageMovement) or the online opponent's (Opponent,
/// moved by the positions that arrive). It flies, carries crates on its hook, takes damage, explodes
/// and respawns, collects batteries and power-up pickups, and shows the power-up effects that
/// PowerUpsManager switches on it. Each side decides about its own drone: damage to the local drone
/// is counted here and told to the other player, the online opponent's values come from the network.
/// </summary>
public class ControlScript : MonoBehaviour
{
    public static bool isGamePaused;

    public PlayerType playerType;
    public string playerName;
    public Drone droneProfile;
    public Rigidbody2D attachedRigidbody;
    public AudioSource attachedAudioSource;
    public HookScript hookScript;
    [System.NonSerialized]
    public AI_Navigation aiNav;

    // Parts built by DroneData.AssembleANDSetDroneInGame.
    public Transform droneSpritesParent;
    public Collider2D[] droneColliders;
    public SpriteRenderer[] droneSprites;
    public GameObject propellerPrefab;
    public GameObject jetEnginePrefab;
    public GameObject jetEngineCollPrefab;
    public Animator[] rotorAnimators;
    public ParticleSystem[] jetParticles;

    public byte zoneID;
    public int health;
    /// <summary>
    /// The health level at which the shield part begins: while the shield is active, health above
    /// this value is drawn on the shield bar instead of the health bar.
    /// </summary>
    public int initialShieldHealth;
    public bool isShieldActive;
    public byte deliveredCrates;
    /// <summary>
    /// A byte; CollectBattery caps it at 255 instead of letting it wrap.
    /// </summary>
    public byte sessionPoints;
    public int gainedRank;

    /// <summary>
    /// Cleared by Explode and set again on respawn only while the duel runs; while it is false the
    /// drone cannot be steered, takes no bullet damage, counts no crashes and picks up no
    /// power-ups.
    /// </summary>
    public bool areGameRulesApplied;
    public bool isAgainstAI;
    public bool disableAccelerometer;
    public bool hasCrateAttached;
    public bool isCrateAround;
    public bool hasBoostPowerUp;
    public bool isMovingViaPortal;
    public bool isStunned;
    /// <summary>
    /// Cleared at Start when no TutorialCollectables exists, so the points text is then updated
    /// directly.
    /// </summary>
    public bool isUsingFlyingPoints;

    // HUD of this drone.
    public Text txtDeliveredCrates;
    public Text txtPoints;
    public Image healthBarImage;
    public Image shieldBarImage;
    public GameObject droneHUD;

    // Power-up visuals.
    public GameObject turretGun;
    public TextMesh txtTurretAmmo;
    public GameObject stunEffect;
    public GameObject explosionPrefab;
    public RocketScript rocketPrefab;

    // Handling.
    public float steerSensitivity = 3f;
    public float maxTiltAngle = 20f;
    public float tiltSpeed = 120f;
    public float hoverBrake = 6f;
    /// <summary>
    /// Radius of the crate search circle, whose center lies half a radius below the drone.
    /// </summary>
    public float hookRange = 2.5f;
    public float magnetRadius = 3.5f;
    public float magnetSpeed = 8f;
    public float stunDuration = 3f;
    public float respawnDelay = 3f;
    public float bulletLifeTime = 1.5f;
    /// <summary>
    /// Points taken by RocketHit, one DealOneDamage call each, so an active force field blocks all
    /// of them.
    /// </summary>
    public int rocketDamage = 2;
    public byte batteryPoints = 1;

    /// <summary>Side of the arena the drone started on (0 left, 1 right), the same on both devices.</summary>
    [System.NonSerialized]
    public byte droneSide;

    /// <summary>
    /// Shared by all drones, it maps each fired bullet to its shooter, so a drone ignores its own
    /// bullets and RecallBullet recalls only a bullet still recorded as the caller's. Entries are
    /// removed on a hit or on recall.
    /// </summary>
    private static readonly Dictionary<GameObject, ControlScript> bulletShooters = new Dictionary<GameObject, ControlScript>();

    private RopeScript ropeScript;
    private bool controlEnabled;
    private bool isHovering;
    private bool isExploded;
    private bool isReversed;
    private bool isSlowedDown;
    private bool hasBatteryMagnet;
    private int deaths;
    /// <summary>
    /// The handling values here are used until ApplyControlForces overwrites them from a profile;
    /// defaultGravityScale is replaced in Awake by the body's own scale.
    /// </summary>
    private float upForce = 5f;
    private float maxVerticalVelocity = 6f;
    private float sideForce = 5f;
    private float maxHorizontalVelocity = 8f;
    private float defaultGravityScale = 0.3f;
    /// <summary>
    /// Recorded once at Start, where the drone stands then; RespawnMe moves the drone back here.
    /// </summary>
    private Vector3 spawnPosition;
    private bool hasSpawnPosition;
    /// <summary>
    /// Non-null while a force field rides on the drone, which makes DealOneDamage ignore every hit;
    /// forceFieldParent is the parent the field is returned to.
    /// </summary>
    private Transform forceField;
    private Transform forceFieldParent;
    /// <summary>
    /// The particles currently carried by the drone, and the parent each one had before it was
    /// moved onto the drone.
    /// </summary>
    private readonly List<ParticleSystem> attachedParticles = new List<ParticleSystem>();
    private readonly Dictionary<ParticleSystem, Transform> particleParents = new Dictionary<ParticleSystem, Transform>();
    /// <summary>
    /// Ids of batteries this drone has already announced as reserved while pulling them with the
    /// magnet, so CollectBattery does not reserve them twice.
    /// </summary>
    private readonly List<int> reservedBatteries = new List<int>();
    /// <summary>
    /// Counts 1 to 0x3FFF and wraps; combined with droneSide it forms the rocket id.
    /// </summary>
    private ushort launchedRockets;
    /// <summary>
    /// Starts at -10, so the first crash is never inside the 1.5 second cooldown.
    /// </summary>
    private float lastDroneHitTime = -10f;
    /// <summary>
    /// Counts down the time to the next crate search.
    /// </summary>
    private float crateCheckTimer;
    private int positionSendCounter;
    /// <summary>
    /// Stays false until the first pose arrives after start or respawn; FollowNetworkPosition does
    /// nothing until then. The two velocities are SmoothDamp's running state.
    /// </summary>
    private bool hasNetworkTarget;
    private Vector2 networkPosition;
    private float networkRotation;
    private Vector2 networkVelocity;
    private float networkRotationVelocity;

    /// <summary>Times this drone exploded in the current match.</summary>
    internal int Deaths { get { return deaths; } }

    /// <summary>The local player's and the AI's drones are decided on this device.</summary>
    internal bool IsLocalAuthority
    {
        get { return playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer || playerType == PlayerType.AI; }
    }

    private int MaxHealth
    {
        // Never below 1, so the bar fractions never divide by zero; without a profile, the current
        // health counts as the maximum.
        get { return droneProfile != null ? Mathf.Max(1, droneProfile.Health) : Mathf.Max(1, health); }
    }

    private float ProfileGravityScale
    {
        get { return droneProfile != null ? droneProfile.GravityScale : defaultGravityScale; }
    }

    private void Awake()
    {
        aiNav = GetComponent<AI_Navigation>();
        // The true argument also finds a rope on an inactive child.
        ropeScript = GetComponentInChildren<RopeScript>(true);
        // The drone's own body (the rope links and the hook have theirs on child objects).
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (body != null)
        {
            attachedRigidbody = body;
        }
        if (attachedRigidbody != null)
        {
            // The gravity scale set on the body becomes the fallback for ProfileGravityScale when
            // there is no profile.
            defaultGravityScale = attachedRigidbody.gravityScale;
        }
    }

    private void Start()
    {
        if (!hasSpawnPosition)
        {
            spawnPosition = transform.position;
            hasSpawnPosition = true;
        }
        if (isUsingFlyingPoints && TutorialCollectables.instance == null)
        {
            isUsingFlyingPoints = false;
        }
        // Handling comes from the profile now; with no profile ApplyControlForces returns at once
        // and the defaults stay.
        ApplyControlForces(isCrateAround);
        if (droneProfile != null)
        {
            // Redraws the bars at the assigned health; a health of 0 here would explode the drone
            // straight away.
            UpdateHealth(health);
        }
        // Until the match starts the drones hold their place; the tutorial-0 drone gets control
        // right away from LevelManagerScript.
        if (!controlEnabled && playerType != PlayerType.Opponent)
        {
            StartHoverDrone();
        }
        RefreshDeliveredCrates();
        UpdateSessionPointsText();
    }

    private void FixedUpdate()
    {
        // The opponent only follows received poses. The pilot's drone reads input unless it
        // hovers, and sends its pose either way. The AI's drone does neither here; its movement
        // comes through calls to ManageMovement.
        if (playerType == PlayerType.Opponent)
        {
            FollowNetworkPosition();
        }
        else if (playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer)
        {
            if (!isHovering)
            {
                ReadPlayerInput();
            }
            SendMyPosition();
        }

        if (isHovering && attachedRigidbody != null && !attachedRigidbody.isKinematic)
        {
            // Gravity is off while hovering, so this brake alone brings the drone to rest: at
            // hoverBrake 6, a speed of 3 stops in half a second.
            attachedRigidbody.velocity = Vector2.MoveTowards(attachedRigidbody.velocity, Vector2.zero, hoverBrake * Time.fixedDeltaTime);
        }

        crateCheckTimer -= Time.fixedDeltaTime;
        if (crateCheckTimer <= 0f)
        {
            // The overlap query then runs ten times a second, whatever the physics rate.
            crateCheckTimer = 0.1f;
            UpdateCrateAround();
        }
        UpdateBatteryMagnet();
    }

    #region Flight

    /// <summary>
    /// Touching the screen lifts the drone, tilting the phone steers it (unless the accelerometer is
    /// disabled, as in the first tutorial steps).
    /// </summary>
    private void ReadPlayerInput()
    {
        bool thrust = false;
        // Any touch that has not ended or been cancelled counts as held thrust, so two fingers act
        // the same as one.
        for (int i = 0; i < Input.touchCount; i++)
        {
            TouchPhase phase = Input.GetTouch(i).phase;
            if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
            {
                thrust = true;
            }
        }
        if (Application.isEditor && Input.GetMouseButton(0))
        {
            thrust = true;
        }
        // Only the accelerometer's x axis steers.
        float steer = disableAccelerometer ? 0f : Input.acceleration.x;
        ManageMovement(thrust, steer);
    }

    /// <summary>
    /// One physics step of flying: moveDown is the held thrust (the finger is down) that lifts the
    /// drone against gravity, steerX the sideways push in -1..1 (the tilt, or the AI's steering).
    /// </summary>
    public void ManageMovement(bool moveDown, float steerX)
    {
        Rigidbody2D body = attachedRigidbody;
        // Any of these skips the step and leaves the body to physics alone; a stunned drone, whose
        // gravity Stun restored, simply falls.
        if (body == null || body.isKinematic || !controlEnabled || !areGameRulesApplied || isStunned || isMovingViaPortal || isExploded)
        {
            return;
        }

        float dt = Time.fixedDeltaTime;
        if (isReversed)
        {
            // SetControl(true) mirrors the steering before it is clamped.
            steerX = -steerX;
        }
        steerX = Mathf.Clamp(steerX, -1f, 1f);

        Vector2 velocity = body.velocity;
        if (moveDown)
        {
            // The thrust first cancels the drone's own gravity, so upForce is the net lift.
            float gravity = -Physics2D.gravity.y * body.gravityScale;
            // With gravity -9.81, gravityScale 0.3, upForce 5 and a step of 0.02, the gravity term
            // is 2.943, so each step adds about 0.159 to the rise speed, up to
            // maxVerticalVelocity.
            velocity.y = Mathf.Min(velocity.y + (gravity + upForce) * dt, maxVerticalVelocity);
        }
        // The fall speed is capped as well, whether or not thrust is held.
        velocity.y = Mathf.Max(velocity.y, -maxVerticalVelocity);

        // The tilt sets the sideways speed to reach (a third of full tilt is full speed); sideForce
        // is how fast the drone gets there, so it also brakes when the tilt goes back.
        float targetSpeed = Mathf.Clamp(steerX * steerSensitivity, -1f, 1f) * maxHorizontalVelocity;
        // sideForce times 2 is the change per second: with sideForce 5 and a 0.02 step the speed
        // moves by 0.2 per step, so going from rest to 8 takes 40 steps.
        velocity.x = Mathf.MoveTowards(velocity.x, targetSpeed, sideForce * 2f * dt);
        body.velocity = velocity;

        // The drone leans into its sideways movement.
        float tilt = Mathf.Clamp(-steerX * maxTiltAngle * 3f, -maxTiltAngle, maxTiltAngle);
        body.MoveRotation(Mathf.MoveTowardsAngle(body.rotation, tilt, tiltSpeed * dt));
    }

    /// <summary>
    /// Lift and speed from the drone profile: carrying a crate (or hooking one) makes the drone
    /// heavier, Overclock faster, the opponent's SlowDown slower (Overclock wins over SlowDown).
    /// </summary>
    public void ApplyControlForces(bool withCrate)
    {
        if (droneProfile == null)
        {
            return;
        }
        float power = 1f;
        float speed = 1f;
        // With a crate and Overclock: power 0.85 × 1.3 = 1.105 and speed 0.8 × 1.3 = 1.04. With a
        // crate and SlowDown: power 0.68 and speed 0.44.
        if (withCrate)
        {
            power = 0.85f;
            speed = 0.8f;
        }
        if (hasBoostPowerUp)
        {
            power *= 1.3f;
            speed *= 1.3f;
        }
        else if (isSlowedDown)
        {
            power *= 0.8f;
            speed *= 0.55f;
        }
        // The values are always scaled from the profile's base values, so repeated calls never
        // compound.
        upForce = droneProfile.UpForce * power;
        maxVerticalVelocity = droneProfile.MaxVerticalVelocity * power;
        sideForce = droneProfile.SideForce * speed;
        maxHorizontalVelocity = droneProfile.MaxHorizontalVelocity * speed;
    }

    public void StartHoverDrone()
    {
        isHovering = true;
        if (attachedRigidbody != null)
        {
            // With gravity off, FixedUpdate's brake holds the drone in place.
            attachedRigidbody.gravityScale = 0f;
        }
    }

    public void StopHoverDrone()
    {
        isHovering = false;
        if (attachedRigidbody != null)
        {
            // Gravity comes back from the profile, or from the body's own scale when there is no
            // profile.
            attachedRigidbody.gravityScale = ProfileGravityScale;
        }
    }

    /// <summary>Gives the drone to its pilot (match start, tutorial 0).</summary>
    internal void EnableControl()
    {
        controlEnabled = true;
        // Only the pilot's drone leaves hover here; the AI's drone is not taken out of hover by
        // this call.
        if (playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer)
        {
            StopHoverDrone();
        }
    }

    public void StopControl()
    {
        controlEnabled = false;
        // Velocity and spin are zeroed only on a dynamic body; gravity still acts unless the drone
        // hovers.
        if (attachedRigidbody != null && !attachedRigidbody.isKinematic)
        {
            attachedRigidbody.velocity = Vector2.zero;
            attachedRigidbody.angularVelocity = 0f;
        }
    }

    public void SetControl(bool reversed)
    {
        isReversed = reversed;
    }

    public void SetSlowDown(bool active)
    {
        isSlowedDown = active;
        // Handling is recomputed at once, using the current crate state.
        ApplyControlForces(isCrateAround);
    }

    public void SetDroneProfile(Drone profile)
    {
        droneProfile = profile;
        if (profile == null)
        {
            return;
        }
        // A new profile means full health and no shield, so initialShieldHealth equals health and
        // the shield bar reads empty.
        isShieldActive = false;
        health = MaxHealth;
        initialShieldHealth = health;
        if (attachedRigidbody != null)
        {
            // A hovering drone keeps zero gravity until StopHoverDrone applies the profile's
            // scale.
            attachedRigidbody.gravityScale = isHovering ? 0f : profile.GravityScale;
        }
        ApplyControlForces(isCrateAround);
        UpdateHealth(health);
    }

    #endregion

    #region Network position

    /// <summary>
    /// While an online duel runs, the local drone tells its pose (and that of the crate on its hook)
    /// every third physics step.
    /// </summary>
    private void SendMyPosition()
    {
        LevelManagerScript level = LevelManagerScript.instance;
        // Only this device's own drone sends, and only while an online duel is being played.
        if (level == null || !level.IsOnline || this != level.myDrone || CommunicationScript.instance == null || !CommunicationScript.instance.isPlayingRightNow)
        {
            return;
        }
        positionSendCounter++;
        // Every third call: with a 0.02 second fixed step that is about 16.7 poses a second.
        if (positionSendCounter % 3 != 0)
        {
            return;
        }
        // The body's pose is preferred; the transform's is used when there is no body.
        Vector2 position = attachedRigidbody != null ? attachedRigidbody.position : (Vector2)transform.position;
        PositionData data = new PositionData()
        {
            rotation = attachedRigidbody != null ? attachedRigidbody.rotation : transform.eulerAngles.z,
            position_x = position.x,
            position_y = position.y
        };
        // The crate's pose is added only while a crate hangs on the hook.
        if (hookScript != null && hookScript.isCrateHookedUp && hookScript.attachedCrateRigidBody != null)
        {
            data.crateId = hookScript.attachedCrateId;
            data.crateRotation = hookScript.attachedCrateRigidBody.rotation;
            data.cratePosition_x = hookScript.attachedCrateRigidBody.position.x;
            data.cratePosition_y = hookScript.attachedCrateRigidBody.position.y;
        }
        CommunicationScript.instance.SendMessage(NetworkCommand.UpdatePosition, data);
    }

    /// <summary>A position of the online opponent, applied on the main thread.</summary>
    internal void SetNetworkPosition(PositionData data)
    {
        networkPosition = new Vector2(data.position_x, data.position_y);
        networkRotation = data.rotation;
        if (!hasNetworkTarget)
        {
            // The first position after the start or a respawn is taken as is.
            hasNetworkTarget = true;
            networkVelocity = Vector2.zero;
            transform.position = networkPosition;
            if (attachedRigidbody != null)
            {
                attachedRigidbody.position = networkPosition;
                attachedRigidbody.rotation = networkRotation;
            }
        }
        // A crateId of 255 carries no crate pose and is skipped.
        if (data.crateId != 255 && hookScript != null)
        {
            hookScript.SetCratePosition(new Vector2(data.cratePosition_x, data.cratePosition_y), data.crateRotation, data.crateId);
        }
    }

    private void FollowNetworkPosition()
    {
        // Nothing moves until a first pose has arrived, and nothing moves while isMovingViaPortal
        // is set.
        if (!hasNetworkTarget || attachedRigidbody == null || isMovingViaPortal)
        {
            return;
        }
        // SmoothDamp with 0.08 seconds of smoothing glides toward the latest pose between
        // messages, and the stored velocities keep the motion continuous from step to step.
        attachedRigidbody.MovePosition(Vector2.SmoothDamp(attachedRigidbody.position, networkPosition, ref networkVelocity, 0.08f));
        attachedRigidbody.MoveRotation(Mathf.SmoothDampAngle(attachedRigidbody.rotation, networkRotation, ref networkRotationVelocity, 0.08f));
    }

    #endregion

    #region Crates, batteries and pickups

    /// <summary>
    /// The hook goes down when a crate is below the drone and comes back up when none is; a crate
    /// nearby or on the hook makes the drone handle heavier.
    /// </summary>
    private void UpdateCrateAround()
    {
        bool crateNearby = false;
        if (!hasCrateAttached && !isExploded)
        {
            // With hookRange 2.5 the center is 1.25 below the drone, so the circle reaches 3.75
            // below it and 1.25 above it.
            Vector2 center = (Vector2)transform.position + Vector2.down * (hookRange * 0.5f);
            Collider2D[] near = Physics2D.OverlapCircleAll(center, hookRange);
            for (int i = 0; i < near.Length; i++)
            {
                Collider2D c = near[i];
                // Only enabled colliders tagged CollectableHook on a dynamic body count, and the
                // first one found is enough.
                if (c != null && c.enabled && c.CompareTag("CollectableHook") && c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic)
                {
                    crateNearby = true;
                    break;
                }
            }
        }

        bool around = hasCrateAttached || crateNearby;
        // The handling changes only when the state flips, not on every check.
        if (around != isCrateAround)
        {
            isCrateAround = around;
            ApplyControlForces(around);
        }

        if (ropeScript == null)
        {
            return;
        }
        if (crateNearby && !ropeScript.activeHook)
        {
            // RopeScript asks PowerUpsManager about camouflage for these drones; without one in the
            // scene the rope only unrolls.
            if (PowerUpsManager.instance != null || (playerType != PlayerType.SinglePlayer && playerType != PlayerType.AI))
            {
                ropeScript.StartHook();
            }
            else
            {
                ropeScript.activeHook = true;
            }
        }
        else if (!around && ropeScript.activeHook && !ropeScript.isCrateAttached)
        {
            // The hook is wound back only when no crate is near, none is carried and none hangs on
            // the rope.
            ropeScript.HideHook();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll != null)
        {
            HandleContact(coll.gameObject);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision != null)
        {
            HandleContact(collision.gameObject);
        }
    }

    private void HandleContact(GameObject other)
    {
        // An exploded drone ignores all contacts until it respawns.
        if (other == null || isExploded)
        {
            return;
        }
        ControlScript owner = other.GetComponentInParent<ControlScript>();
        // Contacts with the drone's own colliders and children are ignored.
        if (owner == this)
        {
            return;
        }
        string otherName = other.name;
        // Bullets are recognised by name and handled for any drone; BulletHit itself skips the
        // drone's own bullets.
        if (otherName.Contains("Bullet"))
        {
            BulletHit(other);
            return;
        }
        if (owner != null)
        {
            // Touching another drone hurts only through a part whose name contains helicopter or
            // propeller; any other part of that drone is ignored.
            if (otherName.Contains("helicopter") || otherName.Contains("propeller"))
            {
                DroneCollision(owner);
            }
            return;
        }
        // Only drones decided on this device collect anything, and an object that is already
        // inactive is skipped.
        if (!IsLocalAuthority || !other.activeInHierarchy)
        {
            return;
        }
        // Batteries are recognised by Point in the name, pickups by tag or by name.
        if (otherName.Contains("Point"))
        {
            CollectBattery(other);
        }
        else if (other.CompareTag("RandomPowerUP") || otherName.Contains("PowerUp"))
        {
            CollectPowerUp(other.transform);
        }
    }

    private void CollectBattery(GameObject battery)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        int id = LevelManagerScript.GetItemNameId(battery.name);
        // A battery the level tracks is taken through the level, and only once: its
        // collectedBatteries flag turns a second contact into a no-op. An untracked battery is
        // simply hidden.
        bool tracked = level != null && level.IsLevelBattery(id, battery);
        if (tracked)
        {
            if (level.collectedBatteries[id])
            {
                return;
            }
            level.TakeBattery(id);
        }
        else
        {
            battery.SetActive(false);
        }

        // The sum is capped in int before the byte cast, so 254 + 2 gives 255 instead of wrapping
        // to 0.
        sessionPoints = (byte)Mathf.Min(255, sessionPoints + batteryPoints);
        if (isUsingFlyingPoints && TutorialCollectables.instance != null && txtPoints != null)
        {
            // The battery flies to the points label, and the text update is handed to
            // MoveCollectableBattery as a callback instead of running now.
            TutorialCollectables.instance.MoveCollectableBattery(battery.transform.position, txtPoints.GetComponent<RectTransform>(), UpdateSessionPointsText);
        }
        else
        {
            UpdateSessionPointsText();
        }

        // An untracked battery ends here, with no network message and no AI notice.
        if (!tracked)
        {
            return;
        }
        if (playerType == PlayerType.Multiplayer && level.IsOnline)
        {
            // Remove both checks and clears the magnet's mark, so a battery already reserved is
            // not reserved again; otherwise ReserveGood is sent first, then GoodCollected with the
            // new points.
            if (!reservedBatteries.Remove(id))
            {
                level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.ReserveGood, goodId = (byte)id });
            }
            level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.GoodCollected, goodId = (byte)id, sessionPoints = sessionPoints });
        }
        else if (playerType == PlayerType.AI && aiNav != null)
        {
            aiNav.CheckCollectedBattery(id);
        }
    }

    /// <summary>The battery magnet pulls the batteries in its radius to the drone.</summary>
    private void UpdateBatteryMagnet()
    {
        LevelManagerScript level = LevelManagerScript.instance;
        if (!hasBatteryMagnet || !IsLocalAuthority || isExploded || level == null || level.levelCollectables == null)
        {
            return;
        }
        GameObject[] batteries = level.levelCollectables;
        // The loop stops at the shorter of the two arrays, so index i names the same battery in
        // both.
        for (int i = 0; i < batteries.Length && i < level.collectedBatteries.Length; i++)
        {
            GameObject battery = batteries[i];
            if (battery == null || !battery.activeInHierarchy || level.collectedBatteries[i])
            {
                continue;
            }
            float distance = Vector2.Distance(battery.transform.position, transform.position);
            if (distance > magnetRadius)
            {
                continue;
            }
            // Online, each battery is announced as reserved once, when it first comes within
            // range.
            if (playerType == PlayerType.Multiplayer && level.IsOnline && !reservedBatteries.Contains(i))
            {
                reservedBatteries.Add(i);
                level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.ReserveGood, goodId = (byte)i });
            }
            // The distance is measured before this step's pull, so a battery that was already
            // within 0.5 is collected in the same step.
            battery.transform.position = Vector3.MoveTowards(battery.transform.position, transform.position, magnetSpeed * Time.fixedDeltaTime);
            if (distance < 0.5f)
            {
                CollectBattery(battery);
            }
        }
    }

    public void SetBatteryMagnet(bool active)
    {
        hasBatteryMagnet = active;
    }

    public void SetHook(int mode)
    {
        if (hookScript != null)
        {
            // Mode 1 turns on the hook's magnet; any other value turns it off.
            hookScript.isUsingMagnet = mode == 1;
        }
    }

    /// <summary>
    /// A pickup gives a random power-up of the drone's skills (a fixed one in the tutorial), then
    /// goes away until the level brings it back.
    /// </summary>
    private void CollectPowerUp(Transform pickup)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        PowerUpsManager manager = PowerUpsManager.instance;
        if (level == null || manager == null || !areGameRulesApplied)
        {
            return;
        }
        // Pickups the level cannot identify (id below 0) and reserved ones are ignored.
        int id = level.FindPowerUpId(pickup);
        if (id < 0 || level.IsPowerUpReserved(id))
        {
            return;
        }

        bool tutorialBattle = level.IsTutorialBattle;
        // Only the pilot's and the AI's drones take pickups; any other drone returns without
        // removing the pickup.
        if (playerType == PlayerType.Multiplayer)
        {
            if (tutorialBattle)
            {
                GiveTutorialPowerUp(manager);
            }
            else
            {
                manager.ActivateRandomPowerUp(PlayerType.Multiplayer);
            }
        }
        else if (playerType == PlayerType.AI)
        {
            manager.ActivateRandomPowerUp(PlayerType.AI);
        }
        else
        {
            return;
        }

        // Tutorial pickups are brought back by the tutorial itself.
        byte respawnTime = tutorialBattle ? (byte)0 : level.PowerUpRespawnTime();
        // Online, ReservePowerUp and then PowerUpCollected are sent before the pickup is removed
        // here with the same respawn time.
        if (playerType == PlayerType.Multiplayer && level.IsOnline)
        {
            level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.ReservePowerUp, powerUpId = (byte)id });
            level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.PowerUpCollected, powerUpId = (byte)id, powerUpRespawnTime = respawnTime });
        }
        level.RemovePowerUp((byte)id, respawnTime);
        if (playerType == PlayerType.AI && aiNav != null)
        {
            aiNav.CheckCollectedPowerUp(id);
        }
    }

    /// <summary>
    /// Trainer Joe's lesson: the first pickup gives Stun, the one after the first stun gives the
    /// Rocket, the one after the rocket Stun again.
    /// </summary>
    private void GiveTutorialPowerUp(PowerUpsManager manager)
    {
        TutorialScript tutorial = TutorialScript.instance;
        // Sub-stage 1 gives the Rocket. Any other sub-stage gives Stun, and from sub-stage 2 on it
        // also moves the tutorial to sub-stage 3.
        if (tutorial.tutorialSubStage == 1)
        {
            manager.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Rocket);
        }
        else
        {
            manager.ActivateTutorialPowerUp(PlayerType.Multiplayer, PowerUpType.Stun);
            if (tutorial.tutorialSubStage >= 2)
            {
                tutorial.tutorialSubStage = 3;
            }
        }
    }

    public void RefreshDeliveredCrates()
    {
        if (txtDeliveredCrates != null)
        {
            txtDeliveredCrates.text = deliveredCrates.ToString();
        }
    }

    public void UpdateDeliveredCrates(byte delivered)
    {
        if (txtDeliveredCrates != null)
        {
            // Shows the given count rather than the deliveredCrates field, then pulses the label;
            // a coroutine cannot start on an inactive object, hence the check.
            txtDeliveredCrates.text = delivered.ToString();
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(StartSinglePulse(txtDeliveredCrates.transform, 0.1f, 1.5f, false));
            }
        }
    }

    public void UpdateSessionPointsText()
    {
        if (txtPoints != null)
        {
            txtPoints.text = sessionPoints.ToString();
        }
    }

    #endregion

    #region Health

    public void UpdateHealth(int health)
    {
        // Health is stored as given, even when it is negative.
        this.health = health;
        int max = MaxHealth;
        if (healthBarImage != null)
        {
            // Example with a maximum of 10, an active shield and initialShieldHealth 10: at health
            // 13 the health bar is full and the shield bar shows 3/10. Without a shield, health 4
            // gives 0.4 and an empty shield bar.
            int plain = isShieldActive ? Mathf.Min(health, initialShieldHealth) : health;
            healthBarImage.fillAmount = Mathf.Clamp01((float)plain / max);
        }
        if (shieldBarImage != null)
        {
            shieldBarImage.fillAmount = isShieldActive ? Mathf.Clamp01((float)(health - initialShieldHealth) / max) : 0f;
        }
        // Reaching zero explodes the drone once; isExploded stops a second Explode.
        if (this.health <= 0 && !isExploded)
        {
            Explode();
        }
    }

    /// <summary>One point of damage (bomb, bullet, collision, DamageDrones); a force field stops it.</summary>
    public void DealOneDamage()
    {
        // Health never goes below zero here, and each call removes at most one point.
        if (isExploded || health <= 0 || forceField != null)
        {
            return;
        }
        UpdateHealth(health - 1);
        // Only the pilot's own drone shakes the camera.
        if ((playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer) && CameraScript.camInstance != null)
        {
            CameraScript.Shake(0.2f, 0.1f);
        }
    }

    /// <summary>
    /// A hit by a weapon of the other side, counted by the side that owns this drone and told to the
    /// other player.
    /// </summary>
    private void TakeHit(Vector2 at, int damage)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        // Each point goes through DealOneDamage, so a force field blocks every point and the count
        // stops at zero.
        for (int i = 0; i < damage; i++)
        {
            DealOneDamage();
        }
        // Online, the pilot's drone reports its resulting health, floored at 0 for the byte,
        // together with the point where it was hit.
        if (playerType == PlayerType.Multiplayer && level != null && level.IsOnline)
        {
            level.SendDuelUpdate(new DuelUpdate()
            {
                context = DuelUpdateContext.Hit,
                healthOpponent = (byte)Mathf.Max(0, health),
                damageCoordinate_x = at.x,
                damageCoordinate_y = at.y
            });
        }
        else if (playerType == PlayerType.AI)
        {
            if (aiNav != null)
            {
                aiNav.ManageAIDamage();
            }
            if (PowerUpsManager.instance != null)
            {
                PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
            }
        }
    }

    private void BulletHit(GameObject bullet)
    {
        ControlScript shooter;
        // A bullet missing from the map has a null shooter, and it still counts as a hit.
        bulletShooters.TryGetValue(bullet, out shooter);
        if (shooter == this)
        {
            return;
        }
        // The bullet is unmapped and hidden on any other drone it touches, even one not decided
        // here, so RecallBullet later finds nothing to do; only a drone decided here and under the
        // game rules takes damage.
        bulletShooters.Remove(bullet);
        Vector2 at = bullet.transform.position;
        bullet.SetActive(false);
        if (IsLocalAuthority && areGameRulesApplied)
        {
            TakeHit(at, 1);
        }
    }

    /// <summary>A rocket reached this drone (RocketScript).</summary>
    internal void RocketHit(ushort rocketId)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        if (!IsLocalAuthority || level == null)
        {
            return;
        }
        // Each point goes through DealOneDamage, so a force field blocks the whole rocket.
        for (int i = 0; i < rocketDamage; i++)
        {
            DealOneDamage();
        }
        // The rocket's end is sent as a StopPowerUp carrying its id, the opponent drone's health
        // as healthMe and this drone's health as healthOpponent, both floored at 0.
        if (playerType == PlayerType.Multiplayer && level.IsOnline)
        {
            level.SendDuelUpdate(new DuelUpdate()
            {
                context = DuelUpdateContext.StopPowerUp,
                powerUpType = (byte)PowerUpType.Rocket,
                healthMe = (byte)Mathf.Max(0, level.opponentDrone.health),
                healthOpponent = (byte)Mathf.Max(0, health),
                rocketId = rocketId,
                checkFlag = false
            });
        }
        else if (playerType == PlayerType.AI)
        {
            if (aiNav != null)
            {
                aiNav.ManageAIDamage();
            }
            if (PowerUpsManager.instance != null)
            {
                PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
            }
        }
    }

    /// <summary>
    /// The two drones ran into each other: both lose a point. Only the local drone's script counts
    /// it, and online only the leader, who tells both healths.
    /// </summary>
    private void DroneCollision(ControlScript other)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        // Only the pilot's drone counts a crash, and only when both drones are in play and the
        // other has not exploded.
        if (playerType != PlayerType.Multiplayer || level == null || !areGameRulesApplied || !other.areGameRulesApplied || other.isExploded)
        {
            return;
        }
        if (level.IsOnline && (CommunicationScript.instance == null || !CommunicationScript.instance.isLeader))
        {
            return;
        }
        // A trigger and a collision can both report the same touch; the 1.5 second cooldown keeps
        // one crash to one point per drone.
        if (Time.time - lastDroneHitTime < 1.5f)
        {
            return;
        }
        lastDroneHitTime = Time.time;
        // The midpoint of the two drones is sent as the place of the hit.
        Vector2 at = (transform.position + other.transform.position) * 0.5f;
        DealOneDamage();
        other.DealOneDamage();
        if (level.IsOnline)
        {
            level.SendDuelUpdate(new DuelUpdate()
            {
                context = DuelUpdateContext.HitEachOther,
                healthMe = (byte)Mathf.Max(0, other.health),
                healthOpponent = (byte)Mathf.Max(0, health),
                damageCoordinate_x = at.x,
                damageCoordinate_y = at.y
            });
        }
        else if (other.playerType == PlayerType.AI && other.aiNav != null)
        {
            other.aiNav.ManageAIDamage();
        }
    }

    /// <summary>
    /// The drone blows up: it drops its crate, disappears and, if it is decided here, comes back at
    /// its start after respawnDelay (the online opponent comes back with its ReSpawn update).
    /// </summary>
    public void Explode()
    {
        if (isExploded)
        {
            return;
        }
        // The flag is set first, so damage and contacts that arrive during the rest of the
        // explosion are ignored; deaths feeds Deaths.
        isExploded = true;
        deaths++;
        areGameRulesApplied = false;
        isStunned = false;
        if (stunEffect != null)
        {
            stunEffect.SetActive(false);
        }

        if (ropeScript != null && hookScript != null)
        {
            // The crate is dropped, and the handling goes back to that of an unloaded drone.
            ropeScript.HideHookImmediate();
        }
        hasCrateAttached = false;
        ApplyControlForces(false);

        if (explosionPrefab != null)
        {
            GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.identity);
            explosion.SetActive(true);
            // The explosion object removes itself after 2 seconds.
            Destroy(explosion, 2f);
        }
        SetDroneVisible(false);
        // Hover turns gravity off, so the hidden drone stays where it blew up.
        StartHoverDrone();
        if (attachedRigidbody != null && !attachedRigidbody.isKinematic)
        {
            attachedRigidbody.velocity = Vector2.zero;
        }
        if ((playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer) && CameraScript.camInstance != null)
        {
            CameraScript.Shake(0.5f, 0.25f);
        }
        if (IsLocalAuthority)
        {
            StartCoroutine(RespawnAfterExplosion());
        }
    }

    private IEnumerator RespawnAfterExplosion()
    {
        yield return new WaitForSeconds(respawnDelay);
        LevelManagerScript level = LevelManagerScript.instance;
        // If the duel ended during the delay, the drone stays exploded; with no level at all, it
        // respawns anyway.
        if (level != null && !level.IsDuelRunning)
        {
            yield break;
        }
        RespawnMe();
        if (playerType == PlayerType.Multiplayer && level != null && level.IsOnline)
        {
            // Online, the pilot's drone announces the respawn after it has moved back.
            level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.ReSpawn });
        }
    }

    public void RespawnMe()
    {
        LevelManagerScript level = LevelManagerScript.instance;
        isExploded = false;
        if (isStunned)
        {
            // UnStun also resets the AI's navigation.
            UnStun();
        }
        // Both the transform and the body are set, so the next physics step starts from the spawn
        // point at rest.
        transform.position = spawnPosition;
        if (attachedRigidbody != null)
        {
            attachedRigidbody.position = spawnPosition;
            attachedRigidbody.rotation = 0f;
            attachedRigidbody.velocity = Vector2.zero;
            attachedRigidbody.angularVelocity = 0f;
        }
        // The next received pose is applied directly, so the opponent jumps to where it reappears
        // instead of gliding from the place it blew up.
        hasNetworkTarget = false;
        SetDroneVisible(true);
        isShieldActive = false;
        initialShieldHealth = MaxHealth;
        UpdateHealth(MaxHealth);
        // Rules apply again only while the duel runs, or always when there is no level.
        areGameRulesApplied = level == null || level.IsDuelRunning;
        // The pilot's drone leaves hover at once; the AI's navigation restarts and plans a new
        // route only while the rules apply.
        if (playerType == PlayerType.Multiplayer || playerType == PlayerType.SinglePlayer)
        {
            StopHoverDrone();
        }
        else if (playerType == PlayerType.AI && aiNav != null)
        {
            aiNav.ResetAINav();
            if (areGameRulesApplied)
            {
                aiNav.Reroute();
            }
        }
    }

    private void SetDroneVisible(bool visible)
    {
        // Only the sprites' parent object and the jet particles change.
        if (droneSpritesParent != null)
        {
            droneSpritesParent.gameObject.SetActive(visible);
        }
        if (jetParticles != null)
        {
            for (int i = 0; i < jetParticles.Length; i++)
            {
                if (jetParticles[i] != null)
                {
                    if (visible)
                    {
                        jetParticles[i].Play();
                    }
                    else
                    {
                        jetParticles[i].Stop();
                    }
                }
            }
        }
    }

    #endregion

    #region Stun

    public void Stun()
    {
        // A stun while already stunned, or while exploded, is ignored, so the timer never runs
        // twice.
        if (isStunned || isExploded)
        {
            return;
        }
        isStunned = true;
        if (aiNav != null)
        {
            aiNav.isStunned = true;
        }
        if (stunEffect != null)
        {
            stunEffect.SetActive(true);
        }
        // A stunned drone drops: it neither hovers nor answers its pilot.
        if (playerType != PlayerType.Opponent)
        {
            StopHoverDrone();
        }
        // The online opponent's drone gets no timer here.
        if (IsLocalAuthority)
        {
            StartCoroutine(StunTimer());
        }
    }

    private IEnumerator StunTimer()
    {
        yield return new WaitForSeconds(stunDuration);
        // If something ended the stun early, nothing more is done.
        if (!isStunned)
        {
            yield break;
        }
        UnStun();
        LevelManagerScript level = LevelManagerScript.instance;
        if (playerType == PlayerType.Multiplayer && level != null && level.IsOnline)
        {
            // Online, the end of the stun is told to the other side as a StopPowerUp of type Stun.
            level.SendDuelUpdate(new DuelUpdate() { context = DuelUpdateContext.StopPowerUp, powerUpType = (byte)PowerUpType.Stun });
        }
    }

    public void UnStun()
    {
        // Hover is not restored: gravity stays on after the stun.
        isStunned = false;
        if (stunEffect != null)
        {
            stunEffect.SetActive(false);
        }
        if (aiNav != null)
        {
            aiNav.ResetAINav();
            if (areGameRulesApplied)
            {
                aiNav.Reroute();
            }
        }
    }

    #endregion

    #region Weapons

    private ControlScript OtherDrone()
    {
        LevelManagerScript level = LevelManagerScript.instance;
        if (level == null)
        {
            return null;
        }
        // Any drone that is not myDrone gets myDrone back, so the AI's target is the pilot's
        // drone; the result is null when the level has no such drone.
        return this == level.myDrone ? level.opponentDrone : level.myDrone;
    }

    /// <summary>
    /// Fires a rocket at the other drone and returns its id, which is the same on both devices: the
    /// drone's side picks the id range and each drone counts its own rockets.
    /// </summary>
    public ushort LaunchRocketToOpponent()
    {
        // launchedRockets runs from 1 to 16383 and wraps back to 1, never to 0. Side 0 ids are
        // therefore 1 to 16383 and side 1 ids 16385 to 32767; the fifth rocket from side 1 gets
        // 16384 + 5 = 16389.
        launchedRockets = (ushort)((launchedRockets % 0x3FFF) + 1);
        ushort id = (ushort)(droneSide * 0x4000 + launchedRockets);
        LevelManagerScript level = LevelManagerScript.instance;
        ControlScript target = OtherDrone();
        // The counter has already advanced, even when no rocket can be created.
        if (level == null || target == null || rocketPrefab == null)
        {
            return id;
        }

        RocketScript rocket = Instantiate(rocketPrefab, transform.position, Quaternion.identity);
        rocket.gameObject.SetActive(true);
        rocket.isFake = false;
        rocket.SetTarget(target.transform, playerType, transform, id);
        // The rocket is registered in level.activeRockets under its id.
        level.activeRockets[id] = rocket.gameObject;
        if (target == level.myDrone && PlayerData.IsRocketNeutralizeHandActive && PowerUpsManager.instance != null)
        {
            PowerUpsManager.instance.ActivateOpponentRocketHand(rocket.transform);
        }
        return id;
    }

    public void SetTurretGun(bool active)
    {
        if (turretGun != null)
        {
            turretGun.SetActive(active);
        }
        LevelManagerScript level = LevelManagerScript.instance;
        PowerUpsManager manager = PowerUpsManager.instance;
        // The lock and the ammo display apply only to this device's own drone.
        if (level == null || manager == null || this != level.myDrone)
        {
            return;
        }
        // The gun locks onto the opponent only while it can be seen.
        bool visible = manager.GetOpponentActivePowerUp(PowerUpType.Camouflage) == null || PlayerData.RadarPowerUP.isActive;
        if (active && visible && level.opponentDrone != null)
        {
            manager.ActivateMachineGunLock(level.opponentDrone.transform);
        }
        else
        {
            manager.DeactivateMachineGunLock();
        }
        if (active)
        {
            SetTurretAmmo(PlayerData.MachineGunPowerUp.currentValue);
        }
    }

    public void SetTurretAmmo(int ammo)
    {
        if (txtTurretAmmo != null)
        {
            txtTurretAmmo.text = ammo.ToString();
        }
    }

    /// <summary>
    /// One machine-gun shot at the other drone, from the pool of PowerUpsManager; each shot uses one
    /// of the gun's rounds.
    /// </summary>
    public void ShootBullet()
    {
        PowerUpsManager manager = PowerUpsManager.instance;
        ControlScript target = OtherDrone();
        if (manager == null || target == null || isExploded)
        {
            return;
        }
        // A round is spent before a free bullet is looked for, so an empty pool still costs a
        // round.
        if (!UseMachineGunRound(manager))
        {
            return;
        }
        Rigidbody2D bullet = manager.GetFreeBullet();
        if (bullet == null)
        {
            return;
        }
        // The shot starts from the turret while it is shown, otherwise from the drone's center.
        Vector2 from = turretGun != null && turretGun.activeInHierarchy ? (Vector2)turretGun.transform.position : (Vector2)transform.position;
        Vector2 direction = ((Vector2)target.transform.position - from).normalized;
        // When the target and the muzzle coincide, normalized gives zero, and the shot then goes
        // right.
        if (direction.sqrMagnitude < 0.01f)
        {
            direction = Vector2.right;
        }
        // The bullet starts 0.8 units ahead of the muzzle along the aim.
        Vector2 start = from + direction * 0.8f;
        bullet.transform.position = start;
        bullet.transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        bullet.gameObject.SetActive(true);
        bullet.position = start;
        bulletShooters[bullet.gameObject] = this;
        // The force is turned into a speed as one fixed step's impulse, force × dt / mass: with
        // force 500, a 0.02 step and mass 1, the bullet flies at 10 units per second.
        bullet.velocity = direction * (manager.bulletShootForce * Time.fixedDeltaTime / bullet.mass);
        StartCoroutine(RecallBullet(bullet));
    }

    private bool UseMachineGunRound(PowerUpsManager manager)
    {
        // The pilot's gun must be active; each shot lowers its count, and at zero the power-up
        // ends.
        if (playerType == PlayerType.Multiplayer)
        {
            PowerUp gun = PlayerData.MachineGunPowerUp;
            if (!gun.isActive)
            {
                return false;
            }
            gun.currentValue--;
            gun.UpdateProgressImage();
            SetTurretAmmo(gun.currentValue);
            if (gun.currentValue <= 0)
            {
                manager.DeactivateMyPowerUp(gun);
            }
            return true;
        }
        // Other drones draw on the opponent's active gun if there is one; without one, the shot is
        // still allowed and no round is counted.
        PowerUp opponentGun = manager.GetOpponentActivePowerUp(PowerUpType.MachineGun);
        if (opponentGun != null)
        {
            opponentGun.currentValue--;
            opponentGun.UpdateProgressImage();
            SetTurretAmmo(opponentGun.currentValue);
            // Only the AI's rounds run out here; the online opponent ends its gun itself.
            if (playerType == PlayerType.AI && opponentGun.currentValue <= 0)
            {
                manager.DeactivateOpponentPowerUp(opponentGun);
            }
        }
        return true;
    }

    private IEnumerator RecallBullet(Rigidbody2D bullet)
    {
        yield return new WaitForSeconds(bulletLifeTime);
        ControlScript shooter;
        // The bullet is recalled only if it is still recorded as this drone's; a bullet that hit
        // something, or was fired since by another drone, is left alone.
        if (bullet != null && bulletShooters.TryGetValue(bullet.gameObject, out shooter) && shooter == this)
        {
            bulletShooters.Remove(bullet.gameObject);
            bullet.velocity = Vector2.zero;
            bullet.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Power-up visuals

    public void ActivateForceField(Transform forceField)
    {
        if (forceField == null)
        {
            return;
        }
        // A different field already on the drone is first returned to its parent and hidden.
        if (this.forceField != null && this.forceField != forceField)
        {
            DeactivateForceField();
        }
        this.forceField = forceField;
        forceFieldParent = forceField.parent;
        // Parented to the drone so that it follows the drone's movement.
        forceField.SetParent(transform);
        forceField.position = transform.position;
        forceField.gameObject.SetActive(true);
        ToggleForceField(true);
    }

    /// <summary>Shows or hides the field; hidden (camouflage) it still protects.</summary>
    public void ToggleForceField(bool on)
    {
        if (forceField == null)
        {
            return;
        }
        // Inactive children are included, so the whole field is shown or hidden.
        Renderer[] renderers = forceField.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = on;
        }
    }

    public void DeactivateForceField()
    {
        if (forceField == null)
        {
            return;
        }
        forceField.SetParent(forceFieldParent);
        forceField.gameObject.SetActive(false);
        // Clearing the field lets DealOneDamage count damage again.
        forceField = null;
        forceFieldParent = null;
    }

    /// <summary>Keeps a power-up's particle effect on the drone for as long as the power-up is active.</summary>
    public void ActivateParticlePowerUp(PowerUp powerUp, ParticleSystem particle)
    {
        if (particle == null || powerUp == null)
        {
            return;
        }
        // The original parent is recorded only the first time, so activating again while attached
        // does not record the drone as the parent.
        if (!particleParents.ContainsKey(particle))
        {
            particleParents.Add(particle, particle.transform.parent);
        }
        particle.transform.SetParent(transform);
        particle.transform.position = transform.position;
        particle.gameObject.SetActive(true);
        particle.Play();
        if (!attachedParticles.Contains(particle))
        {
            attachedParticles.Add(particle);
        }
        // Each call starts its own watcher coroutine.
        StartCoroutine(KeepParticleWhileActive(powerUp, particle));
    }

    private IEnumerator KeepParticleWhileActive(PowerUp powerUp, ParticleSystem particle)
    {
        // Checked every frame; the loop ends when the power-up ends, the particle is destroyed or
        // something deactivates it.
        while (powerUp.isActive && particle != null && particle.gameObject.activeSelf)
        {
            yield return null;
        }
        attachedParticles.Remove(particle);
        if (particle == null)
        {
            yield break;
        }
        particle.Stop();
        particle.gameObject.SetActive(false);
        Transform parent;
        // The particle goes back to its recorded parent; a later watcher finds no entry and leaves
        // the parent alone.
        if (particleParents.TryGetValue(particle, out parent))
        {
            particle.transform.SetParent(parent);
            particleParents.Remove(particle);
        }
    }

    public void ActivateParticlePowerUpOneTime(ParticleSystem particle)
    {
        if (particle == null)
        {
            return;
        }
        // The particle is placed at the drone but not parented, so it plays where the drone was,
        // and it is stopped after 1.5 seconds.
        particle.transform.position = transform.position;
        particle.gameObject.SetActive(true);
        particle.Play();
        StartCoroutine(StopParticleLater(particle, 1.5f));
    }

    private IEnumerator StopParticleLater(ParticleSystem particle, float time)
    {
        yield return new WaitForSeconds(time);
        if (particle != null)
        {
            particle.Stop();
            particle.gameObject.SetActive(false);
        }
    }

    /// <summary>After delay, shows or hides the effects of the power-ups active on this drone.</summary>
    public IEnumerator SetAllActivePowerUpsRenderesState(bool visible, float delay)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // Only the particles attached when the delay ends are affected; both emission and
        // renderers are switched, inactive children included.
        ParticleSystem[] particles = attachedParticles.ToArray();
        for (int i = 0; i < particles.Length; i++)
        {
            ParticleSystem particle = particles[i];
            if (particle == null)
            {
                continue;
            }
            if (visible)
            {
                particle.Play();
            }
            else
            {
                particle.Stop();
            }
            Renderer[] renderers = particle.GetComponentsInChildren<Renderer>(true);
            for (int r = 0; r < renderers.Length; r++)
            {
                renderers[r].enabled = visible;
            }
        }
    }

    /// <summary>The own drone turns see-through while its camouflage lasts.</summary>
    public void StartSelfCamouflageEffect()
    {
        StartCoroutine(SelfCamouflage());
    }

    private IEnumerator SelfCamouflage()
    {
        // The sprites go to 35% opacity and return to full once the pilot's camouflage power-up
        // ends, which is checked every frame.
        SetSpritesAlpha(0.35f);
        while (PlayerData.CamouflagePowerUp.isActive)
        {
            yield return null;
        }
        SetSpritesAlpha(1f);
    }

    private void SetSpritesAlpha(float alpha)
    {
        // Uses the assembled sprite list, or every child sprite when no list was set.
        SpriteRenderer[] sprites = droneSprites != null ? droneSprites : GetComponentsInChildren<SpriteRenderer>(true);
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i] == null)
            {
                continue;
            }
            Color color = sprites[i].color;
            color.a = alpha;
            sprites[i].color = color;
        }
    }

    public void SetHUDVisibillity(bool visible)
    {
        if (droneHUD != null)
        {
            droneHUD.SetActive(visible);
        }
    }

    public IEnumerator StartSinglePulse(Transform target, float speed, float scale, bool skipCheck)
    {
        // A pulse starts only from the resting scale unless skipCheck, so pulses do not compound.
        if (target == null || (target.localScale != Vector3.one && !skipCheck))
        {
            yield break;
        }
        // Only the x scale is tested. With speed 0.1 and scale 1.5, the label grows over 5 fixed
        // steps to 1.5, then shrinks over 5 steps to 1.0, and is finally set to exactly 1.
        while (target != null && target.localScale.x < scale)
        {
            target.localScale = Vector3.MoveTowards(target.localScale, Vector3.one * scale, speed);
            yield return new WaitForFixedUpdate();
        }
        while (target != null && target.localScale.x > 1.05f)
        {
            target.localScale = Vector3.MoveTowards(target.localScale, Vector3.one, speed);
            yield return new WaitForFixedUpdate();
        }
        if (target != null)
        {
            target.localScale = Vector3.one;
        }
    }

    #endregion
}
