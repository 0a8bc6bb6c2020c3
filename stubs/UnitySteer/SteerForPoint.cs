// Stand-in for UnitySteer: SteerForPoint, moving its object straight toward TargetPoint at its Vehicle's MaxSpeed.
using UnityEngine;
using UnitySteer;

/// <summary>
/// Moves its own object in Update, at a constant speed with no acceleration; in UnitySteer this is
/// a steering behaviour whose force the Vehicle applies.
/// </summary>
public class SteerForPoint : MonoBehaviour
{
    private Vector3 targetPoint;
    private bool hasTarget;
    private Vehicle vehicle;

    public Vector3 TargetPoint
    {
        get { return targetPoint; }
        set { targetPoint = value; hasTarget = true; }
    }

    public Vehicle Vehicle
    {
        get
        {
            if (vehicle == null)
            {
                vehicle = GetComponent<Vehicle>();
                if (vehicle == null)
                    vehicle = gameObject.AddComponent<Vehicle>();
            }
            return vehicle;
        }
    }

    void Update()
    {
        if (!hasTarget || Time.deltaTime <= 0)
            return;

        CharacterController controller = GetComponent<CharacterController>();
        Vector3 offset = targetPoint - transform.position;
        offset.y = 0;
        float distance = offset.magnitude;
        if (distance < 0.01f)
        {
            // arrived: stand still
            hasTarget = false;
            if (controller != null)
                controller.SimpleMove(Vector3.zero);
            return;
        }

        Vector3 direction = offset * (1f / distance);
        float step = Mathf.Min(Vehicle.MaxSpeed * Time.deltaTime, distance);
        transform.rotation = Quaternion.LookRotation(direction);
        if (controller != null)
            controller.SimpleMove(direction * (step / Time.deltaTime));
        else
            transform.position = transform.position + direction * step;
    }
}
