using UnityEngine;

public class CameraRatio : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Forces a 0.6 width-to-height ratio, then removes this component because it only needs to
		// run once.
		GetComponent<Camera>().aspect=0.6f;
		Destroy(this);
	}
}
