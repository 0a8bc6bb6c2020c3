/*
 * Start looks up Visibility and AIFollow on this object and the GhostFace component on the object
 * named GhostFace; Update does nothing.
 */
using UnityEngine;

public class GFDebugInfo : MonoBehaviour {
    
    
    private Visibility visibility;
    private AIFollow follow;
    private GhostFace ghostFace;
    
    void Start() {
        visibility = GetComponent<Visibility>();
        follow = GetComponent<AIFollow>();
        ghostFace = GameObject.Find("GhostFace").GetComponent<GhostFace>();
    }
	
	// Update is called once per frame
	void Update () {
	}
}
