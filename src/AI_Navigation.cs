/*
 * Runs a computer-controlled drone opponent. After a start delay it picks a crate, then keeps
 * choosing targets: a crate, a power-up, a battery, or the crate zone while carrying. It asks
 * PolyNav2D for a path and follows it in a coroutine that steers through
 * ControlScript.ManageMovement every physics step. Reroute is the central re-planning call,
 * reached from path completion, the item and damage callbacks, the low-velocity monitor and the
 * Watch methods that notice a target is gone. Border-collision callbacks take over steering while
 * isAvoidingCollision is set. The Watch methods also fire the opponent's power-ups on frame-count
 * intervals, with random chances driven by PlayerData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AI_Navigation : MonoBehaviour
{
    //MandatoryValues

	public ControlScript controlScript;

	/// <summary>
	/// Child object that ManageAvoidCollidersSize rescales by speed, and that DestroyMe destroys
	/// together with this component.
	/// </summary>
	public GameObject borderColliders;

    public AI_State aiState;

    public bool debugPath = false;

	/// <summary>
	/// Reads the static PolyNav2D.current on every access, so a navigation map must be current
	/// whenever SetDestination runs.
	/// </summary>
	public PolyNav2D polyNav { get { return PolyNav2D.current; } }

	public bool hasPath { get { return path != null && path.Length > 0; } }

	/// <summary>
	/// Requires a path plus a crate or battery target or an attached crate. A path toward a
	/// power-up alone does not count, so MonitorVelocity never reroutes on that.
	/// </summary>
	private bool hasTarget
    {
        get {
            return hasPath && (currentBatteryId != -1 || currentCrateId != -1 || controlScript.hasCrateAttached);
        }
    }

    /// <summary>
    /// Reads path without a null check. Every use sits inside FollowPath or SteerDrone, or behind
    /// hasTarget, so a path is already set.
    /// </summary>
    private bool isLastPathPoint { get { return currentIndexPoint == path.Length - 1; } }

    private readonly float gatlingDistanceThreshold = 10f;

    /// <summary>
    /// Distance under which a waypoint counts as reached; hasReachedCurrentPoint makes an exception
    /// for the final crate-related waypoint.
    /// </summary>
    private readonly float reachThreshold = 0.65f;

    private Vector2[] path;

    /// <summary>
    /// Index into path; SetPath resets it to 0, and FollowPath's loop ends once it reaches
    /// path.Length.
    /// </summary>
    private int currentIndexPoint = 0;

    public Rigidbody2D attachedRigidbody;

	/// <summary>
	/// Already includes targetZoneVerticalOffset when it is set through SetCrateZonePosition.
	/// </summary>
	public Vector2 crateZoneCoordinates;

    /// <summary>
    /// The value -1 means no target of this kind. ChooseDestinaton resets all three ids and then
    /// sets at most one.
    /// </summary>
    public int currentBatteryId = -1;

    public int currentCrateId = -1;

    public int currentPowerUpId = -1;

    private readonly float targetZoneVerticalOffset = 1.65f;

    private readonly float targetCrateVerticalOffset = 1.8f;

    /// <summary>
    /// Radius used by IsItemInCloseRange, for crates and power-ups alike.
    /// </summary>
    private readonly float getCrateMinDistance = 6;

    /// <summary>
    /// Waypoints farther away than this when they are selected get the three-phase speed profile in
    /// SteerDrone.
    /// </summary>
    private readonly float steerBehaviourThreshold = 2f;

    private readonly float initialSteerSpeed = 0.08f;

    /// <summary>
    /// Tutorial states below 4 and noob players get the gentler value: 0.11 instead of 0.25.
    /// </summary>
    private float highSteerSpeed {
        get {
            if (PlayerData.TutorialState < 4 || PlayerData.IsPlayerNoob)
                return 0.11f;
            
            return 0.25f;
        }
    }

    /// <summary>
    /// Gentler value 0.06 for tutorial states below 4 and noob players, otherwise 0.11.
    /// </summary>
    private float slowSteerSpeed {
        get {
            if (PlayerData.TutorialState < 4 || PlayerData.IsPlayerNoob)
                return 0.06f;
            
            return 0.11f;
        }
    }

    /// <summary>
    /// Signed horizontal input handed to ManageMovement; its sign is set in SteerDrone after the
    /// magnitude is chosen.
    /// </summary>
    public float steerDeltaX;

    /// <summary>
    /// Both thirds come from the distance when the waypoint is selected. At a distance of 9,
    /// secondThirdThreshold is 3 and this one is 6: initial speed beyond 6, high between 3 and 6,
    /// slow under 3.
    /// </summary>
    private float firstThirdThreshold;

    private float secondThirdThreshold;

    private bool hasSteerBehaviour = false;

	/// <summary>
	/// Kept out of Unity serialization because it is runtime state.
	/// </summary>
	[System.NonSerialized]
    public Vector2 currentPoint;

    /// <summary>
    /// Drone position minus waypoint, so a negative y means the waypoint is above the drone.
    /// </summary>
    private Vector2 currentSteerDifference;

    private bool isCurrentTargetAbove = false;

    /// <summary>
    /// The ratio |dx|/|dy| taken when the waypoint was selected; it becomes Infinity when dy is 0
    /// because of float division.
    /// </summary>
    private float currentPointRatio;

    /// <summary>
    /// Ramped by SmoothDamp toward the max during side collisions; ResetAvoidSpeed puts it back to
    /// the min, not to this starting value.
    /// </summary>
    private float avoidCollision_X_trust = 0.1f;

    private float avoidCollision_X_trust_min = 0.15f;

    private float avoidCollision_X_trust_max = 0.35f;

    /// <summary>
    /// While set, SteerDrone does nothing and only BorderCollision moves the drone; ExitCollision,
    /// SetPath or ResetAINav clear it.
    /// </summary>
    public bool isAvoidingCollision = false;

    private float avoidRefSpeed;

    private readonly float avoidTime = 0.015f;

    /// <summary>
    /// Two hits within this many seconds trigger a reroute in ManageAIDamage.
    /// </summary>
    private float rerouteHitThreshold = 2f;

    private float lastHoverHeight;

    private float lastHitTimeStamp;

    /// <summary>
    /// Compared with the squared velocity, so the cutoff is a speed of about 0.32.
    /// </summary>
    private float rerouteVelocityThreshold = 0.1f;

    private float lowVelocityTimer;

    /// <summary>
    /// Seconds of accumulated slow movement before MonitorVelocity forces a reroute.
    /// </summary>
    private float lowVelocityTime = 0.8f;

    /// <summary>
    /// These three limits are compared with the squared speed, so they correspond to speeds of 2,
    /// about 2.83 and about 3.61.
    /// </summary>
    private float middleSizeAvoidCollidersThreshold = 4f;

    private float meduimSizeAvoidCollidersThreshold = 8f;

    private float largeSizeAvoidCollidersThreshold = 13f;

    /// <summary>
    /// Ensures a single FollowPath coroutine; while it runs, SetPath only swaps the path under it.
    /// </summary>
    private bool isFollowPathStarted;

    private Coroutine followPathRoutine;

    /// <summary>
    /// Colliders whose border contacts BorderCollision ignores.
    /// </summary>
    public List<Collider2D> ignoredAvoidColliders;

    /// <summary>
    /// Portal positions. HasCratePortalMatch takes the first one that has any crate within
    /// portalJumpMinThresholdDistance.
    /// </summary>
    public Transform[] portalJumps;

    private float portalJumpMinThresholdDistance = 3f;

    /// <summary>
    /// Set after a teleport; the next IsPortalJumpMoveAvailable call clears it and declines, so two
    /// jumps cannot chain.
    /// </summary>
    private bool justTeleported;

    public Transform[] enemyPortalJumps;

    /// <summary>
    /// Countdown in seconds before the stun power-up may be used; only WatchStunPowerUp decrements
    /// it.
    /// </summary>
    private float stuntDelay = 2f;

    [HideInInspector]
    public bool isStunned = false;

    /// <summary>
    /// While this rocket is still in activeRockets, WatchRocketPowerUp launches no new one.
    /// </summary>
    private ushort lastLaunchedRocketId;

// Methods

    private IEnumerator Start()
    {
        // IgnoreLayerCollision works on Physics2D globally, so these layer pairs stop colliding
        // for every object, not just this drone.
        Physics2D.IgnoreLayerCollision(10, 8);

        Physics2D.IgnoreLayerCollision(10, 9);

        // Nothing moves until this delay passes: 4.1 s once the tutorial state is past 4,
        // otherwise 6 s.
        yield return new WaitForSeconds(PlayerData.TutorialState > 4 ? 4.1f : 6);

        StartCoroutine(MonitorVelocity());

        // Range(0, 40) gives 0 to 39, so each band of 10 is equally likely. With 11 crates the
        // keys tried are 10, 8, 5 or 2, each used as a key into levelCrates.
        int dice = Random.Range(0, 40);

        if (dice < 10)
            SetCrateDestination(LevelManagerScript.instance.levelCrates.Count - 1);
        else if (dice < 20)
            SetCrateDestination((int)((LevelManagerScript.instance.levelCrates.Count - 1) * 0.8f));
        else if (dice < 30)
            SetCrateDestination((int)((LevelManagerScript.instance.levelCrates.Count - 1) * 0.5f));
        else if (dice < 40)
            SetCrateDestination((int)((LevelManagerScript.instance.levelCrates.Count - 1) * 0.2f));
    }

    /// <summary>
    /// Per-frame watchers. They are skipped during a portal move, so stun and target checks pause
    /// then.
    /// </summary>
    private void Update()
    {
        if (controlScript != null && !controlScript.areGameRulesApplied)
            return;

        if (!controlScript.isMovingViaPortal)
        {
            ManageAvoidCollidersSize();

            WatchFreeCrate();

            WatchFreeBattery();

            WatchStunPowerUp();

            WatchFreePowerUp();

            WatchRocketPowerUp();

            WatchEnemyPortalPowerUp();

            WatchGatlingGun();
        }
    }

    /// <summary>
    /// Editor-only drawing of the current path and of the line to the active waypoint.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!hasPath)
            return;
        
        if (debugPath)
        {
            for (int i = 0; i < path.Length; i++)
            {
                Gizmos.color = Color.green;
                // The last segment is drawn from the final point to itself, so it has zero length.
                Gizmos.DrawLine(path[i], path[i == path.Length - 1 ? i : i+1]);

                Gizmos.color = Color.red;
                Gizmos.DrawLine(attachedRigidbody.position, currentPoint);
            }
        }
        // Drawn with whichever colour was set last.
        Gizmos.DrawSphere(attachedRigidbody.position, 0.1f);
    }

    /// <summary>
    /// Gathers candidate crates, power-ups and batteries, picks a target by priority, and then
    /// requests a path. With nothing available the drone hovers instead.
    /// </summary>
    private void ChooseDestinaton()
    {
        currentBatteryId = -1;
        currentCrateId = -1;
        currentPowerUpId = -1;

        List<Transform> availableCrates = new List<Transform>();
        Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;

        ControlScript drone = LevelManagerScript.instance.myDrone;

        foreach (KeyValuePair<int, Rigidbody2D> kvp in crates)
        {
            // Skips crates that are missing, hooked by the player drone, or tilted more than 2
            // degrees either way (Rigidbody2D.rotation is in degrees).
            if (kvp.Value == null || drone.hookScript.attachedCrateId == kvp.Key ||
                (kvp.Value.rotation > 2 || kvp.Value.rotation < -2))
                continue;
            
            availableCrates.Add(kvp.Value.transform);
        }

        List<Transform> availableBatteries = new List<Transform>();

        bool[] collectedBatteries = LevelManagerScript.instance.collectedBatteries;

        for (int i = 0, length = collectedBatteries.Length; i < length; i++)
        {
            if (!collectedBatteries[i] && LevelManagerScript.instance.levelCollectables[i] != null)
                availableBatteries.Add(LevelManagerScript.instance.levelCollectables[i].transform);
        }
        
        float shortesCrateDistance = 0;
        Transform shortestPathCrate = null;
        if (availableCrates.Count > 0)
        {
            shortestPathCrate = availableCrates[0];
            Vector2 availableCratePos = availableCrates[0].position;
            float shortestCratePath = Vector2.Distance(attachedRigidbody.position, availableCratePos);
            // Noob players or players losing too much make the AI keep the first crate in
            // dictionary order instead of the nearest one.
            if (availableCrates.Count > 1 && !PlayerData.IsPlayerNoob && !PlayerData.IsPlayerLossingTooMuch)
            {
                for (int i = 1, length = availableCrates.Count; i < length; i++)
                {
                    float cratePathDistance = Vector2.Distance(attachedRigidbody.position, availableCrates[i].position);
                    if (cratePathDistance < shortestCratePath)
                    {
                        shortestPathCrate = availableCrates[i];
                        availableCratePos = shortestPathCrate.position;
                        shortestCratePath = cratePathDistance;
                    }
                }
            }
            shortesCrateDistance = shortestCratePath;
        }

        float shortestPowerUpPath = 0;
        Transform shortestPathPowerUp = null;
        // Power-ups are only considered while the opponent has fewer than two active.
        if (LevelManagerScript.instance.levelPowerUps.Count > 0 &&
            PowerUpsManager.instance.opponentActivatedPowerUps.Count < 2)
        {
            Dictionary<int, Transform> allPowerUps = LevelManagerScript.instance.levelPowerUps;
            float minPowerUpDistance = 0;

            int i = 0;

            foreach (KeyValuePair<int, Transform> kvp in allPowerUps)
            {
                if (kvp.Value == null)
                    continue;

                // i counts only non-null entries, so the first non-null power-up seeds the
                // minimum. For noob or losing players the loop stops right there.
                if (i == 0)
                {
                    shortestPathPowerUp = kvp.Value;

                    minPowerUpDistance = Vector2.Distance(attachedRigidbody.position, shortestPathPowerUp.position);

                    if (PlayerData.IsPlayerNoob || PlayerData.IsPlayerLossingTooMuch)
                        break;
                }
                else
                {
                    float tmpDistance = Vector2.Distance(attachedRigidbody.position, kvp.Value.position);
                    if (tmpDistance < minPowerUpDistance)
                    {
                        shortestPathPowerUp = kvp.Value;
                        minPowerUpDistance = tmpDistance;
                    }
                }
                i++;
            }
            shortestPowerUpPath = minPowerUpDistance;
        }

        Transform collectable = null;
        // Batteries are always chosen by nearest distance, whatever the player's level.
        if (availableBatteries.Count > 0)
        {
            collectable = availableBatteries[0];
            Vector2 nearestBatteryPos = availableBatteries[0].position;
            float shortestBatteryDistance = Vector2.Distance(attachedRigidbody.position, nearestBatteryPos);

            if (availableBatteries.Count > 1)
            {
                for (int i = 1, length = availableBatteries.Count; i < length; i++)
                {
                    float tmpDistance = Vector2.Distance(attachedRigidbody.position, availableBatteries[i].position);
                    if (tmpDistance < shortestBatteryDistance)
                    {
                        collectable = availableBatteries[i];
                        nearestBatteryPos = collectable.position;
                        shortestBatteryDistance = tmpDistance;
                    }
                }
            }
        }

        if (shortestPathCrate == null && collectable == null && shortestPathPowerUp == null)
        {
            StartHoverDrone();
            return;
        }

        Vector2 destinationTarget = Vector2.zero;
        // Priority: a crate within 6 units wins outright. Otherwise the nearer of crate and
        // power-up wins, then either one alone, and a battery only when neither exists. Example:
        // crate at 8 units, power-up at 5, so the power-up is chosen.
        if (shortestPathCrate != null && IsItemInCloseRange(shortestPathCrate))
        {
            destinationTarget = shortestPathCrate.position;
            destinationTarget.y += targetCrateVerticalOffset;
            currentCrateId = LevelManagerScript.GetItemNameId(shortestPathCrate.name);
        }
        else if (shortestPathCrate != null && shortestPathPowerUp != null)
        {
            if (shortestPowerUpPath < shortesCrateDistance)
            {
                destinationTarget = shortestPathPowerUp.position;
                currentPowerUpId = LevelManagerScript.GetItemNameId(shortestPathPowerUp.name);
            }
            else
            {
                destinationTarget = shortestPathCrate.position;
                destinationTarget.y += targetCrateVerticalOffset;
                currentCrateId = LevelManagerScript.GetItemNameId(shortestPathCrate.name);
            }
        }
        else if (shortestPathPowerUp != null)
        {
            destinationTarget = shortestPathPowerUp.position;
            currentPowerUpId = LevelManagerScript.GetItemNameId(shortestPathPowerUp.name);
        }
        else if (shortestPathCrate != null)
        {
            destinationTarget = shortestPathCrate.position;
            destinationTarget.y += targetCrateVerticalOffset;
            currentCrateId = LevelManagerScript.GetItemNameId(shortestPathCrate.name);
        }
        else
        {
            destinationTarget = collectable.position;
            currentBatteryId = LevelManagerScript.GetItemNameId(collectable.name);
        }

		// The path arrives through the SetPath callback, which also handles failure by rerouting.
		SetDestination(destinationTarget);
    }

    private void ChooseCrateZoneDestination()
    {
        SetDestination(crateZoneCoordinates);
    }

    /// <summary>
    /// Aims above the crate by targetCrateVerticalOffset rather than at its centre.
    /// </summary>
    private void SetCrateDestination(int crateId)
    {
        Vector2 targetCratePosition = LevelManagerScript.instance.levelCrates[crateId].transform.position;
        targetCratePosition.y += targetCrateVerticalOffset;
        currentCrateId = crateId;
        SetDestination(targetCratePosition);
    }

    public void SetDestination(Vector2 target)
    {
        // Hover is stopped before the path request, so the drone is idle until SetPath sets
        // FollowPath.
        StopHoverDrone();
        polyNav.FindPath(attachedRigidbody.position, target, SetPath);
    }

    public void SetCrateZonePosition(Vector2 pos)
    {
        crateZoneCoordinates = pos;
        crateZoneCoordinates.y += targetZoneVerticalOffset;
    }

    /// <summary>
    /// Callback for PolyNav2D.FindPath. It installs a new path and resets waypoint and steering
    /// state for path[0].
    /// </summary>
    void SetPath(Vector2[] path)
    {
        // A failed or empty path goes straight back into target selection.
        if (path == null || path.Length == 0)
        {
            Reroute();
            return;
        }

        this.path = path;
        currentIndexPoint = 0;
        currentPoint = this.path[0];
        aiState = AI_State.FollowPath;
        isAvoidingCollision = false;
        // The ratio and the steering thresholds must be computed after currentPoint is set,
        // because both measure from it.
        SetCurrentPointRatio();
        EvaluateSteerBehaviour();
        ResetAvoidSpeed();

        // The coroutine is only started from an active object, because Unity refuses
        // StartCoroutine on an inactive GameObject; the flag stays clear until it runs.
        if (!isFollowPathStarted && gameObject.activeSelf)
        {
            isFollowPathStarted = true;
            followPathRoutine = StartCoroutine(FollowPath());
        }
    }

    /// <summary>
    /// Advances waypoints and steers once per physics step. When the path ends or the rules stop,
    /// it hovers, clears the started flag, waits 0.2 s and picks a new target.
    /// </summary>
    IEnumerator FollowPath()
    {
        while (currentIndexPoint < path.Length && controlScript.areGameRulesApplied)
        {
            if (hasReachedCurrentPoint)
            {
                currentIndexPoint++;

                if (currentIndexPoint < path.Length)
                {
                    currentPoint = path[currentIndexPoint];
                    SetCurrentPointRatio();
                    EvaluateSteerBehaviour();
                    // On arriving at the final leg, if the player drone is closer to that final
                    // point than this drone, the stun is tried without the random roll.
                    if (isLastPathPoint && Vector2.Distance(LevelManagerScript.instance.myDrone.transform.position, currentPoint) < remainingDistanceNextPoint)
                        WatchStunPowerUp(!PlayerData.IsPlayerNoob);
                }
            }

            if (!controlScript.isMovingViaPortal)
                SteerDrone();

            yield return new WaitForFixedUpdate();
        }

        StartHoverDrone();
        isFollowPathStarted = false;
        yield return new WaitForSeconds(0.2f);
        Reroute();
    }

    /// <summary>
    /// Turns the vector to the current waypoint into a horizontal input and a vertical flag for
    /// ManageMovement.
    /// </summary>
    private void SteerDrone()
    {
        if (isAvoidingCollision || isStunned || controlScript.isMovingViaPortal)
            return;

        currentSteerDifference = attachedRigidbody.position - currentPoint;

        // Carrying a crate always uses the high speed. Otherwise long legs use the three-phase
        // profile and short legs the slow speed.
        if (controlScript.hasCrateAttached)
            steerDeltaX = highSteerSpeed;
        else if (hasSteerBehaviour)
        {
            if (remainingDistanceNextPoint < secondThirdThreshold)
                steerDeltaX = slowSteerSpeed;
            else if (remainingDistanceNextPoint < firstThirdThreshold)
                steerDeltaX = highSteerSpeed;
            else
                steerDeltaX = initialSteerSpeed;
        }
        else
            steerDeltaX = slowSteerSpeed;

        // The final approach to a crate uses the slow speed so the drone settles over it.
        if (isLastPathPoint && currentCrateId != -1 && !controlScript.hasCrateAttached)
            steerDeltaX = slowSteerSpeed;

        // A positive dx means the drone is right of the waypoint, so the input becomes negative.
        steerDeltaX *= (currentSteerDifference.x > 0 ? -1 : 1);

        bool moveDown = false;

        float currentRatio = Mathf.Abs(currentSteerDifference.x) / Mathf.Abs(currentSteerDifference.y);

        // For near-vertical legs (ratio under 0.2) the flag is set only when the waypoint is
        // above.
        if (currentPointRatio < 0.2f)
            moveDown = currentSteerDifference.y < 0f;
        else
        {
            // If the waypoint started above and is still above, the flag stays on while the
            // current ratio is below 2.5 times the initial one. For an initial 0.5 that is while
            // |dx|/|dy| < 1.25. If the waypoint started below and the drone is now above it, the
            // flag turns on once the ratio exceeds 2.5 times.
            if (isCurrentTargetAbove && currentSteerDifference.y < 0f)
                moveDown = currentRatio < (currentPointRatio * 2.5f);
            else if (!isCurrentTargetAbove && currentSteerDifference.y > 0)
                moveDown = currentRatio > (currentPointRatio * 2.5f);
            else
                moveDown = currentSteerDifference.y < 0f;
        }

        // Range(0, 100) > 20 holds for 79 of the 100 values, so reverse control inverts both
        // inputs about 79% of the time.
        if (PlayerData.ReverseControlPowerUp.isActive && Random.Range(0, 100) > 20) {
            steerDeltaX *= -1;
            moveDown = !moveDown;
        }

        controlScript.ManageMovement(moveDown, steerDeltaX);
    }

	private void EvaluateSteerBehaviour()
    {
        // Runs when a waypoint is selected and decides between the three-phase and the slow
        // profile from the distance at that moment.
        if (remainingDistanceNextPoint > steerBehaviourThreshold)
        {
            hasSteerBehaviour = true;
            secondThirdThreshold = remainingDistanceNextPoint / 3;
            firstThirdThreshold = secondThirdThreshold * 2;
            steerDeltaX = initialSteerSpeed;
        }
        else
        {
            hasSteerBehaviour = false;
            steerDeltaX = slowSteerSpeed;
        }
    }

    public void StartHoverDrone()
    {
        aiState = AI_State.Hover;
        controlScript.StartHoverDrone();
    }

    public void StopHoverDrone()
    {
        aiState = AI_State.Idle;
        controlScript.StopHoverDrone();
    }

    /// <summary>
    /// Called on border contact. It sets isAvoidingCollision, which suspends path steering, and
    /// pushes away from the touched side.
    /// </summary>
    public void BorderCollision(BorderCollision borderType, Collider2D otherCollider)
    {
        if (ignoredAvoidColliders != null && ignoredAvoidColliders.Count > 0 && ignoredAvoidColliders.Contains(otherCollider))
            return;
        
        if (!controlScript.areGameRulesApplied)
            return;

        // Stays set until ExitCollision, SetPath or ResetAINav clears it.
        if (!isAvoidingCollision)
            isAvoidingCollision = true;

        switch (borderType)
        {
            case global::BorderCollision.Bottom:
                controlScript.ManageMovement(true, 0f);
                break;
            
            // A top contact only sets the avoid flag and adds no movement.
            case global::BorderCollision.Top:
                break;

            case global::BorderCollision.Left:
                    // Each call ramps the push toward 0.35 with SmoothDamp; avoidRefSpeed carries
                    // the damping velocity between calls. A left contact pushes toward positive x
                    // and a right contact toward negative x.
                    avoidCollision_X_trust = Mathf.SmoothDamp(avoidCollision_X_trust, avoidCollision_X_trust_max, ref avoidRefSpeed, avoidTime);
                    controlScript.ManageMovement(false, avoidCollision_X_trust);
                break;

            case global::BorderCollision.Right:
                    avoidCollision_X_trust = Mathf.SmoothDamp(avoidCollision_X_trust, avoidCollision_X_trust_max, ref avoidRefSpeed, avoidTime);
                    controlScript.ManageMovement(false, -avoidCollision_X_trust);
                break;
            
            default:
                break;
        }
    }

    public void ExitCollision()
    {
        isAvoidingCollision = false;
        ResetAvoidSpeed();
    }

    public void DestroyMe()
    {
        // Passing true for allowDestroyingAssets lets DestroyImmediate run even on asset objects.
        DestroyImmediate(borderColliders, true);
        DestroyImmediate(this, true);
    }

    #region Help functtions

    /// <summary>
    /// Writes the public currentPoint back into the path, so an external change to it also affects
    /// the distance properties.
    /// </summary>
    public void RefreshPath()
    {
        path[currentIndexPoint] = currentPoint;
    }

    public void CheckCollectedBattery(int id)
    {
        // Reroutes only if the collected battery was this drone's target and no nearby crate or
        // power-up was taken instead. IsThereStrategicMoveNear already sets a destination when it
        // returns true.
        if (id == currentBatteryId && !controlScript.hasCrateAttached && !IsThereStrategicMoveNear())
            Reroute();

        ResetAvoidSpeed();
    }

    public void CrateHooked(byte id)
    {
        // With a crate attached, IsThereStrategicMoveNear only looks at power-ups. A successful
        // portal jump also skips the zone path.
        if (!IsThereStrategicMoveNear() && !IsPortalJumpMoveAvailable())
            ChooseCrateZoneDestination();

        ResetAvoidSpeed();
    }

    public void CheckCollectedPowerUp(int id)
    {
        if (id == currentPowerUpId && !controlScript.hasCrateAttached && !IsThereStrategicMoveNear())
            Reroute();

        ResetAvoidSpeed();
    }

    public void CrateDelivered(int zoneId)
    {
        // The attached flag is cleared here before Reroute, so Reroute goes for a new target
        // instead of the zone.
        currentCrateId = -1;
        controlScript.hasCrateAttached = false;
        ResetAvoidSpeed();
        Reroute();
    }

    IEnumerator TestCurrentPoint()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }

    public void ManageAIDamage()
    {
        // The first hit only records its time, and a second hit within 2 s reroutes without
        // updating it. Hits at 10.0, 11.5 and 12.5 record, reroute, then record 12.5.
        if (Time.timeSinceLevelLoad - lastHitTimeStamp < rerouteHitThreshold)
            Reroute();
        else
            lastHitTimeStamp = Time.timeSinceLevelLoad;
    }

    /// <summary>
    /// Runs until the rigidbody turns kinematic. Slow movement toward a target that lasts for
    /// lowVelocityTime forces a new plan.
    /// </summary>
    IEnumerator MonitorVelocity()
    {
        while (!attachedRigidbody.isKinematic)
        {
            if (hasTarget && !isStunned && !controlScript.isMovingViaPortal)
            {
                // Hovering within 3 units of the final point is expected, so it is not counted as
                // being stuck.
                if ((!isLastPathPoint || remainingDistanceNextPoint > 3f) &&
                    attachedRigidbody.velocity.sqrMagnitude < rerouteVelocityThreshold)
                {
                    // The loop yields once per frame, so Time.deltaTime adds up real frame time.
                    lowVelocityTimer += Time.deltaTime;
                    if (lowVelocityTimer >= lowVelocityTime)
                    {
                        lowVelocityTimer = 0;
                        ResetAvoidSpeed();
                        Reroute();
                    }
                }
                else if (lowVelocityTimer != 0)
                    lowVelocityTimer = 0;
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private void ResetAvoidSpeed()
    {
        avoidCollision_X_trust = avoidCollision_X_trust_min;
        avoidRefSpeed = 0;
    }

    /// <summary>
    /// Order matters: rules and portal guards come first, then a portal jump if one is possible,
    /// then the zone or a new target.
    /// </summary>
    public void Reroute()
    {
        if (!controlScript.areGameRulesApplied || controlScript.isMovingViaPortal)
            return;

        if (IsPortalJumpMoveAvailable())
            return;

        if (controlScript.hasCrateAttached)
            ChooseCrateZoneDestination();
        else
            ChooseDestinaton();
    }

    /// <summary>
    /// Grows the avoid colliders with squared speed: up to 4 the scale is 0.92, up to 8 it is 1.1,
    /// up to 13 it is 1.6, and beyond that 2. Faster movement therefore triggers border avoidance
    /// earlier.
    /// </summary>
    private void ManageAvoidCollidersSize()
    {
        if (attachedRigidbody.velocity.sqrMagnitude <= middleSizeAvoidCollidersThreshold)
        {
            if (borderColliders.transform.localScale.x != 0.92f)
                borderColliders.transform.localScale = new Vector3(0.92f, 0.92f, 0.92f);
        }
        else if (attachedRigidbody.velocity.sqrMagnitude <= meduimSizeAvoidCollidersThreshold)
        {
            if (borderColliders.transform.localScale.x != 1.2f)
                borderColliders.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        }
        else if (attachedRigidbody.velocity.sqrMagnitude <= largeSizeAvoidCollidersThreshold)
        {
            if (borderColliders.transform.localScale.x != 1.6f)
                borderColliders.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
        }
        else if (borderColliders.transform.localScale.x != 2f)
            borderColliders.transform.localScale = new Vector3(2f, 2f, 2f);
    }

    /// <summary>
    /// Stores the direction and the initial |dx|/|dy| of the new waypoint for the steering
    /// comparisons in SteerDrone.
    /// </summary>
    private void SetCurrentPointRatio()
    {
        currentSteerDifference = attachedRigidbody.position - currentPoint;

        isCurrentTargetAbove = currentSteerDifference.y < 0f;

        currentPointRatio = Mathf.Abs(currentSteerDifference.x) / Mathf.Abs(currentSteerDifference.y);
    }

    /// <summary>
    /// Has side effects: on a match it sets the destination and returns true. It takes the first
    /// match in dictionary order, not the nearest one.
    /// </summary>
    private bool IsThereStrategicMoveNear()
    {
        if (!controlScript.hasCrateAttached) {
            Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;
            ControlScript drone = LevelManagerScript.instance.myDrone;
            foreach (var kvp in crates)
            {
                // Crates are checked only when nothing is attached; a qualifying crate is free,
                // not hooked by the player, and upright.
                if (kvp.Value != null && drone.hookScript.attachedCrateId != kvp.Key && kvp.Value.rotation < 2 && kvp.Value.rotation > -2 &&
                    IsItemInCloseRange(kvp.Value.transform))
                {
                    SetCrateDestination(kvp.Key);
                    return true;
                }
            }
        }

        if (LevelManagerScript.instance.levelPowerUps.Count > 0 &&
            PowerUpsManager.instance.opponentActivatedPowerUps.Count < 2)
        {
            Dictionary<int, Transform> powerups = LevelManagerScript.instance.levelPowerUps;

            foreach (var kvp in powerups)
            {
                if (kvp.Value != null && IsItemInCloseRange(kvp.Value))
                {
                    currentPowerUpId = LevelManagerScript.GetItemNameId(kvp.Value.name);
                    SetDestination(kvp.Value.position);
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsItemInCloseRange(Transform item)
    {
        return Vector2.Distance(attachedRigidbody.position, item.position) < getCrateMinDistance;
    }

    /// <summary>
    /// Every 25 frames it drops the crate target if the player hooked it, or if it was removed,
    /// destroyed or tipped over.
    /// </summary>
    private void WatchFreeCrate()
    {
        if (currentCrateId == -1)
            return;

        if (Time.frameCount % 25 == 0)
        {
            if (LevelManagerScript.instance.myDrone.hookScript.attachedCrateId == currentCrateId || 
                !LevelManagerScript.instance.levelCrates.ContainsKey(currentCrateId) ||
                LevelManagerScript.instance.levelCrates[currentCrateId] == null ||
                LevelManagerScript.instance.levelCrates[currentCrateId].rotation > 2 ||
                LevelManagerScript.instance.levelCrates[currentCrateId].rotation < -2)
            {
                currentCrateId = -1;
                Reroute();
            }
        }
    }

    private void WatchFreeBattery()
    {
        // collectedBatteries is indexed with the battery id, so the id must be a valid index into
        // that array.
        if (Time.frameCount % 25 == 0 && currentBatteryId != -1 && LevelManagerScript.instance.collectedBatteries[currentBatteryId])
        {
            currentBatteryId = -1;
            Reroute();
        }
    }

    /// <summary>
    /// Every 50 frames it considers firing a rocket at the player drone. Camouflage without an
    /// opponent radar blocks it, and several random rolls can hold it back.
    /// </summary>
    private void WatchRocketPowerUp()
    {
        if (Time.frameCount % 50 != 0)
            return;
        
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
            return;

        PowerUp rocketPowerUp = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Rocket);
        
        if (rocketPowerUp == null)
            return;
        
        if (PowerUpsManager.AreEnemiesInRocketDistance && !rocketPowerUp.IsInCooldown && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            // Rank below 60, the AI ahead in deliveries and under 60 s left together give a 29%
            // skip (rolls 71 to 99).
            if (PlayerData.Rank < 60 && controlScript.deliveredCrates > LevelManagerScript.instance.myDrone.deliveredCrates && LevelManagerScript.instance.timer < 60 && UnityEngine.Random.Range(0, 100) > 70)
                return;

            // Rolls 26 to 99 skip, so a player losing too much is spared 74% of the time.
            if (PlayerData.IsPlayerLossingTooMuch && UnityEngine.Random.Range(0, 100) > 25)
                return;

            int powerChancePercentage = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;

            // Fires when the roll exceeds the configured percentage. With 60, rolls 61 to 99 fire,
            // which is 39%. The rocket tutorial forces the shot.
            if (UnityEngine.Random.Range(0, 100) > powerChancePercentage || (PlayerData.TutorialState == 1 && !PlayerData.HasShownRocketTap))
            {
                if (LevelManagerScript.instance.activeRockets.ContainsKey(lastLaunchedRocketId))
                    return;

                if (PlayerData.Rank < 60 && controlScript.deliveredCrates > LevelManagerScript.instance.myDrone.deliveredCrates && LevelManagerScript.instance.timer < 60 && UnityEngine.Random.Range(0, 100) > 70)
                    return;

                if (PlayerData.TutorialState == 1)
                {
                    if (!TutorialScript.instance.AICanFireRocket)
                        return;

                    // In tutorial 1 the rocket is held back while this box cast toward the player
                    // drone hits anything on the masked layer.
                    RaycastHit2D hit = Physics2D.BoxCast(transform.position, new Vector2(20, 0.2f), 0, LevelManagerScript.instance.myDrone.transform.position - transform.position, 30, 1 << 18);

                    if (hit.collider != null)
                        return;

                    if (!PlayerData.HasShownRocketTap)
                    {
                        PowerUpsManager.instance.ShowRocketTapTutorial();
                        if (TutorialScript.instance != null && TutorialScript.instance.bubble_1 != null && 
                            TutorialScript.instance.bubble_1.activeSelf)
                            TutorialScript.instance.bubble_1.SetActive(false);
                    }
                }

                PowerUp rocket = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Rocket);

                // Spends one charge. At zero the power-up is deactivated for the opponent, and the
                // launch below still happens.
                rocket.currentValue--;
                rocket.UpdateProgressImage();
                rocket.isActive = rocket.currentValue > 0;

                if (!rocket.isActive)
                    PowerUpsManager.instance.DeactivateOpponentPowerUp(rocket);
                
                lastLaunchedRocketId = controlScript.LaunchRocketToOpponent();
                PlayerData.IncrementFiredOpponentRockets();
                rocketPowerUp.StartCooldown();
            }
        }
    }

    private void WatchEnemyPortalPowerUp()
    {
        // Every 100 frames. It teleports the player drone to a random enemy portal point when
        // little time is left, or on a roll while the player is not already moving via portal.
        if (Time.frameCount % 100 != 0)
            return;

        if (PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.EnemyTeleport) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
        {
            int powerChancePercentage = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;

            // timer < Range(0, 30) compares the time left with a random 0 to 29, so it gets
            // likelier as time runs out.
            if (LevelManagerScript.instance.timer < Random.Range(0, 30) || (UnityEngine.Random.Range(0, 100) > powerChancePercentage && !LevelManagerScript.instance.myDrone.isMovingViaPortal))
            {
                Vector2 pos = enemyPortalJumps[Random.Range(0, enemyPortalJumps.Length)].position;
                PowerUpsManager.instance.UseOpponentPowerUp(
                    new DuelUpdate {
                        context = DuelUpdateContext.UsePowerUp,
                        powerUpType = (byte)PowerUpType.EnemyTeleport,
                        portalDestinationX = pos.x,
                        portalDestinationY = pos.y
                    }
                );
            }
        }
    }

    private void WatchStunPowerUp(bool skipChance = false)
    {
        // The countdown returns before skipChance is read, so even the forced call from FollowPath
        // waits out the first 2 s.
        if (stuntDelay > 0) {
            stuntDelay -= Time.deltaTime;
            return;
        }

        if (!skipChance && Time.frameCount % 50 != 0)
            return;
        
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
            return;

        PowerUp stunPowerUp = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Stun);

        if (stunPowerUp == null) {
            return;
        }
        
        if (stunPowerUp.IsInCooldown) {
	        return;
        }

        // Stuns only when both drones are on screen, the player is not already stunned and the
        // rules apply.
        if (!LevelManagerScript.AreBothPlayerOnScreen || LevelManagerScript.instance.myDrone.isStunned || !LevelManagerScript.instance.myDrone.areGameRulesApplied)
            return;

        if (PlayerData.Rank < 60 && controlScript.deliveredCrates > LevelManagerScript.instance.myDrone.deliveredCrates && LevelManagerScript.instance.timer < 60 && UnityEngine.Random.Range(0, 100) > 70)
            return;

        if (PlayerData.IsPlayerLossingTooMuch && UnityEngine.Random.Range(0, 100) > 25)
            return;

        int powerChancePercentage = PlayerData.IsPlayerNoob ? PlayerData.PowerUpUseChanceNoob : PlayerData.PowerUpUseChanceNormal;

        // skipChance bypasses only the final roll; every earlier check still applies.
        if (skipChance || UnityEngine.Random.Range(0, 100) > powerChancePercentage)
        {
            PowerUpsManager.instance.StunMyDrone();
            stunPowerUp.StartCooldown();
        }
    }

    private void WatchFreePowerUp()
    {
        if (currentPowerUpId == -1)
            return;

        // Every 25 frames it drops the power-up target once it leaves levelPowerUps.
        if (Time.frameCount % 25 == 0 && currentPowerUpId != -1 && !LevelManagerScript.instance.levelPowerUps.ContainsKey(currentPowerUpId))
        {
            currentPowerUpId = -1;
            Reroute();
        }
    }

    /// <summary>
    /// Every 50 frames it shoots if the opponent holds the machine gun and the player drone is
    /// within gatlingDistanceThreshold.
    /// </summary>
    private void WatchGatlingGun()
    {
        if (Time.frameCount % 50 != 0)
            return;
		
        if (PlayerData.CamouflagePowerUp.isActive && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.Radar) == null)
            return;

        if (AreBothPlayersInGatlingDistance && PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.MachineGun) != null && LevelManagerScript.instance.myDrone.areGameRulesApplied)
            controlScript.ShootBullet();
    }

    public void ResetAINav()
    {
        isAvoidingCollision = false;
        isStunned = false;
    }

    bool AreBothPlayersInGatlingDistance
    {
        get
        {
            return Vector2.Distance(transform.position, LevelManagerScript.instance.myDrone.transform.position) < gatlingDistanceThreshold;
        }
    }

    /// <summary>
    /// Drone-to-waypoint distance plus every remaining segment; the final term measures the last
    /// point to itself, which is 0. Example: 1 to the waypoint plus legs of 2 and 3 gives 6.
    /// </summary>
    private float remainingDistance
    {
        get
        {
            if (!hasPath)
                return 0;

            float distanceFromPath = Vector2.Distance(attachedRigidbody.position, path[currentIndexPoint]);

            for (int i = currentIndexPoint; i < path.Length; i++)
            {
                Vector2 currentPoint = path[i];
                Vector2 nextPoint = path[(i == path.Length - 1 ? i : i + 1)];

                distanceFromPath += Vector2.Distance(currentPoint, nextPoint);
            }

            return distanceFromPath;
        }
    }

    private float remainingDistanceNextPoint
    {
        get
        {
            // Returns 0 past the end of the path, so the thresholds read as reached.
            if (currentIndexPoint >= path.Length)
                return 0;
            else
                return Vector2.Distance(attachedRigidbody.position, path[currentIndexPoint]);
        }
    }

    private bool hasReachedCurrentPoint
    {
        get
        {
            // The final waypoint of a crate pickup or delivery never counts as reached. The drone
            // holds position there until the hook or delivery callbacks reroute.
            if (isLastPathPoint && (controlScript.hasCrateAttached || currentCrateId != -1))
                return false;
            else
                return remainingDistanceNextPoint < reachThreshold;
        }
    }

    #endregion

    #region Portal Jump Move

    private bool IsPortalJumpMoveAvailable()
    {
        PowerUp portalPowerUp = PowerUpsManager.instance.GetOpponentActivePowerUp(PowerUpType.PortalJump);

        // Declining after a teleport also clears justTeleported and isMovingViaPortal, so the next
        // call may jump again.
        if (justTeleported || portalPowerUp == null || portalPowerUp.IsInCooldown)
        {
            justTeleported = false;
            controlScript.isMovingViaPortal = false;
            return false;
        }

        Vector3 destinationCoordinates = Vector3.zero;

        if (HasCratePortalMatch(out destinationCoordinates))
        {
            // Hovers before starting the portal move so path steering stops during it.
            StartHoverDrone();
            PowerUpsManager.instance.MovePlayerViaPortal(controlScript, destinationCoordinates);
            justTeleported = true;
            portalPowerUp.StartCooldown();
            return true;
        }

        return false;
    }

    /// <summary>
    /// With a crate attached the destination is the zone raised by another 2.2, on top of its
    /// offset, and the crate target is cleared. Otherwise it takes the first portal, in array
    /// order, that has any crate within 3 units.
    /// </summary>
    private bool HasCratePortalMatch(out Vector3 destinationCoordinates)
    {
        destinationCoordinates = Vector3.zero;

        if (controlScript.hasCrateAttached)
        {
            destinationCoordinates = crateZoneCoordinates;
            destinationCoordinates.y += 2.2f;
            currentCrateId = -1;
            return true;
        }

        for (int i = 0, length = portalJumps.Length; i < length; i++)
        {
            Dictionary<int, Rigidbody2D> crates = LevelManagerScript.instance.levelCrates;
            foreach (KeyValuePair<int, Rigidbody2D> kvp in crates)
            {
                if (kvp.Value != null && Vector2.Distance(portalJumps[i].position, kvp.Value.position) < portalJumpMinThresholdDistance)
                {
                    destinationCoordinates = portalJumps[i].position;
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Called after a teleport. It stops the running FollowPath, clears its flag so SetPath can
    /// start a new one, and plans from the new position.
    /// </summary>
    public void JustTeleported()
    {
        StopHoverDrone();
        if (followPathRoutine != null)
            StopCoroutine(followPathRoutine);
        isFollowPathStarted = false;

        // If Reroute reaches its portal check, justTeleported is still set, so no second jump is
        // taken.
        if (controlScript.hasCrateAttached)
            ChooseCrateZoneDestination();
        else
            Reroute();

        justTeleported = false;
    }

    #endregion
}
