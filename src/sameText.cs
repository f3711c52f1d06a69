using UnityEngine;

//this script permit to link a UILabel to another UILabel (used for difficulty (the high field
//needs to have the same text)), the text is copied each time this object is enabled
public class sameText : MonoBehaviour {
	public UILabel b;

	void OnEnable () {
		// Copies the text only on enable, so later changes to b are not seen until this object is
		// enabled again.
		GetComponent<UILabel>().text=b.text;
	}
}
