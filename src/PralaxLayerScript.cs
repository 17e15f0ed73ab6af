using UnityEngine;

/// <summary>
/// One parallax background layer: CameraScript moves layerToMove sideways by speedRatio times the
/// camera's own horizontal movement each frame.
/// </summary>
public class PralaxLayerScript : MonoBehaviour
{
    public Transform layerToMove;
    public float speedRatio;
}
