using UnityEngine;

//permet de mettre le UIROOT a l'echelle et pas en une position fixe pour le resize de camera
public class uiroot2 : MonoBehaviour {

	public int minWidth;
	public int minHeight;
	// Use this for initialization
	void Start () {
		foreach(UIRoot r in UIRoot.list){
			// The height that keeps minWidth visible at this screen ratio, never less than
			// minHeight. For example, 1920*640/1080 gives 1137.
			int height=Screen.height*minWidth/Screen.width;
			if(height<minHeight)height=minHeight;
			r.manualHeight=height;
			r.scalingStyle=UIRoot.Scaling.FixedSize;
		}
	}
	
}
