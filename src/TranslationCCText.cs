/*
 * At start, swaps the label's text for its TextManager.translate entry and turns literal
 * backslash-n pairs into line breaks.
 */
using UnityEngine;

public class TranslationCCText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if( GetComponent<UILabel>()!=null && translateMe){
			if(GetComponent<UILabel>()!=null){
				string s=GetComponent<UILabel>().text;
				GetComponent<UILabel>().text=TextManager.translate[s].Replace("\\n","\n");
			}
		}
	}
	public bool translateMe=true;
}
