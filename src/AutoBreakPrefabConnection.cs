/*
 * Deletes itself as soon as Start runs, even in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AutoBreakPrefabConnection : MonoBehaviour {

	void Start () {
        DestroyImmediate(this);
	}

}
