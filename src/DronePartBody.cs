/*
 * Body part that extends the shared part data with propeller or jet engine placement, flame size
 * and menu appearance; propellers are on by default.
 */
using UnityEngine;

public class DronePartBody : DronePart
{
    public bool isUsingPropellers = true;
    public Vector2[][] jetEnginesColliderPoints;
    public float jetFlameSize;
    public Vector2[] jetEgnineCoordinatesInGame;
    public Vector3[] jetEngineRotationInGame;
    public Vector2[] propellerCoordinatesInGame;
    public Vector3 propellerLocaScaleInGame;
    public Vector2 propellerCoordinatesMenu;
    public Color propellersColor;
    public string propellerImageMenu;
}
