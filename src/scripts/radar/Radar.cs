using UnityEngine;

// Sender named by IRadarReceiver's callbacks.
public class Radar : MonoBehaviour
{
}
