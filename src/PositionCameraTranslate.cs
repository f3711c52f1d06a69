/*
 * Each frame, moves this object onto the screen spot where reference's local point dec0 appears
 * through camera0, then adds dec1 locally.
 */
using UnityEngine;

public class PositionCameraTranslate : MonoBehaviour {
	
	public UICamera camera0;
	public GameObject reference;
	
	public Vector3 dec0;
	public Vector3 dec1;
	public UICamera thiscamera;
	void Start () {
	
	}
	
	void Update () {
		Vector3 pos = reference.transform.TransformPoint(dec0);
		
		pos=camera0.GetComponent<Camera>().WorldToScreenPoint(pos);
		// The screen point keeps camera0's depth as its z when it is converted back into world
		// space through thiscamera.
		pos=thiscamera.GetComponent<Camera>().ScreenToWorldPoint(pos);
		
		gameObject.transform.position=pos;
		gameObject.transform.localPosition+=dec1;
	}
}
