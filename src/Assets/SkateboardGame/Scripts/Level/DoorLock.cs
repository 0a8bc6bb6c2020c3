/*
 * Updates the scene's pathfinding graph over the parent object's collider bounds. SwitchOn passes
 * false flags to SetNodes and SwitchOff passes true, and each does so only when isOn actually
 * changes.
 */
using UnityEngine;

public class DoorLock : SwitchableObject
{
    private Collider doorCollider;

    private AstarPath navmesh;

    void Awake() {
        // The door's collider sits on the parent object, not on this one.
        doorCollider = transform.parent.GetComponent<Collider>();
        navmesh = (AstarPath) GameObject.FindObjectOfType(typeof(AstarPath));
    }

    void Update()
    {
    }

    public override void SwitchOn(GameObject switchOperator)
    {
        if (!isOn)
        {
            isOn = true;
            navmesh.SetNodes(false, doorCollider.bounds, false);
        }
    }

    public override void SwitchOff(GameObject switchOperator)
    {
        if (isOn)
        {
            isOn = false;
            navmesh.SetNodes(true, doorCollider.bounds, true);
        }
    }

    void Lock()
    {
        
    }
}
