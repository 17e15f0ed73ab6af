/*
 * Moves collectable objects along with this object. Bodies tagged Collectable that collide with it
 * are kept in a dictionary until contact ends. Each frame, the object's movement since its last
 * recorded position is added to their positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttachScript : MonoBehaviour {

    private Vector3 lastPos;
    private Dictionary<Transform, Transform> onPlatform=new Dictionary<Transform, Transform>();
    void OnCollisionEnter2D (Collision2D other)
    {
        // Children of this transform are skipped because they already move with it.
        if(other.gameObject.tag=="Collectable" && other.transform.parent!=this.transform && ! onPlatform.ContainsKey(other.transform))
        {
            onPlatform.Add(other.transform,other.transform);
        }
    }

    void OnCollisionExit2D (Collision2D other)
    {
        onPlatform.Remove(other.transform);
    }

    void Start () {
        lastPos = transform.position;

    }
    void Update()
    {
        Vector3 newPos = transform.position;
        Vector3 delta = newPos - lastPos;

        // A frame with no x or y movement returns early, so lastPos keeps the last position that
        // actually changed.
        if (delta.x == 0 && delta.y ==0) return;
        lastPos = newPos;
        foreach(Transform t in onPlatform.Values)
        {
            Vector3 pos = t.position;
            pos += delta;
            t.position = pos;
        }
        
    }

}
