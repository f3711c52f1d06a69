using UnityEngine;

/// <summary>
/// Helper script that makes it possible to mix UI with 3D objects in a scene.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Size of the viewport when the clipping is fully retracted.
	/// </summary>

	public float fullSize = 1f;

	/// <summary>
	/// Camera that should be used to determine the rect with which to clip the viewport.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Top-left point on the screen that will be converted into a viewport rect.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Bottom-right point on the screen that will be converted into a viewport rect.
	/// </summary>

	public Transform bottomRight;

	Camera mCam;

	/// <summary>
	/// Set initial values.
	/// </summary>

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Every LateUpdate() calculate the viewport rectangle.
	/// </summary>

	void LateUpdate ()
	{
		// Both anchors are required; otherwise the camera keeps its last rect.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 a = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 b = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom-right anchor gives the rect's y. With a
			// 1000x500 screen, a=(100,400) and b=(600,100), the rect is x 0.1, y 0.2, w 0.5, h
			// 0.6.
			Rect rect = new Rect(a.x / Screen.width, b.y / Screen.height,
				(b.x - a.x) / Screen.width, (a.y - b.y) / Screen.height);

			// Shrinks the orthographic size with the rect height so the view keeps its scale;
			// fullSize 1 and height 0.6 give 0.6.
			float scale = fullSize * rect.height;

			// Only adjust the values if they changed
			{ if (rect != mCam.rect) mCam.rect = rect; }
			{ if (mCam.orthographicSize != scale) mCam.orthographicSize = scale; }
		}
	}
}
