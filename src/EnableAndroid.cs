using UnityEngine;

//cette class detruit le GameObject auquel il est rattach si la platforme d'execution n'est pas celle donne plateforme1 ou plateforme2
public class EnableAndroid : MonoBehaviour {
	
	public RuntimePlatform plateforme1;
	public RuntimePlatform plateforme2;
	// Use this for initialization
	void Awake () {
		//on compare la plateforme d'execution
		if(Application.platform!=plateforme1 && Application.platform!=plateforme2){
			//si on n'est pas sur une des 2 plateformes prevues on detruit le gameObject de suite
			gameObject.SetActive(false);
			// Deactivating first hides the object for this frame, because Destroy only takes
			// effect at the end of the frame.
			Destroy(gameObject);
			Debug.Log("removing "+Application.platform+" item");
		}
	}
}
