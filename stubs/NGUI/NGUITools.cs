// Replacement for the NGUI 2.x UI kit: sounds (logged, the clips are silent), the camera that
// draws a layer, and the search of a component up the hierarchy.
using System;
using UnityEngine;

public static class NGUITools
{
	static float volume = 1;
	public static float soundVolume { get { return volume; } set { volume = value; } }

	public static void PlaySound(AudioClip clip)
	{
		if (clip != null && volume > 0.01f) Console.WriteLine("sound: " + clip.name);
	}

	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Camera c in Camera.allCameras)
			if ((c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}
