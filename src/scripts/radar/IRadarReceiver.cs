/*
 * Receives enter, stay and exit notices for a collider, with the sending Radar.
 */
using UnityEngine;

public interface IRadarReceiver
{
    void OnRadarEnter(Collider other, Radar sender);
    void OnRadarExit(Collider other, Radar sender);
    void OnRadarStay(Collider other, Radar sender);
}
