/*
 * Applies an explosion when the object is enabled. Each collider with a rigidbody inside
 * bombRadius, apart from excluded names and the Rope layer, gets an impulse. Unless the blast is
 * fake, moved crates are also recorded for the multiplayer leader. Drones hit on helicopter or
 * propeller colliders then lose health, report the hit over the network and explode at zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BombScript : MonoBehaviour {
	public bool makeDamage;
	public bool isFake;
	public float bombRadius = 2f;
	public float bombForce = 500f;


	void OnEnable() {


		GetComponent<AudioSource>().volume = PlayerData.SoundsVolume;
	
		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, bombRadius);
		// A drone takes one damage a blast, however many of its colliders the radius covers.
		List<ControlScript> damagedDrones = new List<ControlScript>();
		foreach(Collider2D col in cols) {
			if(col.attachedRigidbody != null)
			{
			if (col.name.Contains("Rocket") || col.name.Contains("Bullet") || col.transform.gameObject.layer == LayerMask.NameToLayer("Rope") || col.name == "SpringPlatform" || col.name == "crateBottom_delivered" || col.name == "crate_delivered")
				continue;
            // Bodies whose root is tagged Player keep their kinematic setting, and anything else
            // is made dynamic so the impulse can move it.
            if(!col.transform.root.CompareTag("Player"))
				col.attachedRigidbody.isKinematic = false;

				// The push point is jittered around the collider: x from 0.5 left to 1.0 right, y
				// from 1.0 below to 0.5 above.
				Vector3 explosionPos = new Vector3(UnityEngine.Random.Range(col.transform.position.x - 0.5f, col.transform.position.x + 1.0f), UnityEngine.Random.Range(col.transform.position.y - 1.0f, col.transform.position.y + 0.5f), 0);

				// The direction is not normalised, so farther bodies get a larger push: a point 2
				// units away with bombForce 500 gives an impulse of 1000.
				col.attachedRigidbody.AddForceAtPosition((explosionPos - transform.position) * bombForce, transform.position, ForceMode2D.Impulse);

				if(isFake)
				{
					continue;
				}
				if(!LevelManagerScript.instance.myDrone.isAgainstAI && CommunicationScript.instance.isLeader)
				{
					if (col.name.Contains("crate") && col.CompareTag("Collectable"))
					{
						byte bombItemId = (byte)LevelManagerScript.GetItemNameId(col.name);
						// Each crate id is added only once, so the list holds no duplicates.
						if (!LevelManagerScript.instance.movingCrates.Contains(bombItemId))
							LevelManagerScript.instance.movingCrates.Add(bombItemId);
					}
				}

            if (makeDamage)
            {
                
				if (col.name.Contains("helicopter") || col.name.Contains("propeller")) {
                    var drone = col.GetComponentInParent<ControlScript>();
                    if (drone == null) {
                        Debug.Log("drone == null");
                        continue;
                    }
                    if (damagedDrones.Contains(drone))
                        continue;
                    // The drone is marked before the AI check, so an AI drone is also handled only
                    // once but takes no damage.
                    damagedDrones.Add(drone);
					if (drone.playerType == PlayerType.AI)
							continue;
                    drone.DealOneDamage();
                    if (drone.playerType == PlayerType.Multiplayer && !drone.isAgainstAI) {
                        // The fixed 255 coordinates and the drone's remaining health, cast to a
                        // byte, are sent to the other player.
                        CommunicationScript.instance.SendMessage(NetworkCommand.DuelUpdate,
                            new DuelUpdate { context = DuelUpdateContext.Hit, damageCoordinate_x = 255, damageCoordinate_y = 255, healthOpponent = (byte)drone.health },
                        false);
                    } else if (drone.playerType == PlayerType.AI) {
                        drone.aiNav.ManageAIDamage();
                        PowerUpsManager.instance.FlashOpponentCamouflageIfActive();
                    }
                    // Health is clamped to zero and game rules are switched off before the drone
                    // explodes.
                    if (drone.health <= 0) {
                        drone.health = 0;
                        drone.areGameRulesApplied = false;
                        drone.Explode();
                    }
                }
			}	
			} 
		}
	}
}
