using UnityEngine;
using System.Collections;

/// <summary>
/// Notifies a target object by name after playing a button sound; while pressed it swaps to a
/// pressed sprite and nudges the label and image down.
/// </summary>
public class Btn : MonoBehaviour {
	
	public KindOfSound kind;
	public string funname;
	public GameObject g;
	UISprite s;
	
	string spritename;
	string suffix1="_pressed";
	string suffix2=string.Empty;
	
	/// <summary>
	/// Shared by every Btn and looked up once by the first Start that runs.
	/// </summary>
	static UIManager manager;
	
	public void nosprite(){
		sprite=null;
	}
	public virtual void Start () {
		if(manager==null){
			manager=FindObjectOfType(typeof(UIManager)) as UIManager;
		}
		//le sprite
		bg = GetComponent<UISprite>();
		
		//le nom du sprite sans le suffixe ""pressed" ou "disabled" pour pouvoir changer le sprite au clic
		spritename = bg == null ? string.Empty : bg.spriteName;
		// Removes the state suffix from the sprite name and returns the matching suffixes, so
		// OnPress can rebuild "name + suffix" for either state.
		spritename=Common.suffixesImageName(spritename,out suffix1,out suffix2);
		
		// recuperation de sprite (image)
		UISprite[] sprites = transform.parent.gameObject.GetComponentsInChildren<UISprite> ();
		// Any sibling sprite that is not this object's own background counts as the button image;
		// if there are several, the last one found wins.
		foreach(UISprite s in sprites){
			if(s.gameObject!=gameObject){
				sprite=s;
			}
		}
		// recuperation de label (si image+texte ensemble)
		lbl = transform.parent.GetComponentInChildren<UILabel>();
		
		//le redimensionnement du texte, desactive pendant l'appui
		scale = transform.parent.GetComponentInChildren<TextScale>();
		
		//permet de bouger quand on appuie pour faire deplacer le texte et / ou l'image
		anchor = (lbl == null) 
			? (sprite != null ? sprite.gameObject.GetComponent<UIAnchor>():null) 
			: lbl.gameObject.GetComponent<UIAnchor>();
	}
	
	
	UISprite sprite;
	UISprite bg;
	UILabel lbl;
	UIAnchor anchor;
	TextScale scale;
	
	
	public void OnPress (bool pressed){
		
		//si on est sur un button image on change le sprite au clic
		if (bg != null )bg.spriteName = spritename+(pressed?suffix1:suffix2);
		
		//on fait bouger le label et / ou l'image
		if(lbl!=null)lbl.transform.localPosition +=new Vector3(0,pressed? -5:5,0);
		// Presses move down 5 and releases move up 5, so each press must be followed by a release
		// or the image drifts.
		if(sprite!=null)sprite.transform.localPosition +=new Vector3(0,pressed? -5:5,0);
		
		//permet de bouger quand on appuie pour faire deplacer le texte et / ou l'image
		if(anchor!=null)anchor.enabled=!pressed;
		
		//on desactive le redimensionnement du texte pendant l'appui
		if(scale!=null)scale.enabled=!pressed;
		
	}
	
	// ----------------- gestion d'un click ----------------- //
	
	bool silent_;
	//si silent est a true on ne joue pas de son et le message est envoye de suite
	public void silent(bool b){silent_=b;}
	
	/// <summary>
	/// Static, so the 0.5 second click throttle applies across all buttons together, not to each
	/// button on its own.
	/// </summary>
	static float lasttouch;
	public bool freetime;
	public bool waitEndOfSound;
	public virtual void OnClick () {
		//si freetime est a true on ne limite pas la frequence des clics
		if(!freetime){
			//on sauvegarde le temps du click si il est trop proche du precedent on ne le prend pas en compte
			if(Time.time-lasttouch< 0.5f){
				Debug.Log( "tu cliques trop vite !"+transform.parent.gameObject.name+"/"+gameObject.name);
				return;
			}
			// Only clicks that are accepted reset the timer, so a burst of rejected clicks does
			// not extend the lockout.
			lasttouch=Time.time;
		}
		
		//si le message silent n'est pas passer on joue un son
		if(!silent_){
			//on joue un son specifié par le type kind de l'objet Btn
			manager.PlayBtnSound(kind);
			//on attend la fin du son ou un petit temps de pause avant d'envoyer le message
			StartCoroutine(later());
			// The message is sent later by the coroutine, so it still goes out only if this object
			// stays active until then.
			return;
		}
		
		//si le message silent est passer (voir plus haut methode silent)
		send();
	}
	//on previent l'entity referente que le clic a bien etait executer
	//utilise le SendMessage de unity a un gameObject reference si il existe sinon rien
	//SendMessage(name,this) va appeler la fonction donnée en param (name) de tous les scripts du gameObject
	//pour ce gameObject
	public  void send () {
		//on s'assure qu'on a bien un reference
		if(g!=null)g.SendMessage(funname,this);
	}
	
	//cette fonction attend avant d'envoyer le message : si le son durait 2 seconde on attend 2.1 seconde
	IEnumerator later(){
		//soit on attend la fin du son suivi d'un temps de pause
		if(waitEndOfSound){
			// The kind value is used as an index into manager.audio, so the enum order must match
			// the order of that array.
			yield return new WaitForSeconds(manager.audio[(int)kind].length+0.1f);
		}else{
			//soit on attend juste un temps de pause, le son se finit en parallele
			yield return new WaitForSeconds(0.1f);
		}
		// This runs after the delay, so it uses the current g and funname at that moment.
		send();
	}
}
