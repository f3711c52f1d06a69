/*
 * Under a Japanese system language, shows the texture other in the UITexture instead.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class switchimgjp : MonoBehaviour {
	public Texture2D other;
	void Start () {
		if(Application.systemLanguage==SystemLanguage.Japanese)
			GetComponent<UITexture>().mainTexture=other;
	}
}
