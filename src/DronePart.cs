/*
 * Holds the data for one purchasable drone part: collider outlines, placement in game and in
 * menus, images, price and ownership flags. The installation checks compare partIndex with the
 * Body or Base slot of the selected drone or of an entry in DroneData.allDrones. Any other part
 * type logs a message and counts as not installed.
 */
using UnityEngine;

public class DronePart
{
    public Vector2[][] colliderPoints;
    public Vector2 InGameLocalCoordinates;
    public Vector2 InGameLocalScale;
    public Vector2 menuCoordinates;
    public DronePartType type;
    public string imagePath;
    public string smallImagePath;
    public bool isBought;
    public Price price;
    public int partIndex;
    public bool isUnlocked = true;
    public bool isDefaultPart;
    public Vector2 footboardColliderOffset;
    public Vector3 footboardColliderSize;

    public bool IsInstalledOnSelectedDrone
    {
        get
        {
            switch (type)
            {
                case DronePartType.Body:
                    return PlayerData.SelectedDrone.Body.partIndex == partIndex;
                case DronePartType.Base:
                    return PlayerData.SelectedDrone.Base.partIndex == partIndex;
                default:
                    Debug.Log("IsInstalled called on core part");

                    return false;
            }
        }
    }

    public bool IsInstalledOn(int droneIndex)
    {
        // Valid indexes run from 0 to Length - 1; e.g. with 4 drones, index 4 is rejected and
        // returns false.
        if (droneIndex < 0 || droneIndex >= DroneData.allDrones.Length)
        {
            Debug.Log("droneIndex ios wrong : " + droneIndex);
            return false;
        }

        switch (type)
        {
            case DronePartType.Body:
                return DroneData.allDrones[droneIndex].Body.partIndex == partIndex;
            case DronePartType.Base:
                return DroneData.allDrones[droneIndex].Base.partIndex == partIndex;
            default:
                Debug.Log("IsInstalledOn called on core part");

                return false;
        }
    }
}
