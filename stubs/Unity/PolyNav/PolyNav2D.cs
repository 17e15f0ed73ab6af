// Stand-in for the PolyNav2D asset's navigation map (global class PolyNav2D): path finding for the AI drone.
// No obstacle polygons exist here (the level geometry lives in scene files that are not in the sources), so every
// path is the straight segment from start to end, answered at once (never an empty path: the AI would re-route
// without end). The AI avoids walls with its own border colliders.
using System;
using UnityEngine;

public class PolyNav2D : MonoBehaviour
{
    static PolyNav2D instance;

    /// <summary>The scene's navigation map (the first one found when none registered itself yet).</summary>
    public static PolyNav2D current
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<PolyNav2D>();
            return instance;
        }
    }

    void Awake() => instance = this;

    /// <summary>Calls back with the path from start to end: {start, end}.</summary>
    public void FindPath(Vector2 start, Vector2 end, Action<Vector2[]> callback) => callback(new[] { start, end });
}
