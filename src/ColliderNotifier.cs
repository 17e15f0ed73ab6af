/*
 * Forwards trigger contacts from this collider to an AI_Navigation component. Enter and stay
 * report a border collision tagged with borderType, and exit reports that contact ended. Crates,
 * pickups, zones, navigation obstacles, power-ups and force fields are ignored in all three cases.
 */
using UnityEngine;

public class ColliderNotifier : MonoBehaviour {

    public AI_Navigation navScipt;
    public BorderCollision borderType;

    void OnTriggerStay2D(Collider2D coll)
    {
        //if crate, pickup or zone then return
        if (coll.CompareTag("Collectable") || coll.name.Contains("Point") || coll.CompareTag("CollectableZone") || coll.CompareTag("NavObstacle") || coll.CompareTag("RandomPowerUP") || coll.name.Contains("PowerUp") || coll.CompareTag("ForceField"))
            return;
        // If navScipt is unassigned, contacts are still filtered but nothing is reported.
        if (navScipt != null)
            navScipt.BorderCollision(borderType, coll);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        //if crate, pickup or zone then return
        if (coll.CompareTag("Collectable") || coll.name.Contains("Point") || coll.CompareTag("CollectableZone") || coll.CompareTag("NavObstacle") || coll.CompareTag("RandomPowerUP") || coll.name.Contains("PowerUp") || coll.CompareTag("ForceField"))
            return;
        if (navScipt != null)
            navScipt.BorderCollision(borderType, coll);
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        //if crate, pickup or zone then return
        if (coll.CompareTag("Collectable") || coll.name.Contains("Point") || coll.CompareTag("CollectableZone") || coll.CompareTag("NavObstacle") || coll.CompareTag("RandomPowerUP") || coll.name.Contains("PowerUp") || coll.CompareTag("ForceField"))
            return;
        // Exit passes no border type or collider, so the navigation script gets the same call
        // whichever border was left.
        if (navScipt != null)
            navScipt.ExitCollision();
    }
}
