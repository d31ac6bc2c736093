/*
 * Pins this object to parent on each physics step, offset by margins scaled by the parent's scale.
 */
using UnityEngine;

public class Follower : MonoBehaviour {
    public GameObject parent;
    public float marginX;
    public float marginY;
    
    void FixedUpdate () {
        if (parent == null)
            return;
        
        Vector3 pos = parent.transform.position;

        // A parent with scale.x -1 mirrors the offset: marginX 13 then places this object 13 units
        // to the left.
        pos.x += marginX * parent.transform.localScale.x;
        pos.y += marginY * parent.transform.localScale.y;

        gameObject.transform.position = pos;
    }
}
