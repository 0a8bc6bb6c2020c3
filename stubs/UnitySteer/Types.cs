// Stand-in for UnitySteer: the types that the UnitySteer pieces copied into the game name (Obstacle, Tick, SteeringEvent<T>).
namespace UnitySteer
{
    public class Obstacle
    {
    }
}

namespace UnitySteer.Helpers
{
    public class Tick
    {
    }

    public class SteeringEvent<T>
    {
    }
}
