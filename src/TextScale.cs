/*
 * Scales a UILabel so that its far corner, seen through a camera, lands inside a given box
 * collider or, without one, within the camera rect's horizontal bounds minus relativeMargin.
 * resize is run at Start, then by Update during the first ten frames and whenever the text
 * changes. It picks the label corner or corners away from the pivot and bisects the scale for each
 * corner with find. Where two corners are tested, it keeps the smaller result.
 */
using UnityEngine;

/*
used to scale a text so that it fits in the collider that contains it, or in the camera view.

 */
[ExecuteInEditMode]
public class TextScale : MonoBehaviour {
	UILabel label;
	public Camera camera;
	public BoxCollider collider;
	public float relativeMargin;
	public float fstRedim=1;
	string extext;
	int n;
	
	public bool debug;
	
	void Start () {
		n=0;
		resize();
	}
	void Update () {
		
		if(camera==null){
			camera=NGUITools.FindCameraForLayer(gameObject.layer);
		}
		if(label==null){
			label=gameObject.GetComponent<UILabel>();
		}
		if(label==null)return;
		// The first ten Update calls always resize; later calls resize only when the text differs
		// from the last measured one.
		if(n++ <10 || label.text!=extext){
			resize();
		}
	}
	public void resize(){
		
		
		if(label==null){
			label=gameObject.GetComponent<UILabel>();
		}
		if(label==null)return;
		extext=label.text;
		if(camera==null){
			return;
		}
		
		// The collider is enabled for the whole search so the raycasts in find can hit it, and its
		// earlier state is restored at the end.
		bool colf=collider==null?true:collider.enabled;
		if(collider!=null)collider.enabled=true;
		
		// v is the label's local text size; a corner such as (v.x, v.y) for BottomLeft is the
		// point farthest from the pivot.
		Vector2 v=label.relativeSize;
		float scale=96;
		switch(label.pivot){
		case UIWidget.Pivot.Bottom:
			scale=Mathf.Min(find(0,96*fstRedim,new Vector3(v.x/2,v.y,1),7),find(0,96*fstRedim,new Vector3(-v.x/2,v.y,1),7));
			break;
		case UIWidget.Pivot.BottomLeft:
			scale=find(0,96*fstRedim,new Vector3(v.x,v.y,1),7);
			break;
		case UIWidget.Pivot.BottomRight:
			scale=find(0,96*fstRedim,new Vector3(-v.x,v.y,1),7);
			break;
		case UIWidget.Pivot.Center:
			scale=Mathf.Min(find(0,96*fstRedim,new Vector3(v.x/2,v.y/2,1),7),find(0,96*fstRedim,new Vector3(-v.x/2,-v.y/2,1),7));
			break;
		case UIWidget.Pivot.Left:
			scale=Mathf.Min(find(0,96*fstRedim,new Vector3(v.x,v.y/2,1),7),find(0,96*fstRedim,new Vector3(v.x,-v.y/2,1),7));
			break;
		case UIWidget.Pivot.Right:
			scale=Mathf.Min(find(0,96*fstRedim,new Vector3(-v.x,v.y/2,1),7),find(0,96*fstRedim,new Vector3(-v.x,-v.y/2,1),7));
			break;
		case UIWidget.Pivot.Top:
			scale=Mathf.Min(find(0,96*fstRedim,new Vector3(v.x/2,-v.y,1),7),find(0,96*fstRedim,new Vector3(-v.x/2,-v.y,1),7));
			break;
		case UIWidget.Pivot.TopLeft:
			scale=find(0,96*fstRedim,new Vector3(v.x,-v.y,1),7);
			break;
		case UIWidget.Pivot.TopRight:
			scale=find(0,96*fstRedim,new Vector3(-v.x,-v.y,1),7);
			break;
		}
		// With a collider, relativeMargin acts as a scale factor; without one, it is a viewport
		// margin used inside find.
		if(collider!=null)scale*=relativeMargin;
		// Only x and y get the found scale; z stays 1.
		transform.localScale=(scale)*Vector3.up+(scale)*Vector3.right+Vector3.forward;
		if(debug)Debug.Log("---------");
		if(collider!=null)collider.enabled=colf;
	}
	/// <summary>
	/// Bisects the scale between f1 and f2 over n levels: with n = 7 there are six trial scales,
	/// then the ceiling of the final midpoint is returned. For example, from 0 to 96 the first
	/// trial is 48; if it fits, the next is 72, and otherwise 24.
	/// </summary>
	float find(float f1,float f2,Vector3 v,int n){
		n--;
		if(n==0){
			f2=(f1+f2)/2;
			f2=Mathf.Ceil(f2);
			return f2;
		}
		
		float f=(f1+f2)/2;
		// The trial scale is applied to the transform so TransformPoint measures the corner at
		// that size; resize overwrites it afterwards.
		transform.localScale=Vector3.one*f;
		Vector3 v1=transform.TransformPoint(v);
		Vector2 v2=camera.WorldToViewportPoint(v1);
		bool okay=true;
		if(debug)Debug.Log("f1="+f1+"  \tf2="+f2+" (viewPort.x="+v2.x+" / "+(camera.rect.xMax-this.relativeMargin)+")");
		
		if(collider!=null){
			Ray r=camera.ViewportPointToRay(v2);
			RaycastHit hit;
			// The corner fits only if a camera ray through its viewport point hits the collider.
			if(!collider.Raycast(r,out hit,99999999f)){
				okay=false;
			}
		}else{
			if(v2.x<camera.rect.xMin+relativeMargin){ if(debug)Debug.Log("trop gauche");okay=false;}
			if(v2.x>camera.rect.xMax-relativeMargin){ if(debug)Debug.Log("trop droite");okay=false;}
		}
		// A failing trial keeps the lower half of the range and a fitting one keeps the upper
		// half.
		if(!okay){
			return find(f1,f,v,n);
		}
		return find(f,f2,v,n);
	}
}
