// Stand-in for UnitySteer: Vehicle, the component holding the speed its steering behaviours move at.
using UnityEngine;

namespace UnitySteer
{
    public class Vehicle : MonoBehaviour
    {
        public float MaxSpeed = 1f;
    }
}
