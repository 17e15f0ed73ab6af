using UnityEngine;

/// <summary>
/// Homing rocket of the Rocket power-up. It flies from its start point toward the target drone and
/// explodes on reaching it; a fake rocket (splash screen) only flies and explodes, it never hurts.
/// Live rockets are kept by id in LevelManagerScript.activeRockets so a StopPowerUp update can
/// explode the same rocket on the other device.
/// </summary>
public class RocketScript : MonoBehaviour
{
    public bool isFake;
    public float speed = 7f;
    public float turnSpeed = 240f;
    public float hitDistance = 0.6f;
    public float lifeTime = 12f;
    public float resultWaitTime = 3f;
    public GameObject explosion;

    private Transform target;
    private PlayerType owner;
    private ushort rocketId;
    private bool isFlying;
    private bool hasExploded;
    private bool isAwaitingResult;
    private float flightTime;

    /// <summary>
    /// Places the rocket on startPosition, turned toward the target, and starts the flight.
    /// </summary>
    public void SetTarget(Transform target, PlayerType owner, Transform startPosition, int id)
    {
        this.target = target;
        this.owner = owner;
        rocketId = (ushort)id;
        flightTime = 0f;
        hasExploded = false;
        isAwaitingResult = false;
        if (startPosition != null)
        {
            transform.position = startPosition.position;
        }
        if (target != null)
        {
            transform.rotation = Quaternion.Euler(0f, 0f, AngleTo(target.position));
        }
        if (explosion != null)
        {
            explosion.SetActive(false);
        }
        isFlying = true;
    }

    private void Update()
    {
        if (!isFlying)
        {
            return;
        }

        flightTime += Time.deltaTime;
        if (isAwaitingResult)
        {
            // Sitting on the online opponent until its own device tells the result (StopPowerUp);
            // without an answer it goes off on its own.
            if (target != null)
            {
                transform.position = target.position;
            }
            if (flightTime > resultWaitTime)
            {
                ExplodeRocket();
            }
            return;
        }
        // A target that is gone (destroyed or hidden by a portal jump) or a flight that takes too
        // long ends the rocket where it is.
        if (target == null || !target.gameObject.activeInHierarchy || flightTime > lifeTime)
        {
            ExplodeRocket();
            return;
        }

        // The nose turns toward the target at turnSpeed degrees per second and the rocket always
        // moves along its nose, so it curves in rather than sliding sideways.
        float angle = Mathf.MoveTowardsAngle(transform.eulerAngles.z, AngleTo(target.position), turnSpeed * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0f, 0f, angle);
        float step = speed * Time.deltaTime;
        float distance = Vector2.Distance(transform.position, target.position);
        if (distance <= hitDistance + step)
        {
            transform.position = target.position;
            HitTarget();
            return;
        }
        transform.position = transform.position + transform.rotation * Vector3.right * step;
    }

    private float AngleTo(Vector3 point)
    {
        Vector2 direction = point - transform.position;
        return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// The side that owns the hit drone decides the damage (ControlScript.RocketHit). A rocket that
    /// reaches the online opponent waits for that player's StopPowerUp update, which explodes it by
    /// id and brings both healths.
    /// </summary>
    private void HitTarget()
    {
        if (!isFake)
        {
            ControlScript drone = target.GetComponentInParent<ControlScript>();
            if (drone != null && !drone.IsLocalAuthority)
            {
                isAwaitingResult = true;
                flightTime = 0f;
                return;
            }
            if (drone != null)
            {
                drone.RocketHit(rocketId);
            }
        }
        ExplodeRocket();
    }

    /// <summary>
    /// Ends the flight: the rocket leaves the active list and shows its explosion; the rocket object
    /// goes away once the explosion has played.
    /// </summary>
    public void ExplodeRocket()
    {
        if (hasExploded)
        {
            return;
        }
        hasExploded = true;
        isFlying = false;

        if (!isFake && LevelManagerScript.instance != null)
        {
            GameObject listed;
            if (LevelManagerScript.instance.activeRockets.TryGetValue(rocketId, out listed) && listed == gameObject)
            {
                LevelManagerScript.instance.activeRockets.Remove(rocketId);
            }
        }

        if (explosion != null)
        {
            explosion.transform.SetParent(null);
            explosion.transform.position = transform.position;
            explosion.SetActive(true);
            Destroy(explosion, 1.5f);
        }

        if (isFake)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Blows the rocket up before it reaches its target. Only a rocket flying at the local drone can
    /// be stopped by a tap; the other player then hears that it was neutralised.
    /// </summary>
    public void PrematureExplosion(bool byTap)
    {
        LevelManagerScript level = LevelManagerScript.instance;
        if (!isFake && level != null && level.myDrone != null)
        {
            bool aimedAtMe = target != null && target == level.myDrone.transform;
            if (byTap && !aimedAtMe)
            {
                return;
            }
            if (aimedAtMe && level.IsOnline && owner != PlayerType.Multiplayer)
            {
                level.SendDuelUpdate(new DuelUpdate()
                {
                    context = DuelUpdateContext.StopPowerUp,
                    powerUpType = (byte)PowerUpType.Rocket,
                    healthMe = (byte)Mathf.Max(0, level.opponentDrone.health),
                    healthOpponent = (byte)Mathf.Max(0, level.myDrone.health),
                    rocketId = rocketId,
                    checkFlag = byTap
                });
            }
        }
        ExplodeRocket();
    }
}
