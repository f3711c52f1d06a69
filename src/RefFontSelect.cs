using UnityEngine;

/// <summary>
/// On the first Update only, chooses the replacement font for f from the system language, so every
/// label using f changes with it.
/// </summary>
public class RefFontSelect : MonoBehaviour {
	
	public UIFont f;
	/**
	 * different types of font to substitute asian
	 */
	public UIFont fontChinese;
	public UIFont fontKO;
	public UIFont fontJA;
	public UIFont fontTH;
	
	//by default set to the else font this font is supposed to contain every latin char
	public UIFont elseFont;
	int n;
	
	void Update () {
		if(n!=0)return;
		n++;
		SystemLanguage l=Application.systemLanguage;
		if(l==SystemLanguage.Chinese){
			f.replacement=fontChinese;
		}else if(l==SystemLanguage.Japanese){
			f.replacement=fontJA;
		}else if(l==SystemLanguage.Korean){
			f.replacement=fontKO;
		}else if(l==SystemLanguage.Thai){
			f.replacement=fontTH;
		}else{
			f.replacement=elseFont;
		}
	}
}
