/*
 * Shrinks a UI camera's viewport once, on its first frame, to leave a strip at the top of the
 * screen. On Android the strip is 52 density-independent pixels (90 on tablets) as a fraction of
 * the screen height; on other platforms it is a fixed 10%.
 */
using UnityEngine;

public class AdsSize : MonoBehaviour {

	public UICamera clipCamera;

	// Update is called once per frame
	void Update () {
        float uicamerasize;
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" );
            AndroidJavaObject metrics = new AndroidJavaObject( "android.util.DisplayMetrics" );
            
            AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>( "currentActivity" );
            AndroidJavaObject wm = currentActivity.Call<AndroidJavaObject>( "getWindowManager" );
            AndroidJavaObject defaultDisplay = wm.Call<AndroidJavaObject>( "getDefaultDisplay" );
            defaultDisplay.Call( "getMetrics", metrics );
            
            float density = metrics.Get<float>( "density" );
            int height = metrics.Get<int>( "heightPixels" );
			if (Utils.isTablet) {
				// Example for a phone with density 2 and heightPixels 1280: 52*2/1280 = 0.08125 of
				// the height.
				uicamerasize = 90* density / height;
			} else {
				uicamerasize = 52* density / height;
			}
        }
        else
        {
            uicamerasize = 0.1f;
        }
		Rect rect = new Rect (0, 0, 1, 1-uicamerasize);
		clipCamera.GetComponent<Camera>().rect = rect;
		// The aspect matches a 480x800 layout squeezed into the remaining height, e.g.
		// 480/(800*0.91875) ≈ 0.653.
		clipCamera.GetComponent<Camera>().aspect = 480.0f/(800.0f * (1-uicamerasize));

        // Only this component is removed, so the calculation runs a single time.
        Destroy(this);
	}
}
