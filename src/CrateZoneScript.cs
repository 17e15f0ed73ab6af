/*
 * A trigger zone that takes crates off hooks and scores them. When a carried crate's bottom
 * collider enters, it removes the hinge to the hook, resets rope and hook state, snaps the crate
 * onto the zone as kinematic, and credits one crate and 15 points to the zone's owner. It then
 * reacts by the carrying drone's type (ends the tutorial level, sends a duel update or tells the
 * AI), renames the crate so it no longer matches, and can release it through DeliverCrate's
 * countdown. Other crate colliders reaching the zone are removed from the level and destroyed.
 * DeliverCrateForOpponent repeats the detach-and-snap step without scoring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrateZoneScript : MonoBehaviour
{
    /// <summary>
    /// Set true on every delivery and cleared 0.1 s into DeliverCrate; when useInSuddenDeath is
    /// false it stays true.
    /// </summary>
    public bool isZoneOccupied;
    public bool useInSuddenDeath = true;
    
	private void OnTriggerEnter2D(Collider2D coll)
	{
        // These names are given to a crate's bottom when a hook grabs it (HookScript), and are
        // replaced after delivery so the same crate cannot score twice.
        if (coll.name == "crateBottom_my" || coll.name == "crateBottom_ai")
		{
			HingeJoint2D hinge = coll.transform.parent.GetComponent<HingeJoint2D>();

            // Without a hinge the crate is not hanging from any hook, so nothing is delivered.
            if (hinge == null)
            {
                Debug.Log("Join is null bitch");

                return;
            }

			// connectedBody is the hook body the crate was hinged to in AttachCrate, so searching
			// upward from it finds the carrying drone's rope and hook.
			RopeScript ropeScript = hinge.connectedBody.transform.GetComponentInParent<RopeScript>();

			if (ropeScript != null)
			{
				ropeScript.isCrateAttached = false;
				ropeScript.HideHook();
				ropeScript.SetColliders(0);
			}

			HookScript hookScript = hinge.connectedBody.transform.GetComponentInParent<HookScript>();

            if(hookScript != null)
			{
				hookScript.isCrateHookedUp = false;
                hookScript.attachedCrate = null;
                hookScript.attachedCrateRigidBody = null;
                hookScript.attachedCrateId = 255;
                hookScript.SetCrateVisibility(true, coll.transform.parent.GetComponent<Rigidbody2D>());
			}

			// Removing the hinge frees the crate from the rope; making it kinematic afterwards
			// holds it at the zone's pose.
			Destroy(hinge);
			coll.transform.parent.transform.position = this.gameObject.transform.position;
			coll.transform.parent.transform.rotation = this.gameObject.transform.rotation;
            coll.transform.parent.GetComponent<Rigidbody2D>().isKinematic = true;
			isZoneOccupied = true;

            // Only colliders on the crate root are checked; trigger colliders on its children,
            // such as the bottom, are left in place.
            Collider2D[] cols = coll.transform.parent.GetComponents<Collider2D>();

            foreach (Collider2D col in cols)
            {
                if (col.isTrigger)
                {
                    Destroy(col);
                }
            }

            // The zone id comes from this object's name and is matched against each drone's zoneID
            // to decide whose zone this is.
            byte zoneId = (byte) LevelManagerScript.GetItemNameId(this.transform.name);

            AudioManager.PlaySound(Sounds.DetachCrate);
            
			// In tutorial state 0 the drone that carried the crate is credited; otherwise the
			// zone's owner is, so a crate dropped into the other drone's zone scores for that
			// drone.
			ControlScript control = PlayerData.TutorialState == 0 ? hookScript.controlScript : 
                zoneId == LevelManagerScript.instance.myDrone.zoneID ? LevelManagerScript.instance.myDrone : LevelManagerScript.instance.opponentDrone;

            control.deliveredCrates++;
            control.sessionPoints += 15;

            if (control.playerType == PlayerType.Multiplayer || control.playerType == PlayerType.SinglePlayer)
            {
                // Saved player points grow only for the local drone's own zone, and only while
                // tutorial state is below 4 or the match is not a friendly battle; e.g. state 5 in
                // a friendly battle adds nothing.
                if (PlayerData.TutorialState < 4 || !CommunicationScript.instance.isFriendlyBattle)
                {
                    if (zoneId == LevelManagerScript.instance.myDrone.zoneID)
                    {
                        PlayerData.IncrementPoints(15);
                    }
                }
            }

            if (control.isUsingFlyingPoints)
            {
                // With flying points, icons travel from the zone to the counters and the callbacks
                // refresh the texts on arrival; otherwise the texts update at once.
                TutorialCollectables.instance.MoveCollectableCrate(this.transform.position, control.txtDeliveredCrates.GetComponent<RectTransform>(), control.RefreshDeliveredCrates);
                TutorialCollectables.instance.MoveCollectableBattery(this.transform.position, control.txtPoints.GetComponent<RectTransform>(), control.UpdateSessionPointsText);
            }
            else
            {
                control.UpdateDeliveredCrates(control.deliveredCrates);
                control.UpdateSessionPointsText();
            }

			// From here control is always the carrying drone, whoever was credited, and its
			// carrying flags and forces are reset.
			control = hookScript.controlScript;
            control.hasCrateAttached = false;
            control.ApplyControlForces(false);
			control.hookScript.attachedCrateId = 255;

            // The crate id comes from the crate root's name and is used for the duel message and
            // for removal from levelCrates.
            byte crateId = (byte) LevelManagerScript.GetItemNameId(coll.transform.parent.name);

			switch (control.playerType)
			{
				case PlayerType.SinglePlayer:
                    
                    // Only tutorial state 0 ends the level on delivery, leaving the drone hovering
                    // without game rules.
                    if (PlayerData.TutorialState == 0)
                    {
                        control.areGameRulesApplied = false;
                        control.StopControl();
                        control.StartHoverDrone();

                        TutorialScript.instance.EndOfLevel();
                    }

					break;
				case PlayerType.Multiplayer:

                    // Sent only when the opponent is a remote player, not the AI. deliveredCrates
                    // and sessionPoints are filled from opponentDrone and the opponent* fields
                    // from myDrone, so the two sides are swapped relative to this client.
                    if (LevelManagerScript.instance.opponentDrone.playerType != PlayerType.AI)
                    {
                        CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate, new DuelUpdate()
                        {
                            context = DuelUpdateContext.CrateDelivered,
                            crateId = crateId,
                            crateZoneId = zoneId,
                            deliveredCrates = LevelManagerScript.instance.opponentDrone.deliveredCrates,
                            sessionPoints = LevelManagerScript.instance.opponentDrone.sessionPoints,
                            opponentDeliveredCrates = LevelManagerScript.instance.myDrone.deliveredCrates,
                            opponentSessionPoints = LevelManagerScript.instance.myDrone.sessionPoints
                        });
                    }

					LevelManagerScript.instance.CheckDuelEnd();

                    // In tutorial state 1, the first delivery against the named trainer hides the
                    // second arrow and shows a prompt; otherwise tutorial sub-stage 1 spawns a
                    // power-up.
                    if (PlayerData.TutorialState == 1)
                    {
                        if (PlayerData.OpponentName == "Trainer Carl" && LevelManagerScript.instance.myDrone.deliveredCrates == 1)
                        {
                            Mixpanel.SendEvent("Player delivered crate Carl");

                            if (TutorialScript.instance.carlTutorialArrow_two != null)
                            {
								TutorialScript.instance.carlTutorialArrow_two.SetActive(false);
                            }

                            if (LevelManagerScript.instance != null)
                            {
                                LevelManagerScript.instance.ShowMessage("Deliver more crates!");
                            }
                        }
                        else if(TutorialScript.instance.tutorialSubStage == 1)
                        {
                            Mixpanel.SendEvent("Player delivered crate Joe");

                            LevelManagerScript.instance.GeneratePowerUp(TutorialScript.instance.powerUpSpawnPosition, TutorialScript.instance.powerUpId);
                        }
                    }

					break;
				case PlayerType.AI:
                    // The AI receives this zone's id, parsed from the name the same way as zoneId.
                    control.aiNav.CrateDelivered(LevelManagerScript.GetItemNameId(this.name));
					break;
			}

			// Renaming the bottom and first child means later triggers from this crate no longer
			// match the delivery branch.
			coll.name = "crateBottom_delivered";
			coll.transform.parent.GetChild(0).name = "crate_delivered";

            if (useInSuddenDeath)
            {
                // Without this, the crate stays kinematic on the zone and isZoneOccupied stays
                // true.
                StartCoroutine(DeliverCrate(coll.transform.parent, crateId));
            }
        }
		else if (coll.name.Contains("crate_") && !coll.CompareTag("CollectableHook"))
		{
			// A crate collider that reaches the zone without being delivered is dropped from
			// levelCrates and destroyed; the hookable collider is excluded by its tag.
			byte id = (byte)LevelManagerScript.GetItemNameId(coll.name);

            if (LevelManagerScript.instance.levelCrates.ContainsKey(id))
            {
                LevelManagerScript.instance.levelCrates.Remove(id);
            }

            Destroy(coll.transform.gameObject);
        }
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.name == "crateBottom_my" || coll.name == "crateBottom_ai")
        {
            // While a carried bottom stays inside, its hinge is removed again on every physics
            // step; once renamed at delivery it no longer matches.
            HingeJoint2D hinge = coll.transform.parent.GetComponent<HingeJoint2D>();
           
            Destroy(hinge);
        }
    }

    /// <summary>
    /// Takes the crate's bottom transform, whose parent is the crate body, and performs the same
    /// detach and snap as a delivery but with no scoring, sound, message or release countdown, so
    /// the zone stays occupied.
    /// </summary>
    public void DeliverCrateForOpponent(Transform crate)
    {
        HingeJoint2D hinge = crate.parent.GetComponent<HingeJoint2D>();

        if (hinge == null)
        {
            Debug.Log("No Join");

            return;
        }

        RopeScript ropeScript = hinge.connectedBody.transform.GetComponentInParent<RopeScript>();

        if (ropeScript != null)
        {
            ropeScript.isCrateAttached = false;
            ropeScript.HideHook();
            ropeScript.SetColliders(0);
        }
        else
        {
            Debug.Log("No rs");
        }

        HookScript hookScript = hinge.connectedBody.transform.GetComponentInParent<HookScript>();

        if (hookScript != null)
        {
            Debug.Log("DeliverCrateForOpponent attached crate null");

            hookScript.isCrateHookedUp = false;
            hookScript.attachedCrateId = 255;
            hookScript.attachedCrate = null;
            hookScript.attachedCrateRigidBody = null;
            hookScript.SetCrateVisibility(true, crate.parent.GetComponent<Rigidbody2D>());
        }
        else
        {
            Debug.Log("No hs");
        }

        Destroy(hinge);
        crate.parent.transform.position = this.gameObject.transform.position;
        crate.parent.transform.rotation = this.gameObject.transform.rotation;
        crate.parent.GetComponent<Rigidbody2D>().isKinematic = true;
        isZoneOccupied = true;

        Collider2D[] cols = crate.parent.GetComponents<Collider2D>();

        foreach (Collider2D col in cols)
        {
            if (col.isTrigger)
            {
                Destroy(col);
            }
        }

		ControlScript control = hookScript.controlScript;
        control.hasCrateAttached = false;
        control.ApplyControlForces(false);
        control.hookScript.attachedCrateId = 255;

        // Renamed the same way as in a normal delivery so this crate is not delivered again.
        crate.name = "crateBottom_delivered";
        crate.transform.parent.GetChild(0).name = "crate_delivered";
		
	}

    /// <summary>
    /// Removes the crate from levelCrates at once, frees the zone after 0.1 s, then drops the crate
    /// with mass 4 and gravity 2.8 and shows all its renderers. If a TextMesh is found, it counts
    /// down crateSuddenDeathTimer seconds and destroys the crate; e.g. a timer of 3 shows 3, 2, 1
    /// for one second each. Without a TextMesh the crate is left falling and is never destroyed
    /// here.
    /// </summary>
    public IEnumerator DeliverCrate(Transform crate, int id)
    {
        if (LevelManagerScript.instance.levelCrates.ContainsKey(id))
        {
            LevelManagerScript.instance.levelCrates.Remove(id);
        }

        yield return new WaitForSeconds(0.1f);

        isZoneOccupied = false;

        if (crate != null)
        {
            crate.GetComponentInChildren<SpriteRenderer>(true).enabled = true;
            Rigidbody2D crateRigidBody = crate.GetComponent<Rigidbody2D>();
            crateRigidBody.isKinematic = false;
            crateRigidBody.mass = 4f;
            crateRigidBody.gravityScale = 2.8f;

            Renderer[] renders = crate.GetComponentsInChildren<Renderer>();

            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].enabled = true;
            }

			TextMesh txtCrate = crate.GetComponentInChildren<TextMesh>(true);

            if (txtCrate != null)
            {
                // After the first tutorial stage the countdown text moves to the Default layer at
                // order 5.
                if (PlayerData.TutorialState > 0)
                {
                    Renderer render = txtCrate.GetComponent<Renderer>();

                    if (render != null)
                    {
                        render.sortingLayerName = "Default";
                        render.sortingOrder = 5;
                    }
                }

                int time = PlayerData.crateSuddenDeathTimer;

                for (int i = time; i > 0; i--)
                {
                    // The countdown stops early once the level timer reaches zero or the local
                    // drone's game rules are off, and the crate is destroyed at once.
                    if (LevelManagerScript.instance != null && (LevelManagerScript.instance.timer <= 0 || !LevelManagerScript.instance.myDrone.areGameRulesApplied))
                    {
                        break;
                    }

                    if (txtCrate != null)
                    {
                        txtCrate.text = i.ToString();
                    }

                    yield return new WaitForSeconds(1f);
                }

                // Unity's null check covers a crate destroyed by something else during the
                // countdown.
                if (crate != null)
                {
                    Destroy(crate.gameObject);
                }
            }
        }
    }
}
