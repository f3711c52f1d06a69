using UnityEngine;

/**
 * this script use the pivot to apply a collider on a text
 */
[ExecuteInEditMode]
public class textCollide : MonoBehaviour {
	BoxCollider b;
	UILabel lbl;
	// Use this for initialization
	void Start () {
		b=GetComponent<BoxCollider>();
		lbl=GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update () {
		// Sizes the collider to the label and moves its centre so it covers the text from the
		// pivot outward: 0 on centred axes, otherwise negated away from the left or bottom edge.
		b.size=lbl.relativeSize;
		b.center=b.size/2;
		
		if(lbl.pivot==UIWidget.Pivot.Center || lbl.pivot==UIWidget.Pivot.Top || lbl.pivot==UIWidget.Pivot.Bottom)
			b.center=new Vector2(0,b.center.y);
		if(lbl.pivot==UIWidget.Pivot.Center || lbl.pivot==UIWidget.Pivot.Left || lbl.pivot==UIWidget.Pivot.Right)
						b.center=new Vector2(b.center.x,0);
		
		if(lbl.pivot!=UIWidget.Pivot.Left && lbl.pivot!=UIWidget.Pivot.TopLeft && lbl.pivot!=UIWidget.Pivot.BottomLeft)
						b.center=new Vector2(-b.center.x,b.center.y);
		if(lbl.pivot!=UIWidget.Pivot.Bottom && lbl.pivot!=UIWidget.Pivot.BottomLeft && lbl.pivot!=UIWidget.Pivot.BottomRight)
						b.center=new Vector2(b.center.x,-b.center.y);
	}
}
