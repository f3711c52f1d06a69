using UnityEngine;

/*
this script disable boxCollider in gameObject if it's not already disabled
*/
public class autodisableCollider : MonoBehaviour {
	
	BoxCollider b;
	// Use this for initialization
		void Start () {
		// Fetched once in Start, so Update fails if the object has no BoxCollider.
		b=GetComponent<BoxCollider>();
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns the collider off again every frame, so anything that re-enables it has effect for
		// at most one frame.
		if(b.enabled)b.enabled=false;
	}
}
