/*
 * Each frame, in play and edit mode, copies another box collider's center and size into this
 * object's box collider. The values are moved through world space into this transform's local
 * space.
 */
using UnityEngine;

[ExecuteInEditMode]
public class collidLike : MonoBehaviour {
	
	BoxCollider thisCollider;
	public BoxCollider otherCollider;
	
	void Start () {
	}
	void Update () {
		if(thisCollider==null){
			thisCollider=gameObject.GetComponent<BoxCollider>();
		}
		//while the otherCollider is defined our boxCollider will try to imitate its propreties
		if(otherCollider==null) return;
		thisCollider.center=transform.InverseTransformPoint(otherCollider.gameObject.transform.TransformPoint(otherCollider.center));
		// The size is taken as a point relative to the other collider's origin, so that origin's
		// transformed position is subtracted and only the extent remains.
		thisCollider.size=transform.InverseTransformPoint(otherCollider.gameObject.transform.TransformPoint(otherCollider.size))
			-transform.InverseTransformPoint(otherCollider.gameObject.transform.position);
	}
}
