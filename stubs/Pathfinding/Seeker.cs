// Stand-in for the A* Pathfinding Project: Seeker, asking AstarPath for paths and handing them to its object.
using UnityEngine;

public class Seeker : MonoBehaviour
{
    private Vector3 target;
    private bool pending;
    private Vector3[] path;

    // The path is searched at once, on the grid as it is now, and delivered on the next Update.
    public void StartPath(Vector3 start, Vector3 end)
    {
        target = end;
        AstarPath astar = AstarPath.Active;
        path = astar == null ? null : astar.FindPath(start, end);
        pending = true;
    }

    public Vector3 GetTarget()
    {
        return target;
    }

    void Update()
    {
        if (!pending)
            return;
        pending = false;
        Vector3[] result = path;
        path = null;
        if (result == null)
            SendMessage("PathError");
        else
            SendMessage("PathComplete", result);
    }
}
