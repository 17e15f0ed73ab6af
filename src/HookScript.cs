/*
 * Each physics step, FixedUpdate first pushes a carried crate down when it rises above the drone,
 * then eases the online opponent's crate toward the last received pose. Touching a crate's hook
 * collider calls AttachCrate, which either starts a magnet pull (MoveCrate, which calls
 * AttachCrate again on arrival) or hinges the crate to attachedRigidbody. Hinging also changes the
 * crate's physics, disables its pickup colliders and informs the rope and ControlScript. The
 * trigger handler then names the crate bottom for CrateZoneScript, schedules a respawn and informs
 * the remote player or the AI. DetachCrate and CrateZoneScript undo the link, and 255 in
 * attachedCrateId means no crate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hook at the end of a drone's rope: grabs crates, optionally pulls them in by magnet, and for
/// the online opponent's drone follows crate positions received from outside.
/// </summary>
public class HookScript : MonoBehaviour
{
    public bool isCrateHookedUp;
    /// <summary>
    /// Crate ids are stored as bytes, and 255 is the no-crate value restored on every detach.
    /// </summary>
    public byte attachedCrateId = 255;
    public GameObject attachedCrate;
    public RopeScript rs;
    public ControlScript controlScript;
	/// <summary>
	/// Body that crates are hinged to; magnet distance is also measured from it.
	/// </summary>
	public Rigidbody2D attachedRigidbody;
    /// <summary>
    /// SmoothDamp velocity state for the magnet pull's rotation.
    /// </summary>
    private Vector2 refDampSpeed;
    private float refDampSpeedRotation;
    [HideInInspector]
    public bool isMoving;
    public bool isUsingMagnet;
    [HideInInspector]
    public Rigidbody2D attachedCrateRigidBody;
    /// <summary>
    /// Last crate pose received for the online opponent, eased toward in UpdateCrateTargetPosition.
    /// </summary>
    private Vector2 crateTargetPosition;
    private float crateTargetRotation;
    private float refCrateRotationSpeed;
    private Vector2 refCrateTargetPositionSpeed = Vector2.zero;
    private float dampTime = 0.18f;
    private float crateTargetPositionDampTime = 0.3f;
    private float crateTargetRotationDampTime = 0.3f;

    private void FixedUpdate()
    {
        // The clamp runs before the opponent's smoothing on every physics step.
        UpdateCrateClamp();
        UpdateCrateTargetPosition();
    }

    void OnTriggerEnter2D(Collider2D coll)
	{
        // Hooks of the online opponent never grab crates themselves; their crate state is set through
        // SetCratePosition.
        if(controlScript.playerType == PlayerType.Opponent)
        {
            return;
        }

		// A hook that carries a crate takes no other (AttachCrate refuses it, and its id and respawn must not
		// be taken from the crate passed over).
		if (isMoving || isCrateHookedUp)
		{
			return;
		}

		if (coll.CompareTag("CollectableHook") && coll is CircleCollider2D)
		{
			Rigidbody2D crate = coll.transform.parent.GetComponent<Rigidbody2D>();

            // A crate being pulled by a magnet has gravity 0, so another hook touching it is
            // ignored.
            if (crate.gravityScale < 0.2f)
            {
                return;
            }

			AttachCrate(crate);

            // Set even when AttachCrate only started a magnet pull, so the id is known before the
            // hinge exists.
            attachedCrateId = (byte) LevelManagerScript.GetItemNameId(coll.transform.parent.name);

            // Child 1 is the crate bottom that CrateZoneScript matches. Only the Multiplayer drone
            // gets "_my"; every other type, single player included, gets "_ai".
            coll.transform.parent.GetChild(1).name = controlScript.playerType == PlayerType.Multiplayer ? "crateBottom_my" : "crateBottom_ai";

            // Single player schedules no respawn and sends no message.
            if (controlScript.playerType == PlayerType.SinglePlayer) return;

            // Read once so the local respawn schedule and the sent message carry the same time.
            byte crateSpawnTime = LevelManagerScript.CrateSpawnTime;

            LevelManagerScript.instance.AddCrateSpawn(this.attachedCrateId, crateSpawnTime);

            if (controlScript.playerType == PlayerType.Multiplayer)
			{
                if (LevelManagerScript.instance.opponentDrone.playerType != PlayerType.AI)
                {
                    CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
				    {
					    context = DuelUpdateContext.CrateAttached,
					    crateId = attachedCrateId,
                        crateRespawnTime = crateSpawnTime
				    });
                }
			}
			else if (controlScript.playerType == PlayerType.AI)
			{
                controlScript.aiNav.CrateHooked(attachedCrateId);
			}
		}
	}

	public void AttachCrate(Rigidbody2D crate)
	{
		//checking if the crate is kinematic, the crate can be kinematic when a player is just about to deliver
		//if the crate is already hooked - return
		if (crate.isKinematic || isCrateHookedUp)
		{
			return;
		}

		if (controlScript.playerType == PlayerType.Opponent || controlScript.playerType == PlayerType.AI)
		{
            // For opponent and AI hooks, camouflage hides the crate's sprite while it is carried.
            if (PowerUpsManager.instance.opponentIsUsingCamouflage)
            {
                SetCrateVisibility(false, crate);
            }
        }

        // A magnet pulls crates 0.5 or more from the hook body; e.g. a crate 0.3 away is hinged at
        // once. The early return delays the hinge until MoveCrate finishes.
        if (isUsingMagnet && Vector2.Distance(attachedRigidbody.position, crate.position) >= 0.5f)
        {
			crate.gravityScale = 0f;

			isMoving = true;
            StartCoroutine(MoveCrate(crate));

            return;
		}

        attachedCrateRigidBody = crate;

        // With auto-configure off, the hinge joins a point 0.35 above the crate's center to the
        // hook body's origin.
        HingeJoint2D hinge = crate.gameObject.AddComponent<HingeJoint2D>();
		hinge.autoConfigureConnectedAnchor = false;
        hinge.anchor = new Vector2(0f, 0.35f);
		hinge.connectedAnchor = Vector2.zero;
		hinge.connectedBody = attachedRigidbody;

        if(rs == null)
        {
            rs = this.gameObject.GetComponentInParent<RopeScript>();
        }

        if(rs != null)
        {
            rs.isCrateAttached = true;
            rs.SetColliders(1);
		}
        attachedCrate = crate.gameObject;
		isCrateHookedUp = true;

        // Carried crates are heavier and more damped; DeliverCrate later resets mass to 4 and
        // gravity to 2.8.
        crate.mass = 5f;
		crate.drag = 2.5f;
		crate.angularDrag = 2.5f;
        crate.gravityScale = 0.8f;

		// Disabling the hookable circle and the crate's box collider stops it being picked up
		// again while carried.
		crate.transform.GetChild(0).GetComponent<CircleCollider2D>().enabled = false;
		crate.GetComponent<BoxCollider2D>().enabled = false;
		attachedCrateId = (byte) LevelManagerScript.GetItemNameId(crate.name);
        controlScript.hasCrateAttached = true;
        controlScript.ApplyControlForces(true);
        AudioManager.PlaySound(Sounds.AttachCrate, 0.4f);

		if (PlayerData.TutorialState == 1 && PlayerData.OpponentName == "Trainer Carl" && LevelManagerScript.instance.myDrone.deliveredCrates == 0)
		{
            if(TutorialScript.instance.carlTutorialArrow_one != null)
            {
				TutorialScript.instance.carlTutorialArrow_one.SetActive(false);
            }

			if (TutorialScript.instance.carlTutorialArrow_two != null)
			{
				TutorialScript.instance.carlTutorialArrow_two.SetActive(true);
			}
		}

        if(controlScript != null && controlScript.playerType == PlayerType.Opponent)
        {
            // Starting the targets from the current pose keeps the smoothing from pulling the
            // crate toward an old or zero pose before the first update arrives.
            crateTargetRotation = attachedCrateRigidBody.rotation;
            crateTargetPosition = attachedCrateRigidBody.position;
        }
	}

    /// <summary>
    /// Does nothing when no crate is hooked. It leaves attachedCrate, attachedCrateRigidBody and
    /// the ControlScript flags as they are, and hideHook false keeps the hook visible.
    /// </summary>
    public void DetachCrate(bool hideHook = true)
    {
        if (attachedCrate == null || !isCrateHookedUp)
        {
            return;
        }

		HingeJoint2D hinge = attachedCrate.GetComponent<HingeJoint2D>();
        
        if(rs == null)
        {
            rs = this.gameObject.GetComponentInParent<RopeScript>();
        }

        if(rs != null)
        {
			rs.isCrateAttached = false;
            
			if (hideHook)
            {
                rs.HideHook();
            }

            rs.SetColliders(0);
		}

        isCrateHookedUp = false;
        attachedCrateId = 255;
        
        Destroy(hinge);
    }

    private IEnumerator MoveCrate(Rigidbody2D crate)
    {
        // The crate is pulled toward the hook's first child rather than attachedRigidbody.
        Transform target = transform.GetChild(0);
        float timeStart = Time.timeSinceLevelLoad;

        // The crate moves at 4.2 units per second for at most 1 s, or until it is within 0.15;
        // e.g. a crate 2 units away arrives in about 0.48 s, while one 5 units away is snapped the
        // rest of the way.
        while(Vector2.Distance(crate.position, target.position) > 0.15f && Time.timeSinceLevelLoad - timeStart < 1)
        {
            crate.position = Vector2.MoveTowards(crate.position, target.position, 4.2f * Time.deltaTime);
            crate.rotation = Mathf.SmoothDampAngle(crate.rotation, target.eulerAngles.z, ref refDampSpeedRotation, dampTime);
            yield return new WaitForEndOfFrame();
        }
        
        // isMoving is cleared before attaching so triggers resume. If the target point lies 0.5 or
        // more from attachedRigidbody, AttachCrate starts another pull.
        isMoving = false;
        crate.position = target.position;
        AttachCrate(crate);
    }

    public void SetCrateVisibility(bool state, Rigidbody2D crate)
	{
		// Only the first SpriteRenderer found under the crate is toggled.
		crate.GetComponentInChildren<SpriteRenderer>().enabled = state;
	}

    public void SetCratePosition(Vector2 cratePosition, float crateRotation, byte crateId)
    {
        // Poses for any crate other than the attached one are ignored; with nothing attached the
        // id is 255, so all of them are ignored.
        if(attachedCrateId != crateId)
        {
            Debug.Log("Differen crate!");

            return;
        }

        crateTargetRotation = crateRotation;
        crateTargetPosition = cratePosition;
    }

    /// <summary>
    /// Smoothly moves the attached crate toward the received pose, only for the online opponent.
    /// </summary>
    private void UpdateCrateTargetPosition()
    {
        if (controlScript == null || controlScript.playerType != PlayerType.Opponent || attachedCrateRigidBody == null || attachedCrate == null)
        {
            return;
        }

        // Rotation and position approach the received pose with a 0.3 s smoothing time, moved
        // through the rigidbody on each physics step.
        attachedCrateRigidBody.MoveRotation(Mathf.SmoothDamp(attachedCrateRigidBody.rotation, crateTargetRotation, ref refCrateRotationSpeed, crateTargetRotationDampTime));
        attachedCrateRigidBody.MovePosition(Vector2.SmoothDamp(attachedCrateRigidBody.position, crateTargetPosition, ref refCrateTargetPositionSpeed, crateTargetPositionDampTime));
    }

    /// <summary>
    /// Pushes the crate down if it rises above the drone
    /// </summary>
    private void UpdateCrateClamp()
	{
		if (attachedCrateRigidBody == null || controlScript == null)
		{
			return;
		}

        // While the crate's y is at or above the drone's, it moves 0.25 units down on every
        // physics step.
        if (attachedCrateRigidBody.transform.position.y >= controlScript.transform.position.y)
        {
			attachedCrateRigidBody.MovePosition(attachedCrateRigidBody.position - (Vector2.up) * 0.25f);
		}
	}
}
