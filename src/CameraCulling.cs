/*
 * Applies per-layer culling distances to this object's camera once at start, so layers 20 to 23
 * cull objects beyond their own distances.
 */
using UnityEngine;

public class CameraCulling : MonoBehaviour {

    public float closeDistance = 10.0f;
    public float middleDistance = 20.0f;
    public float farDistance = 30.0f;
    public float backgroundDistance = 40.0f;

	void Start () {
        UpdateCulling();
	}
	
    void UpdateCulling () {
        // Entries left at zero make the other layers use the camera's far clip plane.
        var distances = new float[32];

        distances[20] = closeDistance;
        distances[21] = middleDistance;
        distances[22] = farDistance;
        distances[23] = backgroundDistance;

        GetComponent<Camera>().layerCullDistances = distances;
    }
}
