/*
 * On click, plays the button sound chosen by kind through a UIManager. After that sound's length
 * plus 0.1 s, it asks the plugin singleton to show either other games or more games.
 */
using UnityEngine;
using System.Collections;

public class MoreGamesButton : MonoBehaviour {
	
	public bool otherGames;
	
	static UIManager manager;
	
	public KindOfSound kind;
	
	void OnClick () {
		// The manager is looked up once and kept in a static field that every instance shares.
		if(manager==null){
			manager=FindObjectOfType(typeof(UIManager)) as UIManager;
		}
		manager.PlayBtnSound(kind);
		
		StartCoroutine(later());
		n++;
	}
	int n;
	
	//cette fonction attend la fin du son : s'il durait 2 seconde on attend 2.1 seconde
	IEnumerator later (){
		yield return new WaitForSeconds(manager.audio[(int)kind].length+0.1f);
		if(otherGames){
			if(PluginScript.Instance!=null)PluginScript.Instance.showOtherGames();
		}else{
			if(PluginScript.Instance!=null)PluginScript.Instance.showMoreGames();
		}
	}
}
